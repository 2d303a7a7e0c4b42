namespace GarriNex.SandBox
{
	/// <summary>
	/// A reward coupon: an item of the item table by ref id, and how many. The energy coupons are
	/// the energy potions (item_type 5), whose effect_value is the energy they give.
	/// </summary>
	public class UserCoupon
	{
		public int ref_id;
		public int amount;

		public void SetData(int ref_id, int amount)
		{
			this.ref_id = ref_id;
			this.amount = amount;
		}

		public bool IsEnergy()
		{
			RefItem.RefItem_Record rec = RefItem.GetItem(this.ref_id);
			return rec != null && rec.item_type == 5;
		}

		// 에너지 15 / 30 쿠폰
		public bool IsEnergy15Or30()
		{
			RefItem.RefItem_Record rec = RefItem.GetItem(this.ref_id);
			return IsEnergy() && (rec.effect_value == 15 || rec.effect_value == 30);
		}

		/// <summary>
		/// The coupon as the item it gives, for the slots that show items.
		/// </summary>
		public A.GameItem GetItem()
		{
			A.GameItem item = new A.GameItem();
			item.SetRefIdAndCount(this.ref_id, this.amount);
			return item;
		}
	}
}
