using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// A deck group as the expedition reads it (GetExpeditionDeck): its four places of the character (the skill
	/// slots of the set in use, padded to four), then the uids of its guardians.
	/// </summary>
	public sealed partial class SkillSlotData
	{
		public List<long> GetExpeditionDeck(int deck_group_id)
		{
			List<long> list = new List<long>(GetPcSkillSlot(current_slot_set_id));
			while (list.Count < 4)
			{
				list.Add(0);
			}
			list.AddRange(GetGuardianSlot(current_slot_set_id));
			return list;
		}
	}
}
