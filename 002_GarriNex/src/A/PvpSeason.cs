namespace A
{
	/// <summary>
	/// The PvP season the user plays in (scx()): its number (sbw), from the arena record the
	/// server gave last.
	/// </summary>
	public sealed class PvpSeason
	{
		private static PvpSeason instance;

		public static PvpSeason scx()
		{
			if (instance == null)
			{
				instance = new PvpSeason();
			}
			return instance;
		}

		public long sbw
		{
			get { return DS.GameServer.GetInstance().GetMyInfo().GetArena().season; }
		}
	}
}
