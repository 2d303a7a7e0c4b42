using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The rewards of the main quests: reward_type (10 gold, 30 gem, 50 potion, 70 friendship
	/// point) with its ref id and count, several rows per quest; of the rows to choose from
	/// (is_select) the user takes one.
	/// </summary>
	public class RefQuestReward : RefDataTable
	{
		public Dictionary<int, RefQuestReward_Record> _table_data = new Dictionary<int, RefQuestReward_Record>();

		public RefQuestReward() : base()
		{
		}

		public static RefQuestReward GetInstance()
		{
			return (RefQuestReward)RefData.GetInstance().GetRefTableData("ref_quest_reward");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefQuestReward_Record record = new RefQuestReward_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The quest's rewards in table order; empty for a quest with none.
		/// </summary>
		public static RefQuestReward_Record[] GetRewards(int quest_ref_id)
		{
			List<RefQuestReward_Record> list = new List<RefQuestReward_Record>();
			foreach(RefQuestReward_Record record in GetInstance()._table_data.Values)
			{
				if(record.quest_ref_id == quest_ref_id)
				{
					list.Add(record);
				}
			}
			return list.ToArray();
		}

		public class RefQuestReward_Record : RefDataRecord
		{
			public int		ref_id;
			public int		quest_ref_id;
			public int		reward_type;
			public int		reward_ref_id;
			public int		reward_count;
			public int		is_select;		// 1: one of the rewards to choose from
		}
	}
}
