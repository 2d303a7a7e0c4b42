using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The team a PVP opponent defends with (BattleEntry.defense_team) or a rival's team (BattleEntry.opponent_team): its guardians
	/// and the slot set they are from.
	/// </summary>
	public sealed class BattleTeam
	{
		public List<Guardian> list_guardian = new List<Guardian>();
		public long cur_defense_slot_set_id = 1;

		public List<Guardian> sec
		{
			get { return list_guardian; }
		}
	}
}
