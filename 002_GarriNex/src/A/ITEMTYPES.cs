namespace A
{
	/// <summary>
	/// The item kinds under the old model's names the guardian tutorial reads (the stock kinds of
	/// STOCK_TYPE and the guardian's enchant stone, item_type 41).
	/// </summary>
	public static class ITEMTYPES
	{
		public enum REFITEMTYPE : short
		{
			Coat = STOCK_TYPE.STOCK_RUNE,
			GuardianSoulStone = 41,
		}
	}
}
