namespace A
{
	/// <summary>
	/// The signed-in account under the old model's name the guardian tutorial reads: its playing
	/// character (the session's, agv.svf()).
	/// </summary>
	public class AccountManager
	{
		static AccountManager _instance = new AccountManager();
		public static AccountManager Instance
		{
			get { return _instance; }
		}

		public atj GetPlayerData()
		{
			return ahb.kxx().sws().svf();
		}
	}
}
