using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The logged-in user as the field reads it: the session of the server client.
	/// </summary>
	public class ACX_GameUserManager
	{
		static ACX_GameUserManager instance;

		public static void CreateInstance()
		{
			if (instance == null)
			{
				instance = new ACX_GameUserManager();
			}
			GameUser.was_loaded_this_app_lifetime = GameServerClient.GetInstance().GetSession().GetCurrentCharacter() != null;
		}

		public static ACX_GameUserManager GetInstance()
		{
			return instance;
		}

		public GameSession GetUser()
		{
			return GameServerClient.GetInstance().GetSession();
		}

		/// <summary>
		/// The tag of the field's assets: the resource of the map being fought.
		/// </summary>
		public static string GetAssetTag()
		{
			BattleContext context = GameServerClient.GetInstance().GetSession().GetBattleContext();
			return context.map != null ? context.map.res_obj : null;
		}
	}
}
