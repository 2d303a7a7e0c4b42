namespace A
{
	/// <summary>
	/// The user's reward boosts (GameSession.GetBoostInfo()); each is null while the user has none.
	/// </summary>
	public sealed class BoostInfo
	{
		public RewardBoost exp_boost;
		public RewardBoost gold_boost;

		// 경험치 부스트
		public RewardBoost GetExpBoost()
		{
			return this.exp_boost;
		}

		// 골드 부스트
		public RewardBoost GetGoldBoost()
		{
			return this.gold_boost;
		}
	}
}
