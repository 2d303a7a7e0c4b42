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
	}
}
