using GarriNex.Field;

namespace A
{
	/// <summary>
	/// The character as a member view reads it: its level, what it wears, its chosen skills and
	/// the skills it has.
	/// </summary>
	public sealed partial class PlayerCharacter
	{
		public short char_level()
		{
			return this.level;
		}

		public CharacterItems stt_equips()
		{
			return this.inventory;
		}

		public SkillSlotData stt_skill_groups()
		{
			return GetSlotSets();
		}

		public SkillDataContainer stt_skill()
		{
			return GetSkills();
		}
	}
}
