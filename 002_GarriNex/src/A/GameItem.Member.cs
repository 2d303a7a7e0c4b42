namespace A
{
	/// <summary>
	/// The item as a member view reads it: the part it is worn on.
	/// </summary>
	public sealed partial class GameItem
	{
		/// <summary>
		/// The part in the member view's codes (1 headgear, 2 left arm, 3 weapon, 5 armor, 22
		/// rune), 0 for an item not worn: the item table's parts are the weapon (item type 1),
		/// the armor (2) and the rune (40).
		/// </summary>
		public short equip_type()
		{
			switch (GetItemData().item_type)
			{
			case (int)STOCK_TYPE.STOCK_WEAPON:
				return 3;
			case (int)STOCK_TYPE.STOCK_ARMOR:
				return 5;
			case (int)STOCK_TYPE.STOCK_RUNE:
				return 22;
			}
			return 0;
		}
	}
}
