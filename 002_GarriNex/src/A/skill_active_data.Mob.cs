using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// A monster's skill as the monster strip reads it (Hanoi.App's skill_value): made empty, then
	/// set up from the skill's id.
	/// </summary>
	public sealed partial class skill_active_data
	{
		public skill_active_data(RefSkillActive.RefSkillActive_Record ref_data)
			: this(ref_data, 0)
		{
		}

		/// <summary>
		/// The skill of that id, at its first level (a monster's skill grows with the monster);
		/// its record, null when the table has no such skill.
		/// </summary>
		public RefSkillActive.RefSkillActive_Record Setup(int skill_ref_id)
		{
			this.ref_data = RefSkillActive.GetInstance().FindSkill(skill_ref_id);
			this.skill_level = 1;
			return this.ref_data;
		}

		/// <summary>
		/// A boss's rage skill (a boss of the monster table turns to it after its rage turns): the
		/// team pick tells of it before the battle.
		/// </summary>
		public bool HasBossInfo()
		{
			if (this.ref_data == null)
			{
				return false;
			}
			foreach (RefMonster.RefMonster_Record m in RefMonster.GetInstance()._table_data.Values)
			{
				if (m.is_boss != 0 && m.rage_skill_ref_id == this.ref_data.ref_id)
				{
					return true;
				}
			}
			return false;
		}
	}
}
