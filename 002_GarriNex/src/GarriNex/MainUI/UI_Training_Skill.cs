using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The skill board of the training screens (the skill book, the training tab): the character's
	/// skills in rows, a slot also found by its place on the board.
	/// </summary>
	public class UI_Training_Skill : UI_Skill_Board
	{
		/// <summary>
		/// The slot at that place, counting row by row; null past the board's slots.
		/// </summary>
		public UI_Training_Skill_Item FindIndexedSkillSlot(int skill_index)
		{
			if (this.items == null)
				return null;

			int row = skill_index / this.row_item_count;
			if (skill_index < 0 || row >= this.items.Length)
				return null;

			UI_Training_Skill_Row skill_row = this.items[row] as UI_Training_Skill_Row;
			return skill_row.slots[skill_index % this.row_item_count];
		}
	}
}
