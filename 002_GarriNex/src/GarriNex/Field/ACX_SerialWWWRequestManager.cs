using UnityEngine;
using A;
using TelteLor.MiniJSON;

namespace GarriNex.Field
{
	/// <summary>
	/// Reports to the server, one after another, where the user is in a battle.
	/// </summary>
	public class ACX_SerialWWWRequestManager
	{
		static ACX_SerialWWWRequestManager instance;

		public static ACX_SerialWWWRequestManager GetInstance()
		{
			if (instance == null)
			{
				instance = new ACX_SerialWWWRequestManager();
			}
			return instance;
		}

		/// <summary>
		/// The sequence of the map the user has reached.
		/// </summary>
		public Coroutine ReqSendPvE_Status(GameSession user, MapSequenceRecord s)
		{
			JsonDic request = new JsonDic();
			request.Add("account_id", user.account_id);
			request.Add("map_ref_id", s.map_ref_id);
			request.Add("sequence", s.sequence);
			return GameServerClient.GetInstance().StartCoroutine(GameServerClient.GetInstance().SendRequest("send_pve_status_req", request, new JsonDic()));
		}
	}
}
