namespace A
{
	/// <summary>
	/// The skill a monster attacks with next (hxt).
	/// </summary>
	public sealed class aci
	{
		public auz hxt;

		public aci(auz skill)
		{
			this.hxt = skill;
		}

		public auz GetRef()
		{
			return hxt;
		}
	}
}
