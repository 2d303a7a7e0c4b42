namespace A
{
	/// <summary>
	/// A guardian's skill slots, 1 to 3 (Guardian.GetSkill); __COUNT ends them.
	/// </summary>
	public enum SKILL_SLOT_ID
	{
		SKILL_SLOT_ID_NONE = 0,
		SKILL_SLOT_ID_1 = 1,
		SKILL_SLOT_ID_2 = 2,
		SKILL_SLOT_ID_3 = 3,
		SKILL_SLOT_ID__COUNT = 4,
	}
}
