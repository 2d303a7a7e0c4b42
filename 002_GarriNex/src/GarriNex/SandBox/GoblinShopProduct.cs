using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	/// <summary>
	/// One product on a goblin shop's slot, as the server drew it: the item and count, what it
	/// costs in which coin, and whether it was bought.
	/// </summary>
	public class GoblinShopProduct
	{
		public short actual_slot_index;
		public short ref_slot_index;
		public int product_group_id;
		public AD.GameConst.ENUM_GOBLIN_SHOP_PRODUCT_TYPE product_type;
		public int product_id;
		public int count;
		// 1 골드 2 캐시 50 아이템
		public int coin_type;
		public int coin_ref_id;
		public int price;
		public AD.GameConst.ENUM_MEMBERSHIP_TYPE req_premium_club;
		public int req_new_pvp_league_ref_id;
		public bool bought;

		public void Parse(JsonDic product)
		{
			actual_slot_index = (short)product.GetInt("slot");
			ref_slot_index = actual_slot_index;
			product_group_id = product.GetInt("product_group_id");
			product_type = AD.GameConst.ENUM_GOBLIN_SHOP_PRODUCT_TYPE.ITEM;
			product_id = product.GetInt("product_id");
			count = product.GetInt("count");
			coin_type = product.GetInt("coin_type");
			price = product.GetInt("price");
			bought = product.GetBool("bought");
		}
	}
}
