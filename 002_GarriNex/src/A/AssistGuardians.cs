using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Friends' guardians that may assist (jql: how many, jqk: one of them).
	/// </summary>
	public sealed class AssistGuardians
	{
		private List<FriendGuardians.agi> guardians = new List<FriendGuardians.agi>();

		public AssistGuardians(List<FriendGuardians.agi> guardians)
		{
			this.guardians = guardians;
		}

		public int jql
		{
			get { return this.guardians.Count; }
		}

		public FriendGuardians.agi jqk(int index)
		{
			return this.guardians[index];
		}
	}
}
