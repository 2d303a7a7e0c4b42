namespace A
{
	/// <summary>
	/// The session's cash shop offers.
	/// </summary>
	public sealed partial class GameSession
	{
		private ShopInfo shop_info = new ShopInfo();

		public ShopInfo GetShopInfo()
		{
			return this.shop_info;
		}

		// UserProductDataCollection: the user's bought products, on the shop's info
		public ShopInfo GetUserProductDataCollection()
		{
			return this.shop_info;
		}
	}
}
