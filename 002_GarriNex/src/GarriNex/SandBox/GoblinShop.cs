using System;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	/// <summary>
	/// A goblin shop of the character: its products by slot, how many slots are open, how often it
	/// was refreshed and when it draws its products again.
	/// </summary>
	public class GoblinShop
	{
		public byte shop_type;
		public int shop_group_id;
		public int refresh_count;
		public short opened_slot_index;
		public DateTime reserved_refresh_time;
		public Dictionary<short, GoblinShopProduct> dic_product = new Dictionary<short, GoblinShopProduct>();

		public GoblinShop(byte shop_type)
		{
			this.shop_type = shop_type;
		}

		public void Parse(JsonDic shop)
		{
			shop_group_id = shop.GetInt("shop_group_id");
			refresh_count = shop.GetInt("refresh_count");
			opened_slot_index = (short)shop.GetInt("opened_slot_index");
			reserved_refresh_time = DateTime.Parse(shop.GetString("reserved_refresh_time"));
			dic_product.Clear();
			foreach (JsonDic p in shop.GetArray("products"))
			{
				GoblinShopProduct product = new GoblinShopProduct();
				product.Parse(p);
				dic_product[product.actual_slot_index] = product;
			}
		}

		// 슬롯 순서대로
		public GoblinShopProduct[] GetProductArray()
		{
			List<short> slots = new List<short>(dic_product.Keys);
			slots.Sort();
			List<GoblinShopProduct> products = new List<GoblinShopProduct>();
			foreach (short slot in slots)
				products.Add(dic_product[slot]);
			return products.ToArray();
		}

		public bool IsBoughtItem(short slot)
		{
			GoblinShopProduct product;
			return dic_product.TryGetValue(slot, out product) && product.bought;
		}

		// 상품이 있고 기한 전
		public bool isOpend()
		{
			return dic_product.Count > 0 && reserved_refresh_time > A.GameServerClient.GetInstance().ServerTime;
		}

		/// <summary>
		/// The event under way that runs the event shop (the session's controlled event with a
		/// shop part); null when none is held.
		/// </summary>
		public A.ScheduledEvent FindShopEvent()
		{
			DateTime now = A.GameServerClient.GetInstance().ServerTime;
			foreach (A.ScheduledEvent ev in A.GameServerClient.GetInstance().GetSession().controlled_events)
			{
				if (ev.shop_event != null && ev.IsRunning(now))
					return ev;
			}
			return null;
		}
	}
}
