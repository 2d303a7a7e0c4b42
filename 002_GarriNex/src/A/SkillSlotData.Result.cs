using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The guardian set in use as the common result reads it (MemberGuardian).
	/// </summary>
	public sealed partial class SkillSlotData
	{
		/// <summary>
		/// The guardian uids of the set in use by slot (1 to 3), 0 for an empty slot.
		/// </summary>
		public List<long> guardian_ids
		{
			get
			{
				List<long> ids = new List<long>();
				for (int slot = 1; slot < FRIEND_GUARDIAN_SLOT; ++slot)
				{
					TelteLor.MiniJSON.JsonDic entry = FindGuardianSlot(current_slot_set_id, slot);
					ids.Add(entry != null ? entry.GetLong("guardian_uid") : 0);
				}
				return ids;
			}
		}
	}
}
