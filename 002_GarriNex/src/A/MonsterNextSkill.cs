namespace A
{
	/// <summary>
	/// The skill a monster attacks with next (hxt).
	/// </summary>
	public sealed class MonsterNextSkill
	{
		public Skill hxt;

		public MonsterNextSkill(Skill skill)
		{
			this.hxt = skill;
		}

		public Skill GetRef()
		{
			return hxt;
		}
	}
}
