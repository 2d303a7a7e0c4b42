namespace GarriNex.MainUI
{
	/// <summary>
	/// The skills' atlas keys: the board under a skill's icon by its board index.
	/// </summary>
	public static class SkillAssets
	{
		public static string SkillBoardIndexToKey(int index)
		{
			return "skill_board_" + index;
		}
	}
}
