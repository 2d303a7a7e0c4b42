namespace GarriNex
{
	/// <summary>
	/// HanoiPhase's game data: the rival (mercenary) state.
	/// </summary>
	public class GD_GAME_DATA
	{
		GD_MERCENARY_INFO mercenary_info = new GD_MERCENARY_INFO();

		public GD_MERCENARY_INFO GetMercenaryInfo()
		{
			return mercenary_info;
		}
	}
}
