namespace GarriNex.MainUI
{
	/// <summary>
	/// The kinds of an event menu entry of the stage map (UI_Stage_Event_MenuV2_Item).
	/// </summary>
	public class UI_Stage_Event_Item
	{
		public enum EventStageType
		{
			INVALID,
			SCHEDULE_DUNGEON,
			INFINITE_DUNGEON,
			DAYOFWEEK_DUNGEON,
			FLOOR_SCHEDULES_DUNGEON
		}
	}
}
