namespace GarriNex.Field
{
	/// <summary>
	/// A recorded monster of a replay: the guardian its summoned weapon shows and the guardian its
	/// weapon skill came from.
	/// </summary>
	public class ReplayMonsterData
	{
		public int weapon_summon_view_guardian_ID;
		public int weapon_summon_skill_related_guardian_ID;

		public int GetWeaponSummonSkillRelatedGuardianID()
		{
			return weapon_summon_skill_related_guardian_ID;
		}
	}
}
