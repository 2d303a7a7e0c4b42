namespace GarriNex.SandBox
{
	/// <summary>
	/// An item's kind as RefItem's category codes it (0 chest .. 8 guardian piece).
	/// </summary>
	public enum ItemType
	{
		EFFECT = 5,		// 룬
		MATERIAL = 7,	// 조각
		GUARDIAN = 8,	// 정령 조각
		GUARDIAN_ESSENCE = 61,	// 정수 (item_type: the guardian board reads it from RefItem.ria)
	}
}
