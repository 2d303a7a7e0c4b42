namespace A
{
	/// <summary>
	/// The user's PvP record of the season (GetArenaInfo(): sgb, who attacks first), as the PvP client
	/// holds it.
	/// </summary>
	public sealed partial class GameSession
	{
		public DS.UserArenaInfo GetArenaInfo()
		{
			return DS.GameServer.GetInstance().GetMyInfo().GetArena();
		}

		/// <summary>
		/// The character being played, as the PvP ready screen names it.
		/// </summary>
		public PlayerCharacter char_datas
		{
			get { return GetCurrentCharacter(); }
		}
	}
}
