using GarriNex;

namespace A
{
	/// <summary>
	/// The session's attendance events (SingleTone.instance.get_main_instance().record_attendance).
	/// </summary>
	public sealed partial class GameSession
	{
		public PlayerAttendance.PlayerAttendance_Record record_attendance = new PlayerAttendance.PlayerAttendance_Record();
	}
}
