namespace GarriNex
{
	/// <summary>
	/// The forge's name for the game events the quests count (A.MainQuests.CountMissionEvent: mission type, map,
	/// target), e.g. 400 on an equip, 470 to 473 on equipping a grade 2 item by its part.
	/// </summary>
	public static class SoundFX
	{
		public static void Play(int mission_type, int map_ref_id, int target_ref_id)
		{
			A.MainQuests.CountMissionEvent(mission_type, map_ref_id, target_ref_id);
		}
	}
}
