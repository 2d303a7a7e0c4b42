namespace GarriNex.MainUI
{
	/// <summary>
	/// The contents guide's types and their sorts (the pages of UI_ContentsGuide's texts).
	/// </summary>
	public static class ContentsGuide
	{
		public static class TYPE
		{
			public const int GUARDIAN = ContentIndex.Guardian;
		}

		public static class SORT
		{
			public const int ENCHANT = 3;	// the guardian's growth: enchant, evolution, points
		}
	}
}
