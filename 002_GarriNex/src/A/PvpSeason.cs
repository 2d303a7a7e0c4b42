namespace A
{
	/// <summary>
	/// The PvP season the user plays in (GetInstance()): its number (season), from the arena record the
	/// server gave last.
	/// </summary>
	public sealed class PvpSeason
	{
		private static PvpSeason instance;

		public static PvpSeason GetInstance()
		{
			if (instance == null)
			{
				instance = new PvpSeason();
			}
			return instance;
		}

		public long season
		{
			get { return DS.GameServer.GetInstance().GetMyInfo().GetArena().season; }
		}
	}
}
