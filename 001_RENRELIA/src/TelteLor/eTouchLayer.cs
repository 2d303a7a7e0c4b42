namespace TelteLor
{
	/// <summary>
	/// The touch layers of InputModule.layer: BACK_UI is the screen's own layer, with no popup
	/// over it.
	/// </summary>
	public static class eTouchLayer
	{
		public const int BACK_UI = 0;
	}
}
