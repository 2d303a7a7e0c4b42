namespace GarriNex.GameLogic
{
	/// <summary>
	/// The user's info, over the one session of the game server client A.GameServerClient.
	/// </summary>
	public class UserInfoManager
	{
		private static UserInfoManager instance;

		UserInfo user_info = new UserInfo();

		public static UserInfoManager GetInstance()
		{
			if (instance == null)
			{
				instance = new UserInfoManager();
			}
			return instance;
		}

		public UserInfo GetUserInfo()
		{
			return user_info;
		}
	}
}
