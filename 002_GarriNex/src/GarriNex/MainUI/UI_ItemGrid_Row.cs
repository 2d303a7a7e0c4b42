using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One row of an item grid: its slots side by side, and under them the description panel of
	/// the slot selected in it, which makes the row as much taller as the panel's board.
	/// </summary>
	public class UI_ItemGrid_Row : ScrollBoardItem
	{
		public UI_ItemSlot[] items;
		public Transform desc_pivot;
		// 슬롯 없이 "슬롯 추가" 버튼만 있는 줄
		public bool is_add_slot;

		float row_height;
		UI_ItemGrid_Desc_Base attached_desc;

		void Awake()
		{
			row_height = height;
			foreach (UI_ItemSlot slot in items)
			{
				slot.owner = this;
			}
		}

		public void AttachDesc(UI_ItemGrid_Desc_Base desc)
		{
			attached_desc = desc;
			desc.transform.parent = desc_pivot;
			desc.transform.localPosition = Vector3.zero;
			desc.gameObject.SetActive(true);
			target_height = row_height + desc.board.size.y;
			owner.MarkRearrange();
		}

		public void DetachDesc()
		{
			if (attached_desc == null)
				return;

			((UI_ItemGrid)owner).HideItem(attached_desc.transform);
			attached_desc = null;
			target_height = row_height;
			owner.MarkRearrange();
		}
	}
}
