namespace A
{
	/// <summary>
	/// The PvP season the user plays in (scx()): its number (sbw), from the arena record the
	/// server gave last.
	/// </summary>
	public sealed class aws
	{
		private static aws instance;

		public static aws scx()
		{
			if (instance == null)
			{
				instance = new aws();
			}
			return instance;
		}

		public long sbw
		{
			get { return DS.GameServer.GetInstance().GetMyInfo().GetArena().season; }
		}
	}
}
