using System.Collections;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The PvP ranking screen's name for the game server client (A.GameServerClient): a page of the PvP
	/// ranking, kept in PvpRanking; the user (the session).
	/// </summary>
	public class UserClientCore
	{
		static UserClientCore _instance;
		public static UserClientCore instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UserClientCore();
				}
				return _instance;
			}
		}

		public A.GameSession user
		{
			get { return A.GameServerClient.GetInstance().GetSession(); }
		}

		/// <summary>
		/// The page (1 base) of the PvP ranking; on "ok" its rankers go into PvpRanking.
		/// </summary>
		public IEnumerator Game_Get_RankingData(int page, JsonDic result)
		{
			JsonDic send = new JsonDic();
			send.Add("page", page);
			yield return A.GameServerClient.GetInstance().SendRequest("get_pvp_ranking_req", send, result);
			if (result.GetString("result") == "ok")
			{
				PvpRanking.GetInstance().Parse(page, result.GetDic("rank_info"));
			}
		}
	}
}
