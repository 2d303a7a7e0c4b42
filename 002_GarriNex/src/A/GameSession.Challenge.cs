namespace A
{
	/// <summary>
	/// The user's challenge mode, from the challenge info the server last gave (kdf), under each
	/// name its callers use.
	/// </summary>
	public sealed partial class GameSession
	{
		private awl challenge;

		public awl suf()
		{
			if (this.challenge == null)
			{
				this.challenge = new awl(this);
			}
			return this.challenge;
		}

		public awl GetChallengeData()
		{
			return this.suf();
		}

		public awl GetCampaignData()
		{
			return this.suf();
		}
	}
}
