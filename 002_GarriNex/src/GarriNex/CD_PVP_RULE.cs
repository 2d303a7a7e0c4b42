namespace GarriNex
{
	/// <summary>
	/// The rule a rival or PvP battle is fought under.
	/// </summary>
	public enum CD_PVP_RULE
	{
		Mercenary = 1,
	}
}
