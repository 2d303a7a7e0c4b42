namespace A
{
	/// <summary>
	/// The skill a monster attacks with next (hxt).
	/// </summary>
	public sealed class aci
	{
		public Skill hxt;

		public aci(Skill skill)
		{
			this.hxt = skill;
		}

		public Skill GetRef()
		{
			return hxt;
		}
	}
}
