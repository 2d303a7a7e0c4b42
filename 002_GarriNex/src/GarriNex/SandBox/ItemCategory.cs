namespace GarriNex.SandBox
{
	/// <summary>
	/// A reward's kind as the reward pop-up takes it (the common reward types: 10 gold, 30 cash).
	/// </summary>
	public static class ItemCategory
	{
		public const int Gold = RefDailyAttendanceReward.COM_REWARD_TYPE_GOLD;
		public const int Cash = RefDailyAttendanceReward.COM_REWARD_TYPE_CASH;
	}
}
