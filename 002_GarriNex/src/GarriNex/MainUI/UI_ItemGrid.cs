using UnityEngine;
using System.Collections;
using A;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A scrolling grid of items, in rows made from row_source (and one last row from
	/// row_source_addslot whose tap asks for more slots). A tap on a slot with an item selects it
	/// and opens the description panel GetDesc chooses under its row; a second tap closes it. A
	/// tap on a panel's button runs OnBtnDescOperation for the selected item.
	/// </summary>
	public class UI_ItemGrid : ScrollBoardControl
	{
		public UI_ItemGrid_Row row_source;
		public UI_ItemGrid_Row row_source_addslot;

		protected UI_ItemSlot selected_item_slot;
		protected UI_ItemGrid_Desc_Base cur_desc;

		public virtual UI_ItemGrid_Desc_Base GetDesc(UI_ItemSlot item)
		{
			return null;
		}

		public virtual void Check_n_Refresh()
		{
		}

		/// <summary>
		/// Each frame the grid checks its items against the model's revision (Check_n_Refresh).
		/// </summary>
		public override void Update()
		{
			base.Update();
			Check_n_Refresh();
		}

		public virtual void OnClickAddSlot()
		{
		}

		public virtual IEnumerator OnBtnDescOperation(UI_ItemGrid_Desc_Button b)
		{
			yield break;
		}

		protected void OnShow()
		{
			selected_item_slot = null;
			cur_desc = null;
		}

		protected UI_ItemGrid_Row MakeNewRow()
		{
			return MakeRow(row_source);
		}

		protected UI_ItemGrid_Row MakeNewRow_AddSlot()
		{
			return MakeRow(row_source_addslot);
		}

		UI_ItemGrid_Row MakeRow(UI_ItemGrid_Row source)
		{
			GameObject go = Instantiate(source.gameObject) as GameObject;
			go.transform.parent = scroll_root;
			go.transform.localScale = Vector3.one;
			go.SetActive(true);

			UI_ItemGrid_Row row = go.GetComponent<UI_ItemGrid_Row>();
			row.owner = this;
			BaseControl.SetInputLayer(go.transform, input_layer);
			return row;
		}

		public UI_ItemSlot FindItem(GameItem item)
		{
			if (items == null)
				return null;

			foreach (ScrollBoardItem _row in items)
			{
				foreach (UI_ItemSlot slot in ((UI_ItemGrid_Row)_row).items)
				{
					if (slot.game_item != null && slot.game_item.GetItemUid() == item.GetItemUid())
						return slot;
				}
			}
			return null;
		}

		public UI_ItemSlot FindItem(long item_uid)
		{
			if (items == null)
				return null;

			foreach (ScrollBoardItem _row in items)
			{
				foreach (UI_ItemSlot slot in ((UI_ItemGrid_Row)_row).items)
				{
					if (slot.game_item != null && slot.game_item.GetItemUid() == item_uid)
						return slot;
				}
			}
			return null;
		}

		/// <summary>
		/// The open description's button of that type, if it shows one.
		/// </summary>
		public UI_ItemGrid_Desc_Button GetCurDescButton(UI_ItemGrid_Desc_Button.ButtonType type)
		{
			if (cur_desc == null)
				return null;

			foreach (UI_ItemGrid_Desc_Button b in cur_desc.op_btns)
			{
				if (b.gameObject.activeSelf && b.btn_type == type)
					return b;
			}
			return null;
		}

		public UI_ItemSlot GetSelectedItemSlot()
		{
			return selected_item_slot;
		}

		protected override void Process_ItemClick(TouchData touch)
		{
			if (items == null)
				return;

			Collider hit_col = InputModule.HitCollider(touch.pos);
			if (col_start == null || hit_col != col_start)
				return;

			foreach (ScrollBoardItem _row in items)
			{
				UI_ItemGrid_Row row = (UI_ItemGrid_Row)_row;
				if (row.is_add_slot && row.col == hit_col)
				{
					OnClickAddSlot();
					return;
				}

				foreach (UI_ItemSlot slot in row.items)
				{
					if (slot.col != hit_col || slot.game_item == null)
						continue;

					if (slot == selected_item_slot)
						OnSameSlotSelClicked();
					else
						OnSlotSelChanged(slot);
					return;
				}
			}
		}

		public virtual void OnSlotSelChanged(UI_ItemSlot new_slot)
		{
			CloseDesc();

			selected_item_slot = new_slot;
			new_slot.SetSelected(true);

			cur_desc = GetDesc(new_slot);
			if (cur_desc != null)
			{
				cur_desc.Setup(new_slot);
				new_slot.owner.AttachDesc(cur_desc);
				foreach (UI_ItemGrid_Desc_Button b in cur_desc.op_btns)
				{
					b.btn.SetCallback(gameObject, "OnBtnDesc");
				}
				BaseControl.SetInputLayer(cur_desc.transform, input_layer);
			}
		}

		public virtual void OnSameSlotSelClicked()
		{
			CloseDesc();
		}

		void CloseDesc()
		{
			if (selected_item_slot == null)
				return;

			selected_item_slot.SetSelected(false);
			selected_item_slot.owner.DetachDesc();
			selected_item_slot = null;
			cur_desc = null;
		}

		void OnBtnDesc(ButtonControl b)
		{
			StartCoroutine(OnBtnDescOperation(b.GetComponent<UI_ItemGrid_Desc_Button>()));
		}
	}
}
