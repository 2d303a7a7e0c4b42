namespace A
{
	/// <summary>
	/// The skill a monster attacks with next (skill).
	/// </summary>
	public sealed class MonsterNextSkill
	{
		public Skill skill;

		public MonsterNextSkill(Skill skill)
		{
			this.skill = skill;
		}

		public Skill GetRef()
		{
			return skill;
		}
	}
}
