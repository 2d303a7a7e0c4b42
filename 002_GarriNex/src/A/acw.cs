using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// One side of a battle as it is recorded: its character (pc) and its guardians (igg()).
	/// </summary>
	public sealed class acw
	{
		public atj pc;
		public List<agw> guardians = new List<agw>();

		public acw(atj pc, List<agw> guardians)
		{
			this.pc = pc;
			this.guardians = guardians;
		}

		public atj GetPCData()
		{
			return pc;
		}

		public List<agw> igg()
		{
			return guardians;
		}
	}
}
