using UnityEngine;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// Sends the battle log's entries to the game server, each as the user's.
	/// </summary>
	public sealed class BattleLogSender
	{
		static BattleLogSender instance;

		public static BattleLogSender GetInstance()
		{
			if (instance == null)
			{
				instance = new BattleLogSender();
			}
			return instance;
		}

		/// <summary>
		/// Sends the entry; the answer is not waited for.
		/// </summary>
		public Coroutine Send(GameSession user, BattleLogEntry record)
		{
			JsonDic request = new JsonDic();
			request.Add("account_id", user.account_id);
			request.Add("log", record.data);
			return GameServerClient.GetInstance().StartCoroutine(GameServerClient.GetInstance().SendRequest("write_battle_log_req", request, new JsonDic()));
		}
	}
}
