using System.Collections;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The enchant screen's requests and the user data it reads, on the one game server client
	/// A.GameServerClient and its session.
	/// </summary>
	public class GlobalInstanceInventoryClass
	{
		private static GlobalInstanceInventoryClass _instance;
		public static GlobalInstanceInventoryClass GetInstance()
		{
			if (_instance == null)
			{
				_instance = new GlobalInstanceInventoryClass();
			}
			return _instance;
		}

		public A.GameSession GetUserData()
		{
			return A.GameServerClient.GetInstance().GetSession();
		}

		/// <summary>
		/// Enchants the item with up to three materials; flag 0x02 for an item the character
		/// wears, 0x01 for one in the bag (the server finds it either way).
		/// </summary>
		public IEnumerator Send_ReqEnchantGuardianItem(JsonDic param, long item_uid, long mat0_uid, long mat1_uid, long mat2_uid, byte flag)
		{
			return A.GameServerClient.GetInstance().EnchantItem(item_uid, 0, new long[] { mat0_uid, mat1_uid, mat2_uid }, param);
		}

		/// <summary>
		/// Enchants a socket stone: in a socket of parent_uid's item (worn or in the bag) when
		/// parent_uid is not 0, else in the bag.
		/// </summary>
		public IEnumerator Send_ReqEnchantSocketItem(bool is_equip_item, long parent_uid, long item_uid, long mat0_uid, long mat1_uid, long mat2_uid, JsonDic param)
		{
			return A.GameServerClient.GetInstance().EnchantItem(item_uid, parent_uid, new long[] { mat0_uid, mat1_uid, mat2_uid }, param);
		}

		/// <summary>
		/// Turns the stone item_uid (in a socket of parent_uid's item, worn or in the bag, when
		/// parent_uid is not 0) to its option sel_option.
		/// </summary>
		public IEnumerator Send_ReqChgSocketOption(bool is_equip_item, long parent_uid, long item_uid, short sel_option, JsonDic param)
		{
			return A.GameServerClient.GetInstance().ChangeSocketOption(item_uid, parent_uid, sel_option, param);
		}
	}
}
