namespace GarriNex.SandBox
{
	/// <summary>
	/// A reward's kind as the reward pop-up takes it (the common reward types: 10 gold, 30 cash).
	/// </summary>
	public static class ItemCategory
	{
		public const int Gold = RefDailyAttendanceReward.COM_REWARD_TYPE_GOLD;
		public const int Cash = RefDailyAttendanceReward.COM_REWARD_TYPE_CASH;

		// 공통 결과 (GameDB): the codes of the reward slot (PayType) and the achievements (40
		// energy); exp and rp, which no table gives, take the free 60 and 100.
		public const int REWARD_TYPE_COIN = Gold;
		public const int REWARD_TYPE_RUBY = Cash;
		public const int REWARD_TYPE_CASH = Cash;
		public const int REWARD_TYPE_ENERGY = RefDailyAttendanceReward.COM_REWARD_TYPE_REFILL_FAITH;
		public const int REWARD_TYPE_BOOTY = (int)PayType.Item;
		public const int REWARD_TYPE_FRIENDSHIP = (int)PayType.FriendshipPoint;
		public const int REWARD_TYPE_EXP = 60;
		public const int REWARD_TYPE_RP = 100;
	}
}
