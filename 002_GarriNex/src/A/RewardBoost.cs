namespace A
{
	/// <summary>
	/// A boost on battle rewards (BoostInfo): the ratio the reward is multiplied by.
	/// </summary>
	public sealed class RewardBoost
	{
		public double ratio;
	}
}
