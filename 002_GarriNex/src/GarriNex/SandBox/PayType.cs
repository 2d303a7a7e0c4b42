namespace GarriNex.SandBox
{
	/// <summary>
	/// What a daily quest pays, under the same codes as RewardType (10 coin, 30 cash, 50 an item,
	/// 70 friendship points, 90 premium points).
	/// </summary>
	public enum PayType
	{
		Coin = 10,
		Cash = 30,
		Item = 50,
		FriendshipPoint = 70,
		PremiumPoint = 90,
	}
}
