using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// One side of a battle as it is recorded: its character (pc) and its guardians (GetGuardians()).
	/// </summary>
	public sealed class BattleSide
	{
		public PlayerCharacter pc;
		public List<Guardian> guardians = new List<Guardian>();

		public BattleSide(PlayerCharacter pc, List<Guardian> guardians)
		{
			this.pc = pc;
			this.guardians = guardians;
		}

		public PlayerCharacter GetPCData()
		{
			return pc;
		}

		public List<Guardian> GetGuardians()
		{
			return guardians;
		}
	}
}
