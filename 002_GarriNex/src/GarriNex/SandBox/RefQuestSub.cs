using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The goals of the main quests: a mission type (MissionType) on a map and target, counted to
	/// goal_count.
	/// </summary>
	public class RefQuestSub : RefDataTable
	{
		public Dictionary<int, RefQuestSub_Record> _table_data = new Dictionary<int, RefQuestSub_Record>();

		public RefQuestSub() : base()
		{
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefQuestSub_Record record = new RefQuestSub_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public class RefQuestSub_Record : RefDataRecord
		{
			public int		ref_id;
			public int		assoc_quest_ref_id;
			public short	mission_type;
			public int		assoc_map_ref_id;
			public int		target_ref_id;
			public short	goal_count;
			public int		talk_text_id;	// 목표 몬스터의 대사 (단계 s: talk_text_id + s 의 게임 텍스트)

			/// <summary>
			/// The goal's kind id, "mission_type:map_ref_id:target_ref_id", as the quest process
			/// keys its confirm list.
			/// </summary>
			public override string ToString()
			{
				return string.Format("{0}:{1}:{2}", mission_type, assoc_map_ref_id, target_ref_id);
			}
		}
	}
}
