using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The player's data as the guardian enchant reaches it: the session A.GameSession and the guardian
	/// enchant request of the one server client A.GameServerClient.
	/// </summary>
	public class PlayerDataManager
	{
		static PlayerDataManager _instance = new PlayerDataManager();
		public static PlayerDataManager instance
		{
			get { return _instance; }
		}

		public A.GameSession GetUserInfo()
		{
			return A.GameServerClient.GetInstance().GetSession();
		}

		public IEnumerator SendReqGuardianEnchantV2(long guardian_uid, List<long> material_guardian_uids, List<long> material_item_uids, JsonDic recv_info)
		{
			return A.GameServerClient.GetInstance().enchant_guardian_req(guardian_uid, material_guardian_uids, material_item_uids, recv_info);
		}
	}
}
