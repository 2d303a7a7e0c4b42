using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The player's data as the skill select screen reads it: the session's characters.
	/// </summary>
	public class PlayerData
	{
		static readonly PlayerData instance = new PlayerData();

		public static PlayerData GetInstance()
		{
			return instance;
		}

		public GameSession GetPCList()
		{
			return GameServerClient.GetInstance().GetSession();
		}
	}
}
