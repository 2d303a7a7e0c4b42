using System;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A scheduled event the server runs: its ref id and when it starts and ends (server time);
	/// an event of the event goblin shop also has its shop part (shop_event).
	/// </summary>
	public sealed class ScheduledEvent
	{
		/// <summary>
		/// The event shop's part: where its pay item drops (drop_ref_id, RefGoblinShopEventDrop's group)
		/// and the pay item (pay_item).
		/// </summary>
		public sealed class ShopEvent
		{
			public int drop_ref_id;
			public long pay_item;
		}

		public int event_ref_id_;
		public DateTime start_date_;
		public DateTime end_date_;
		public ShopEvent shop_event;

		public void Parse(JsonDic info)
		{
			this.event_ref_id_ = info.GetInt("event_ref_id");
			this.start_date_ = DateTime.Parse(info.GetString("start_date"));
			this.end_date_ = DateTime.Parse(info.GetString("end_date"));
			JsonDic shop = info.GetDic("shop_event");
			if (shop != null)
			{
				this.shop_event = new ShopEvent();
				this.shop_event.drop_ref_id = shop.GetInt("drop_ref_id");
				this.shop_event.pay_item = shop.GetLong("pay_item");
			}
		}

		/// <summary>
		/// Under way at that (server) time.
		/// </summary>
		public bool IsRunning(DateTime now)
		{
			return this.start_date_ <= now && now < this.end_date_;
		}

		/// <summary>
		/// Hours (all of them), minutes and seconds, e.g. 49:05:09.
		/// </summary>
		public static string GetRemainTime(TimeSpan ts)
		{
			return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
		}

		public static string FormatRemainTime(TimeSpan ts)
		{
			return GetRemainTime(ts);
		}
	}
}
