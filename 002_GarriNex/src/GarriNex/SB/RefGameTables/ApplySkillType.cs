namespace GarriNex.SB.RefGameTables
{
	/// <summary>
	/// How a guardian's skills come (ref_guardian.apply_skill_type): a normal guardian's later
	/// grades bring new skills, a piece guardian keeps the ones it has.
	/// </summary>
	public enum ApplySkillType
	{
		APPLYSKILL_TYPE_NORMAL = 1,
		APPLYSKILL_TYPE_PIECE = 2,
	}
}
