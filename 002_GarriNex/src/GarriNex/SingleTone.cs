namespace GarriNex
{
	/// <summary>
	/// The older screens' way to the logged-in session: get_main_instance() is the one session
	/// model (A.GameSession) of the one server client.
	/// </summary>
	public class SingleTone
	{
		static SingleTone _instance;
		public static SingleTone instance
		{
			get
			{
				if (_instance == null)
					_instance = new SingleTone();
				return _instance;
			}
		}

		public A.GameSession get_main_instance()
		{
			return A.GameServerClient.GetInstance().GetSession();
		}
	}
}
