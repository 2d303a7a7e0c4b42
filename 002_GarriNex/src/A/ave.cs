using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Friends' guardians that may assist (jql: how many, jqk: one of them).
	/// </summary>
	public sealed class ave
	{
		private List<agh.agi> guardians = new List<agh.agi>();

		public ave(List<agh.agi> guardians)
		{
			this.guardians = guardians;
		}

		public int jql
		{
			get { return this.guardians.Count; }
		}

		public agh.agi jqk(int index)
		{
			return this.guardians[index];
		}
	}
}
