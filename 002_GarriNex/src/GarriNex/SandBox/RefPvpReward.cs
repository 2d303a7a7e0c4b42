using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	/// <summary>
	/// PvP season rewards: by rank, by top rate (percent) and by battles fought (participation).
	/// </summary>
	public class RefPvpReward : RefDataTable
	{
		public enum RankType
		{
			Rank = 1,
			Toprate = 2,
			JoinCount = 3,
		}

		private Dictionary<string, RefPvpReward_Record> table_data = new Dictionary<string, RefPvpReward_Record>();

		public static RefPvpReward GetInstance()
		{
			return (RefPvpReward)RefData.GetInstance().GetRefTableData("ref_pvp_reward");
		}

		public override void StartParse()
		{
			table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefPvpReward_Record record = new RefPvpReward_Record();
			table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// The rows of one kind, by rank_max (then rank_min) ascending: the first row whose
		/// rank_max holds a rank or rate is its band.
		/// </summary>
		public RefPvpReward_Record[] GetRewardList(RankType type)
		{
			List<RefPvpReward_Record> list = new List<RefPvpReward_Record>();
			foreach (RefPvpReward_Record record in table_data.Values)
			{
				if (record.rank_type == (int)type)
				{
					list.Add(record);
				}
			}
			list.Sort(delegate(RefPvpReward_Record x, RefPvpReward_Record y)
			{
				int c = x.rank_max.CompareTo(y.rank_max);
				return c != 0 ? c : x.rank_min.CompareTo(y.rank_min);
			});
			return list.ToArray();
		}

		public class RefPvpReward_Record : RefDataRecord
		{
			public int rank_type;		// RankType
			public int rank_min;
			public int rank_max;
			public int reward_type;		// 10, 20, 30, 40, 70: 재화, 그 밖: 아이템
			public int reward_param1;	// 재화의 양, 아이템 ref id
			public int reward_param2;	// 아이템 개수
		}
	}
}
