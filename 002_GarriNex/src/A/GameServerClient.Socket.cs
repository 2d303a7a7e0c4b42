using System.Collections;
using TelteLor.MiniJSON;

namespace A {
	public sealed partial class GameServerClient {
		/// <summary>
		/// Sets the bag's stone in the item's socket (1 to 3), for the socket's open cost when it
		/// was empty; the stone the socket held goes back into the bag.
		/// </summary>
		public IEnumerator EquipSocketStone(long item_uid, long stone_uid, int slot, JsonDic arg_recv_info)
		{
			JsonDic send_msg = this.ItemMsg(item_uid);
			send_msg.Add("stone_uid", stone_uid);
			send_msg.Add("slot", slot);
			yield return this.ItemRequest("equip_socket_stone_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Cuts one of the stone material into the socket stone it makes; "item_uid" is the new
		/// stone's.
		/// </summary>
		public IEnumerator MakeSocketStone(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("make_socket_stone_req", this.ItemMsg(item_uid), arg_recv_info);
		}
	}
}
