namespace A
{
	/// <summary>
	/// The session's cash shop offers.
	/// </summary>
	public sealed partial class agv
	{
		private ShopInfo shop_info = new ShopInfo();

		public ShopInfo GetShopInfo()
		{
			return this.shop_info;
		}
	}
}
