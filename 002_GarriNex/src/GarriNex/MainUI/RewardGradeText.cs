using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The name of a rival reward grade (RefMercenaryReward.GRADE) in the current language.
	/// </summary>
	public static class RewardGradeText
	{
		public static string GetGradeString(int grade)
		{
			return MultiLangTable.GetString("MERCENARY_REWARD_GRADE_" + grade);
		}
	}
}
