using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The team a PVP opponent defends with (BattleEntry.jnh) or a rival's team (BattleEntry.jni): its guardians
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
