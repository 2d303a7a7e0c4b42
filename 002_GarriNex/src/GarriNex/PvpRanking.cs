using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The PvP rankers loaded so far, by rank (players tied at a rank share it), with the page
	/// last loaded and how many players are ranked.
	/// </summary>
	public class PvpRanking
	{
		static PvpRanking instance;

		public static PvpRanking GetInstance()
		{
			if (instance == null)
			{
				instance = new PvpRanking();
			}
			return instance;
		}

		public int current_page = 1;
		public int total_user_count;

		Dictionary<int, List<PvpRankerInfo>> rankers = new Dictionary<int, List<PvpRankerInfo>>();

		public void Parse(int page, JsonDic rank_info)
		{
			// 첫 페이지는 새로 받는다
			if (page == 1)
			{
				rankers.Clear();
			}
			current_page = page;
			total_user_count = rank_info.GetInt("total_user_count");
			foreach (object itr in rank_info.GetArray("list"))
			{
				PvpRankerInfo ranker = new PvpRankerInfo((JsonDic)itr);
				List<PvpRankerInfo> list = null;
				if (!rankers.TryGetValue(ranker.Rank, out list))
				{
					list = new List<PvpRankerInfo>();
					rankers.Add(ranker.Rank, list);
				}
				list.RemoveAll(r => r._account_id == ranker._account_id && r._account_type == ranker._account_type);
				list.Add(ranker);
			}
		}

		/// <summary>
		/// The players at the rank; null when none was loaded.
		/// </summary>
		public List<PvpRankerInfo> GetRankingData(int rank)
		{
			List<PvpRankerInfo> list = null;
			rankers.TryGetValue(rank, out list);
			return list;
		}
	}
}
