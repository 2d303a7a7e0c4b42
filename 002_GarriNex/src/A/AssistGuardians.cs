using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Friends' guardians that may assist (count: how many, GetGuardian: one of them).
	/// </summary>
	public sealed class AssistGuardians
	{
		private List<FriendGuardians.FriendGuardian> guardians = new List<FriendGuardians.FriendGuardian>();

		public AssistGuardians(List<FriendGuardians.FriendGuardian> guardians)
		{
			this.guardians = guardians;
		}

		public int count
		{
			get { return this.guardians.Count; }
		}

		public FriendGuardians.FriendGuardian GetGuardian(int index)
		{
			return this.guardians[index];
		}
	}
}
