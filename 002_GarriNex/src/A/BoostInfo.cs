namespace A
{
	/// <summary>
	/// The user's reward boosts (GameSession.sum()); each is null while the user has none.
	/// </summary>
	public sealed class BoostInfo
	{
		public axv exp_boost;
		public axv gold_boost;

		// 경험치 부스트
		public axv tlw()
		{
			return this.exp_boost;
		}

		// 골드 부스트
		public axv smz()
		{
			return this.gold_boost;
		}
	}
}
