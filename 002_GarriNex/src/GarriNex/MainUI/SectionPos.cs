namespace GarriNex.MainUI
{
	/// <summary>
	/// The town's sections, left to right.
	/// </summary>
	public enum SectionPos
	{
		Square,
		Blacksmith,
		Dock,
		Sky,
		Pub,
		House,
	}
}
