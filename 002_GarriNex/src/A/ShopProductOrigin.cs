using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The shop product an item came from: its product group and slot.
	/// </summary>
	public sealed class ShopProductOrigin
	{
		public int product_group_id;
		public short slot_index;

		public ShopProductOrigin(int product_group_id, short slot_index)
		{
			this.product_group_id = product_group_id;
			this.slot_index = slot_index;
		}

		// 묶음 상품의 것 (쓸 때와 보상을 받을 때 확인 창이 뜬다)
		public bool IsBundleProduct()
		{
			return RefShopBundleProductGroup.GetInstance().GetByProductGroupId(this.product_group_id) != null;
		}
	}
}
