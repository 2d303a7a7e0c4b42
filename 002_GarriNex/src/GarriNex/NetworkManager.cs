using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The equipment screen's request, on the one game server client A.GameServerClient.
	/// </summary>
	public class NetworkManager
	{
		private static NetworkManager _instance;
		public static NetworkManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new NetworkManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Takes off what the current character wears in the slot.
		/// </summary>
		public IEnumerator UnequipItemReq(short slot, JsonDic result)
		{
			Dictionary<short, A.GameItem> equips = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().GetEquippedBySlot();
			return A.GameServerClient.GetInstance().UnequipItem(equips.ContainsKey(slot) ? equips[slot].GetItemUid() : 0, result);
		}
	}
}
