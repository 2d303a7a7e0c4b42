namespace A
{
	/// <summary>
	/// What a stock kind is used for (GameItem.GetStockTypeGroup): enchanted at the forge, summoned with, or other.
	/// </summary>
	public enum STOCK_TYPE_GROUPT
	{
		STOCK_ETC = 0,
		STOCK_ENCHANT = 1,
		STOCK_SUMMON_STONE = 2,
	}
}
