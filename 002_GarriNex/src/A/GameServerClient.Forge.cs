using System.Collections;
using TelteLor.MiniJSON;

namespace A {
	public sealed partial class GameServerClient {
		/// <summary>
		/// Reforges the equipment into one of the current character's class (for cash); the item
		/// keeps its uid.
		/// </summary>
		public IEnumerator ReforgeItem(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("reforge_item_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		/// <summary>
		/// Breaks the equipment down at once (for gold); "result_items" lists what it gave (uid and
		/// count), already in the bag.
		/// </summary>
		public IEnumerator DecomposeItem(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("decompose_item_req", this.ItemMsg(item_uid), arg_recv_info);
		}

		/// <summary>
		/// Throws that many of the item away.
		/// </summary>
		public IEnumerator BreakItem(long item_uid, int count, JsonDic arg_recv_info)
		{
			JsonDic send_msg = this.ItemMsg(item_uid);
			send_msg.Add("count", count);
			yield return this.ItemRequest("break_item_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Uses one of the item to give back tries of the challenge mode; on "ok" the session's
		/// challenge info is the server's.
		/// </summary>
		public IEnumerator ExtendStageTryCount(long item_uid, JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("extend_stage_try_count_req", this.ItemMsg(item_uid), arg_recv_info);

			if ("ok" == arg_recv_info.GetString("result"))
			{
				this.session.SetChallengeInfo(arg_recv_info.GetDic("challenge_info"));
			}
		}

		/// <summary>
		/// Where the item can be had: "maps" (map ref ids that drop it), "chests" (chest item ref
		/// ids that hold it), "shop" (the goblin shop sells it).
		/// </summary>
		public IEnumerator GetItemFromWhere(int item_ref_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("item_ref_id", item_ref_id);
			yield return this.SendRequest("get_item_from_where_req", send_msg, arg_recv_info);
		}
	}
}
