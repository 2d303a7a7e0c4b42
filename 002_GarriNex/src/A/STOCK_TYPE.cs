namespace A
{
	/// <summary>
	/// An item's stock kind (GameItem.GetStockType(): the item table's item_type).
	/// </summary>
	public enum STOCK_TYPE
	{
		STOCK_WEAPON = 1,
		STOCK_ARMOR = 2,
		STOCK_CHEST = 10,
		STOCK_EQUIP_PIECE = 16,
		STOCK_ENCHANT_STONE = 20,
		STOCK_CHANGE_OPTION = 23,
		STOCK_SOCKET_STONE = 25,
		STOCK_SUMMON_STONE = 30,
		STOCK_RUNE = 40,
		STOCK_GUARDIAN_PIECE = 50,
		STOCK_GUARDIAN_ESSENCE = 61,
		STOCK_NEED_GARRINEX = 62,
	}
}
