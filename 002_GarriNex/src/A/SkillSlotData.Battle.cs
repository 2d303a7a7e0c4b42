using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The slot sets as the battle reads them: the skills of a set, the guardians of a set (from
	/// the user's guardian slots) and the set in use.
	/// </summary>
	public sealed partial class SkillSlotData
	{
		public const int FRIEND_GUARDIAN_SLOT = 4;

		public int current_slot_set_id = 1;
		public List<object> guardian_slots;

		public int GetCurrentSlotSetId()
		{
			return current_slot_set_id;
		}

		public int tfp()
		{
			return current_slot_set_id;
		}

		public List<long> GetPcSkillSlot(int slot_set_id)
		{
			return GetSkillIds(slot_set_id);
		}

		public List<long> GetCurrentPcSkillSlot()
		{
			return GetSkillIds(current_slot_set_id);
		}

		/// <summary>
		/// The guardian uids of a set in slot order (an entry without slot_set_id is of set 1).
		/// </summary>
		public List<long> GetGuardianSlot(int slot_set_id)
		{
			SortedDictionary<int, long> slots = new SortedDictionary<int, long>();
			if (guardian_slots != null)
			{
				foreach (JsonDic slot in guardian_slots)
				{
					int set = slot.ContainsKey("slot_set_id") ? slot.GetInt("slot_set_id") : 1;
					if (set == slot_set_id)
					{
						slots[slot.GetInt("slot")] = slot.GetLong("guardian_uid");
					}
				}
			}
			return new List<long>(slots.Values);
		}

		public List<long> qxd(int slot_set_id)
		{
			return GetGuardianSlot(slot_set_id);
		}

		/// <summary>
		/// The friend guardian's slot (slot 4) of the set in use, or null when it is empty.
		/// </summary>
		public JsonDic GetFriendGuardianSlot()
		{
			return FindGuardianSlot(current_slot_set_id, FRIEND_GUARDIAN_SLOT);
		}

		/// <summary>
		/// Puts the guardian in the slot of the set in use.
		/// </summary>
		public void SetSlotGuardian(int slot, long guardian_uid)
		{
			if (guardian_slots == null)
			{
				guardian_slots = new List<object>();
			}
			JsonDic entry = FindGuardianSlot(current_slot_set_id, slot);
			if (entry == null)
			{
				entry = new JsonDic();
				entry.Add("slot_set_id", current_slot_set_id);
				entry.Add("slot", slot);
				guardian_slots.Add(entry);
			}
			entry["guardian_uid"] = guardian_uid;
		}

		/// <summary>
		/// The guardian at a place of the set in use (0 the first), or null.
		/// </summary>
		public Guardian GetSlotGuardian(int index)
		{
			List<long> uids = GetCurrentGuardianSlot();
			if (index >= uids.Count)
			{
				return null;
			}
			return GarriNex.GuardianManager.instance.GetGuardian(uids[index]);
		}

		public Guardian GetSecondSlotGuardian()
		{
			return GetSlotGuardian(1);
		}

		public Guardian GetThirdSlotGuardian()
		{
			return GetSlotGuardian(2);
		}

		JsonDic FindGuardianSlot(int slot_set_id, int slot)
		{
			if (guardian_slots == null)
			{
				return null;
			}
			foreach (JsonDic entry in guardian_slots)
			{
				int set = entry.ContainsKey("slot_set_id") ? entry.GetInt("slot_set_id") : 1;
				if (set == slot_set_id && entry.GetInt("slot") == slot)
				{
					return entry;
				}
			}
			return null;
		}

		public List<long> GetCurrentGuardianSlot()
		{
			return GetGuardianSlot(current_slot_set_id);
		}
	}
}
