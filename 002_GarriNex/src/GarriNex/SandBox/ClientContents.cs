namespace GarriNex.SandBox
{
	/// <summary>
	/// The client's contents as the skill book reaches them: the session (A.GameSession) holds the user's
	/// data and the screen tip, the server client (A.GameServerClient) keeps the player's data in sync.
	/// </summary>
	public class ClientContents
	{
		static ClientContents _instance;

		public static ClientContents instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ClientContents();
				}
				return _instance;
			}
		}

		public static ClientContents data
		{
			get { return instance; }
		}

		public A.GameSession user_data
		{
			get { return A.GameServerClient.GetInstance().GetSession(); }
		}

		public A.GameSession GetUIProcessTip()
		{
			return A.GameServerClient.GetInstance().GetSession();
		}

		public A.GameServerClient GetDataSyncManager()
		{
			return A.GameServerClient.GetInstance();
		}
	}
}
