namespace A
{
	/// <summary>
	/// Rewards: the currency a reward is paid in.
	/// </summary>
	public sealed class RewardCurrency
	{
		public enum CurrencyType
		{
			currency_coin = 1,
			currency_cash = 2,
			currency_friendship_point = 3,
		}
	}
}
