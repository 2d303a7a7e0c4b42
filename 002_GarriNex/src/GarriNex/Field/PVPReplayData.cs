using System.Collections.Generic;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// A recorded battle's player side: its character and guardians, as the record holds them.
	/// </summary>
	public class PVPReplayData
	{
		protected BattleSide side;

		public PVPReplayData(BattleSide side)
		{
			this.side = side;
		}

		public PlayerCharacter GetPC()
		{
			return side.pc;
		}

		public List<Guardian> GetGuardians()
		{
			return side.GetGuardians();
		}
	}
}
