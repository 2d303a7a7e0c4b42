namespace A
{
	/// <summary>
	/// The skill as a member view reads it: its id, and whether it is still locked (not learned).
	/// </summary>
	public sealed partial class Skill
	{
		public int id()
		{
			return this.ref_id;
		}

		public bool isLocked()
		{
			return this.level < 1;
		}
	}
}
