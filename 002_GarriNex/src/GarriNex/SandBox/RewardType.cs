namespace GarriNex.SandBox
{
	/// <summary>
	/// What a sub quest's complete reward pays, as the server's reward_type codes say (10 gold,
	/// 30 ruby, 50 an item coupon, 70 friendship points); 90, the promotion points, no reward of
	/// the data pays yet.
	/// </summary>
	public enum RewardType
	{
		Gold = 10,
		Ruby = 30,
		Coupon = 50,
		FriendshipPoint = 70,
		PromotionPoint = 90,

		// 친구 초대 보상의 이름 (같은 코드): 토큰 = 골드, 캐시 = 루비, 문스톤 = 우정 포인트, 아이템 = 쿠폰;
		// 가디언은 메시지의 보상 코드 (UI_ScrollMessage.REWARD_GUARDIAN)
		TOKEN = Gold,
		CASH = Ruby,
		ITEM = Coupon,
		MOON_STONE = FriendshipPoint,
		GUARDIAN = 90,
	}
}
