namespace GarriNex.SandBox.GSpiType
{
	/// <summary>
	/// An item's kind as the guardian screens tell them apart (from the item table's category).
	/// </summary>
	public enum GSpiItemKind
	{
		en_Item_Kind_Etc,
		en_Item_Kind_Rune,
		en_Item_Kind_Lucky_Guardian_Scroll,
		en_Item_Kind_Guardian_PieceBox,
	}
}
