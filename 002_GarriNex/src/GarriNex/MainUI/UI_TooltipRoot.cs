using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The tooltip a held slot of a package opens: the item's name and description, or the
	/// product's text when it is no item.
	/// </summary>
	public class UI_TooltipRoot : MonoBehaviour
	{
		public TextLabel txt_name;
		public TextLabel txt_desc;
		public FrameBoard board;

		/// <summary>
		/// Which side of its anchor the tooltip's board opens to; redrawn at once when asked.
		/// </summary>
		public void SetHAlign(FrameBoard.HAlign align, bool update)
		{
			board.align_h = align;
			if (update)
			{
				board.SetSize(board.size);
			}
		}

		public void OpenTooltip(UI_ItemSlot slot)
		{
			txt_name.SetText(slot.game_item.GetName());
			txt_desc.SetText(string.Format("x{0}", slot.game_item.count.ToString("N0")));
		}

		public void OpenTooltip(string desc)
		{
			txt_name.SetText(string.Empty);
			txt_desc.SetText(desc);
		}
	}
}
