namespace GarriNex.SandBox
{
	/// <summary>
	/// The client's contents as the skill book reaches them: the session (A.agv) holds the user's
	/// data and the screen tip, the server client (A.ahb) keeps the player's data in sync.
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

		public A.agv user_data
		{
			get { return A.ahb.kxx().sws(); }
		}

		public A.agv GetUIProcessTip()
		{
			return A.ahb.kxx().sws();
		}

		public A.ahb GetDataSyncManager()
		{
			return A.ahb.kxx();
		}
	}
}
