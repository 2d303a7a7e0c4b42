namespace A
{
	/// <summary>
	/// The signed-in account under the old model's name the guardian tutorial reads: its playing
	/// character (the session's, GameSession.GetCurrentCharacter()).
	/// </summary>
	public class AccountManager
	{
		static AccountManager _instance = new AccountManager();
		public static AccountManager Instance
		{
			get { return _instance; }
		}

		public PlayerCharacter GetPlayerData()
		{
			return GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
		}
	}
}
