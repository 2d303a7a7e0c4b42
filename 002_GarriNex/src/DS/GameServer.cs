using System;
using System.Collections;
using TelteLor.MiniJSON;

namespace DS
{
	/// <summary>
	/// The PvP screens' name for the game server client: their requests go through A.GameServerClient and
	/// their answers into the user's arena record.
	/// </summary>
	public class GameServer
	{
		static GameServer instance;

		public static GameServer GetInstance()
		{
			if (instance == null)
			{
				instance = new GameServer();
			}
			return instance;
		}

		UserInfo my_info = new UserInfo();

		public UserInfo GetMyInfo()
		{
			return my_info;
		}

		/// <summary>
		/// The logged-in user's session (the VIP screens read its premium club).
		/// </summary>
		public A.GameSession GetUserData()
		{
			return A.GameServerClient.GetInstance().GetSession();
		}

		/// <summary>
		/// The user's arena record, the PvP settings and the server's clock.
		/// </summary>
		public IEnumerator d_pvp_info(JsonDic result)
		{
			yield return A.GameServerClient.GetInstance().SendRequest("get_pvp_info_req", new JsonDic(), result);
			if (result.GetString("result") == "ok")
			{
				my_info.GetArena().Parse(result.GetDic("arena"));
				GameConfig.GetInstance().Set(result.GetDic("game_config"));
				my_info.SetServerTime(DateTime.Parse(result.GetString("server_time")));
			}
		}

		/// <summary>
		/// Who attacks first in the next battle changes sides, for its cost in gold.
		/// </summary>
		public IEnumerator d_pvp_change_first_attack(JsonDic result)
		{
			yield return A.GameServerClient.GetInstance().SendRequest("change_pvp_first_attack_req", new JsonDic(), result);
			if (result.GetString("result") == "ok")
			{
				my_info.GetArena().first_attack_change = result.GetInt("first_attack_change");
				A.GameServerClient.GetInstance().GetSession().gold = result.GetInt("gold");
			}
		}

		/// <summary>
		/// The opponent of the next battle: the one named (a revenge), or one the server matches
		/// when the id is empty; with the arena's map.
		/// </summary>
		public IEnumerator d_pvp_match(string opponent_account_id, string opponent_account_type, JsonDic result)
		{
			JsonDic request = new JsonDic();
			request.Add("opponent_account_id", opponent_account_id);
			request.Add("opponent_account_type", opponent_account_type);
			yield return A.GameServerClient.GetInstance().SendRequest("match_pvp_opponent_req", request, result);
		}

		/// <summary>
		/// The players who attacked the user, the latest first.
		/// </summary>
		public IEnumerator d_pvp_revenge_list(JsonDic result)
		{
			yield return A.GameServerClient.GetInstance().SendRequest("get_pvp_revenge_list_req", new JsonDic(), result);
		}

		/// <summary>
		/// A player's character with its deck (result's "deck").
		/// </summary>
		public IEnumerator d_user_deck(string account_id, string account_type, int pc_uid, JsonDic result)
		{
			JsonDic request = new JsonDic();
			request.Add("account_id", account_id);
			request.Add("account_type", account_type);
			request.Add("pc_uid", pc_uid);
			yield return A.GameServerClient.GetInstance().SendRequest("get_user_deck_req", request, result);
		}

		/// <summary>
		/// The challenge mode's rewards waiting: the week's ranking reward (ChallengeRewardData).
		/// </summary>
		public IEnumerator RequestChallengeModeReward(JsonDic result)
		{
			yield return A.GameServerClient.GetInstance().CheckWeeklyReward(result);
			if (result.GetString("result") == "ok")
			{
				GarriNex.ChallengeRewardData.GetInstance().Setup(result);
			}
		}
	}
}
