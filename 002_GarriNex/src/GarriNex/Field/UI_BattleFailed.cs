namespace GarriNex.Field
{
	/// <summary>
	/// The lost battle's return: the device key holding the map to return to.
	/// </summary>
	public static class UI_BattleFailed
	{
		public const string RESULT_RETURN_STATE_NAME = "battle_failed_return_map";
	}
}
