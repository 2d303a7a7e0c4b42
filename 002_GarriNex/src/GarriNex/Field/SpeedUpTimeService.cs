namespace GarriNex.Field
{
	/// <summary>
	/// The bought double speed of battles: when it runs out (a date and time in UTC).
	/// </summary>
	public class SpeedUpTimeService
	{
		public string expire_time;
	}
}
