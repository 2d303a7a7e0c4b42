namespace GarriNex
{
	/// <summary>
	/// An event's category as the old event menu names it: its event type (51 and 52: the
	/// day-of-week dungeons of the first and the second map).
	/// </summary>
	public enum EventCategory
	{
		DUNGEON_DAY_OF_WEEK_MAP1 = 51,
		DUNGEON_DAY_OF_WEEK_MAP2 = 52,
	}
}
