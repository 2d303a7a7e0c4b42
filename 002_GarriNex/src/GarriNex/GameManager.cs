namespace GarriNex
{
	/// <summary>
	/// The game's data as the event menus ask it: the user is the client's session (A.GameServerClient's A.GameSession).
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

		public static GameManager GetInstance()
		{
			return instance;
		}

		/// <summary>
		/// The game's data of that kind (the old event menu's product storage): the user's.
		/// </summary>
		public T FindProductStorage<T>() where T : class
		{
			return GetUserData() as T;
		}

		public A.GameSession GetUserData()
		{
			return A.GameServerClient.GetInstance().GetSession();
		}
	}
}
