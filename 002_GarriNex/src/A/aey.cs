namespace A
{
	/// <summary>
	/// The log entries of the item screens: the inventory and the shop opened.
	/// </summary>
	public static class aey
	{
		public static afj jaj()
		{
			return new afj("inventory_opened");
		}

		public static afj jad()
		{
			return new afj("shop_opened");
		}
	}
}
