using System.Collections;
using TelteLor.MiniJSON;

namespace A {
	public sealed partial class ahb {
		/// <summary>
		/// Wears the current character's item; on "ok" the character's items and equip slots are
		/// the server's.
		/// </summary>
		public IEnumerator kye(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("equip_item_req", item_uid, arg_recv_info);
		}

		/// <summary>
		/// Takes the current character's item off, back into the bag.
		/// </summary>
		public IEnumerator kyk(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("unequip_item_req", item_uid, arg_recv_info);
		}

		IEnumerator ItemRequest(string req_name, long item_uid, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("item_uid", item_uid);

			yield return this.kye(req_name, send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.kxm.svf().ParseItems(recv_info.GetArray("equip_slots"), recv_info.GetArray("items"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}
	}
}
