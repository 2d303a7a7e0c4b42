namespace A
{
	/// <summary>
	/// The user's challenge mode, from the challenge info the server last gave (kdf), under each
	/// name its callers use.
	/// </summary>
	public sealed partial class GameSession
	{
		private ChallengeMode challenge;

		public ChallengeMode suf()
		{
			if (this.challenge == null)
			{
				this.challenge = new ChallengeMode(this);
			}
			return this.challenge;
		}

		public ChallengeMode GetChallengeData()
		{
			return this.suf();
		}

		public ChallengeMode GetCampaignData()
		{
			return this.suf();
		}
	}
}
