namespace A
{
	/// <summary>
	/// The user's challenge mode, from the challenge info the server last gave (SetChallengeInfo), under each
	/// name its callers use.
	/// </summary>
	public sealed partial class GameSession
	{
		private ChallengeMode challenge;

		public ChallengeMode GetChallengeMode()
		{
			if (this.challenge == null)
			{
				this.challenge = new ChallengeMode(this);
			}
			return this.challenge;
		}

		public ChallengeMode GetChallengeData()
		{
			return this.GetChallengeMode();
		}

		public ChallengeMode GetCampaignData()
		{
			return this.GetChallengeMode();
		}
	}
}
