namespace GarriNex
{
	/// <summary>
	/// The signed-in user's data under the name the comment board uses: the session of the game
	/// server client.
	/// </summary>
	public class UserDataManager
	{
		static UserDataManager _instance = new UserDataManager();
		public static UserDataManager instance
		{
			get { return _instance; }
		}

		public A.GameSession GetMyInfo()
		{
			return A.GameServerClient.GetInstance().GetSession();
		}
	}
}
