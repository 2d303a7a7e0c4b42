using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The team a PVP opponent defends with (agc.jnh) or a rival's team (agc.jni): its guardians
	/// and the slot set they are from.
	/// </summary>
	public sealed class BattleTeam
	{
		public List<agw> list_guardian = new List<agw>();
		public long cur_defense_slot_set_id = 1;

		public List<agw> sec
		{
			get { return list_guardian; }
		}
	}
}
