namespace GarriNex.Field
{
	/// <summary>
	/// Whether the user's data was loaded since the app started.
	/// </summary>
	public static class GameUser
	{
		public static bool was_loaded_this_app_lifetime;
	}
}
