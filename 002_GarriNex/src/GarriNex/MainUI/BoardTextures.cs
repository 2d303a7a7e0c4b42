namespace GarriNex.MainUI
{
	/// <summary>
	/// A reward icon's board by grade, the guardian slots' board.
	/// </summary>
	public static class BoardTextures
	{
		public static string GetBoardTex(int grade)
		{
			return A.Guardian.GetBoardKey(grade);
		}
	}
}
