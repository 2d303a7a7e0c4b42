namespace A
{
	/// <summary>
	/// The log entries of the item screens: the inventory and the shop opened.
	/// </summary>
	public static class ItemScreenLogEntries
	{
		public static BattleLogEntry InventoryOpened()
		{
			return new BattleLogEntry("inventory_opened");
		}

		public static BattleLogEntry ShopOpened()
		{
			return new BattleLogEntry("shop_opened");
		}
	}
}
