namespace GarriNex.MainUI
{
	/// <summary>
	/// The contents' numbers, as the contents guide's types (UI_ContentsGuide.ShowDirectGuide).
	/// </summary>
	public static class ContentIndex
	{
		public const int Guardian = 2;
	}
}
