using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A character's selected skills by slot set (PlayerCharacter.GetSkillSlotData()), read from its
	/// skill_selected entries: slot_set_id, slot and skill_ref_id.
	/// </summary>
	public sealed partial class SkillSlotData
	{
		/// <summary>
		/// Slots of one set: 0 is the default skill's, 1 and 2 the chosen ones.
		/// </summary>
		public const int SLOT_COUNT = 3;

		private List<object> skill_selected;

		public SkillSlotData(List<object> skill_selected)
		{
			this.skill_selected = skill_selected;
		}

		/// <summary>
		/// The skill ref id of each slot of the set, 0 where none is selected.
		/// </summary>
		public List<long> GetSkillIds(int slot_set_id)
		{
			List<long> ids = new List<long>(new long[SLOT_COUNT]);
			if (this.skill_selected == null)
			{
				return ids;
			}
			foreach (JsonDic selected in this.skill_selected)
			{
				if (selected.GetInt("slot_set_id") == slot_set_id)
				{
					ids[selected.GetInt("slot")] = selected.GetLong("skill_ref_id");
				}
			}
			return ids;
		}
	}
}
