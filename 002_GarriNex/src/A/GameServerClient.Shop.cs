using System.Collections;
using TelteLor.MiniJSON;

namespace A {
	public sealed partial class GameServerClient {
		/// <summary>
		/// Loads the current character's goblin shop (drawn again once its refresh time passed)
		/// into GetGoblinShops().
		/// </summary>
		public IEnumerator LoadGoblinShop(JsonDic arg_recv_info)
		{
			yield return this.ItemRequest("load_goblin_shop_req", new JsonDic(), arg_recv_info);
		}

		/// <summary>
		/// Buys the product on the shop's slot (1-based) for its coin; the item goes into the bag.
		/// </summary>
		public IEnumerator BuyGoblinShopItem(byte shop_type, short slot, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("shop_type", (int)shop_type);
			send_msg.Add("slot", (int)slot);
			yield return this.ItemRequest("buy_goblin_shop_item_req", send_msg, arg_recv_info);
		}

		// 잠긴 다음 슬롯 열기 (캐시)
		public IEnumerator OpenGoblinShopSlot(byte shop_type, short slot, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("shop_type", (int)shop_type);
			send_msg.Add("slot", (int)slot);
			yield return this.ItemRequest("open_goblin_shop_slot_req", send_msg, arg_recv_info);
		}

		// 상점 새로 고침 (캐시)
		public IEnumerator RefreshGoblinShop(byte shop_type, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("shop_type", (int)shop_type);
			yield return this.ItemRequest("refresh_goblin_shop_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Loads the user's bought products (how often each product group was bought) into the
		/// session's shop info.
		/// </summary>
		public IEnumerator LoadUserProducts(JsonDic arg_recv_info)
		{
			JsonDic recv_info = new JsonDic();
			yield return this.SendRequest("load_user_products_req", new JsonDic(), recv_info);
			if ("ok" == recv_info.GetString("result"))
			{
				this.session.GetShopInfo().ParseUserProducts(recv_info.GetArray("user_products"));
			}
			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// Buys a premium product of the shop (a package set's bonus) for its coin: its items go
		/// into the bag (_items: the items given), its gold and cash to the user, and the bought
		/// products come back.
		/// </summary>
		public IEnumerator PurchaseShopProduct(int category, int product_ref_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("category", category);
			send_msg.Add("product_ref_id", product_ref_id);
			yield return this.ItemRequest("purchase_shop_product_req", send_msg, arg_recv_info);
			if ("ok" == arg_recv_info.GetString("result"))
			{
				this.session.GetShopInfo().ParseUserProducts(arg_recv_info.GetArray("user_products"));
			}
		}

		/// <summary>
		/// Loads the events the server controls (the event shop's event among them) into the
		/// session.
		/// </summary>
		public IEnumerator LoadControlledEvents(JsonDic arg_recv_info)
		{
			JsonDic recv_info = new JsonDic();
			yield return this.SendRequest("load_controlled_event_req", new JsonDic(), recv_info);
			if ("ok" == recv_info.GetString("result"))
			{
				this.session.SetControlledEvents(recv_info.GetArray("events"));
			}
			arg_recv_info.CopyFrom(recv_info);
		}
	}
}
