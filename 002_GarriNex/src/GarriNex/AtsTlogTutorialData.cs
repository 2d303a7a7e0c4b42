namespace GarriNex
{
	/// <summary>
	/// The enchant screen's name for the game events the quests count (A.MainQuests.CountMissionEvent: mission type,
	/// map, target), e.g. 430 once an enchant is done.
	/// </summary>
	public static class AtsTlogTutorialData
	{
		public static void PlayCostData(int mission_type, int map_ref_id, int target_ref_id)
		{
			A.MainQuests.CountMissionEvent(mission_type, map_ref_id, target_ref_id);
		}
	}
}
