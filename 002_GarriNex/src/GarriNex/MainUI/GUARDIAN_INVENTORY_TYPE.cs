namespace GarriNex.MainUI
{
	/// <summary>
	/// What the guardian box's list shows (its board's list_type, the box's first two tabs).
	/// </summary>
	public static class GUARDIAN_INVENTORY_TYPE
	{
		public const int Guardian = 0;
		public const int Rune = 1;
	}
}
