namespace A
{
	/// <summary>
	/// The session's guardians as the comment board reads them (guardian_data.Value: the guardian
	/// manager over the session's guardian records), whose comments are the user's and the crystal
	/// shop's points.
	/// </summary>
	public sealed partial class GameSession
	{
		public System.Lazy<GarriNex.GuardianManager> guardian_data
		{
			get { return new System.Lazy<GarriNex.GuardianManager>(() => GarriNex.GuardianManager.instance); }
		}

		// the user's uid, as the comment board tells the user's own comments
		public int UserId
		{
			get { return this.user_uid; }
		}

		/// <summary>
		/// The user's guardians, as the deck board names them.
		/// </summary>
		public GarriNex.GuardianManager GetCharacterModule()
		{
			return GarriNex.GuardianManager.instance;
		}

		// the supply (crystal) points, as the crystal shop names them
		public long money_crystalshop
		{
			get { return this.guardian_point; }
		}
	}
}
