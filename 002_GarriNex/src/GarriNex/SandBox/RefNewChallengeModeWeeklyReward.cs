using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The challenge mode's weekly ranking rewards: each row a band of ranks (rank_type 1) or of
	/// top rates (2) and the cash it gives (reward_param1).
	/// </summary>
	public class RefNewChallengeModeWeeklyReward : RefDataTable
	{
		public Dictionary<int, RefNewChallengeModeWeeklyReward_Record> _table_data = new Dictionary<int, RefNewChallengeModeWeeklyReward_Record>();

		public static RefNewChallengeModeWeeklyReward GetInstance()
		{
			return (RefNewChallengeModeWeeklyReward)RefData.GetInstance().GetRefTableData("ref_new_challenge_mode_weekly_reward");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefNewChallengeModeWeeklyReward_Record record = new RefNewChallengeModeWeeklyReward_Record();
			record.ref_id = int.Parse(key);
			_table_data.Add(record.ref_id, record);
			return record;
		}

		public RefNewChallengeModeWeeklyReward_Record Get(int ref_id)
		{
			RefNewChallengeModeWeeklyReward_Record record;
			_table_data.TryGetValue(ref_id, out record);
			return record;
		}

		/// <summary>
		/// The ref ids in order.
		/// </summary>
		public List<int> GetRefIds()
		{
			List<int> ids = new List<int>(_table_data.Keys);
			ids.Sort();
			return ids;
		}

		/// <summary>
		/// The band a rank falls in; null for no rank (0) or one past the bands.
		/// </summary>
		public RefNewChallengeModeWeeklyReward_Record GetRankReward(int rank)
		{
			foreach (int id in GetRefIds())
			{
				RefNewChallengeModeWeeklyReward_Record r = _table_data[id];
				if (r.rank_type == 1 && rank >= r.rank_min && rank <= r.rank_max)
					return r;
			}
			return null;
		}

		public class RefNewChallengeModeWeeklyReward_Record : RefDataRecord
		{
			public int ref_id;
			public int rank_type;
			public int rank_min;
			public int rank_max;
			public int reward_type;		// 1 캐시
			public int reward_param1;
		}
	}
}
