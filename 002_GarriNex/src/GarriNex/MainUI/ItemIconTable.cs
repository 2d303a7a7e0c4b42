namespace GarriNex.MainUI
{
	/// <summary>
	/// The icons the item panels draw by an item's values.
	/// </summary>
	public static class ItemIconTable
	{
		// 등급(품질) 별 아이콘
		public static string GetGradeIcon(int grade)
		{
			return "ui/icon/icon_item_grade_" + grade;
		}
	}
}
