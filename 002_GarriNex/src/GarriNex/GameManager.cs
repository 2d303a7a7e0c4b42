namespace GarriNex
{
	/// <summary>
	/// The game's data as the event menus ask it: the user is the client's session (A.ahb's A.agv).
	/// </summary>
	public class GameManager
	{
		static GameManager _instance;
		public static GameManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameManager();
				}
				return _instance;
			}
		}

		public A.agv GetUserData()
		{
			return A.ahb.kxx().sws();
		}
	}
}
