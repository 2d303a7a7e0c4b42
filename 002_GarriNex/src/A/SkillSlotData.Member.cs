using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The selected skills as a member view reads them (stt_skill_groups): a group is a slot set,
	/// open once a skill is chosen in it; the lists are the chosen skills' slots (1 and 2, the
	/// default skill's slot 0 left out) of the set in use.
	/// </summary>
	public sealed partial class SkillSlotData
	{
		public bool IsGroupOpen(int slot_set_id)
		{
			List<long> ids = GetSkillIds(slot_set_id);
			for (int slot = 1; slot < SLOT_COUNT; ++slot)
			{
				if (ids[slot] != 0)
				{
					return true;
				}
			}
			return false;
		}

		public List<int> GetUnlockedList()
		{
			List<int> list = new List<int>();
			List<long> ids = GetCurrentPcSkillSlot();
			for (int slot = 1; slot < SLOT_COUNT; ++slot)
			{
				list.Add((int)ids[slot]);
			}
			return list;
		}

		// 열리지 않은 세트: 빈 슬롯들
		public List<int> GetLockedList()
		{
			return new List<int>(new int[SLOT_COUNT - 1]);
		}
	}
}
