namespace GarriNex.SandBox
{
	/// <summary>
	/// Today's session as the crystal shop reads it: the account is the session model A.GameSession.
	/// </summary>
	public class Today
	{
		static Today _instance = new Today();
		public static Today instance
		{
			get { return _instance; }
		}

		public A.GameSession GetAccount()
		{
			return A.GameServerClient.GetInstance().GetSession();
		}
	}
}
