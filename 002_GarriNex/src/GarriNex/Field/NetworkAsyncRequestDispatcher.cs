using UnityEngine;
using A;
using TelteLor.MiniJSON;

namespace GarriNex.Field
{
	/// <summary>
	/// Sends records to the server without waiting for the answer, through the server client.
	/// </summary>
	public class NetworkAsyncRequestDispatcher
	{
		static NetworkAsyncRequestDispatcher instance;

		public static NetworkAsyncRequestDispatcher Instance()
		{
			if (instance == null)
			{
				instance = new NetworkAsyncRequestDispatcher();
			}
			return instance;
		}

		/// <summary>
		/// The battle's outcome goes to the user's battle records.
		/// </summary>
		public Coroutine RequestUpdateDB(GameSession user, SandBoxTable table)
		{
			JsonDic request = new JsonDic();
			request.Add("account_id", user.account_id);
			request.Add("record", table.data);
			return GameServerClient.GetInstance().StartCoroutine(GameServerClient.GetInstance().SendRequest("update_battle_record_req", request, new JsonDic()));
		}
	}
}
