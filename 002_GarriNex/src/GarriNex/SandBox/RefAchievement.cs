using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The achievements' steps: an achievement's steps from sequence 1 on, each with the count it
	/// needs (goal_count) and its reward (reward_type: 10 gold, 30 cash, 90 a guardian, other
	/// types an item reward_param1 of count reward_param2; reward_param1 is the amount else).
	/// </summary>
	public class RefAchievement : RefDataTable
	{
		public Dictionary<int, RefAchievement_Record> _table_data = new Dictionary<int, RefAchievement_Record>();

		public RefAchievement() : base()
		{
		}

		public static RefAchievement GetInstance()
		{
			return (RefAchievement)RefData.GetInstance().GetRefTableData("ref_achievement");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefAchievement_Record record = new RefAchievement_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The step of that sequence of the achievement; null when it has none.
		/// </summary>
		public RefAchievement_Record GetRefData(int achievement_ref_id, int sequence)
		{
			foreach (RefAchievement_Record record in _table_data.Values)
			{
				if (record.achievement_ref_id == achievement_ref_id && record.sequence == sequence)
					return record;
			}
			return null;
		}

		public class RefAchievement_Record : RefDataRecord
		{
			public int ref_id;
			public int achievement_ref_id;
			public int sequence;
			public int goal_count;
			public int reward_type;
			public int reward_param1;
			public int reward_param2;
		}
	}
}
