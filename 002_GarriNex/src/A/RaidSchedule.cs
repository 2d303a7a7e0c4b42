using TelteLor;

namespace A
{
	/// <summary>
	/// The raid's schedule: its state (TelteLor.DynamicData.BattleLogic.enumRaid), the time it
	/// opened and the time it ends, and the raid monsters still standing.
	/// </summary>
	public class RaidSchedule
	{
		public sec_byte sec_byte_0;
		public sec_string sec_string_0;
		public sec_string sec_string_1;
		public sec_int sec_int_3;
	}
}
