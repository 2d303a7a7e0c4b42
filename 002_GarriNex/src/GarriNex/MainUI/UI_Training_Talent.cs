/*
 * Manages a scroll list of talent rows. It tracks touches on slot colliders, keeps one talent slot
 * selected and attaches the shared description panel under the selected row. OnTouchDown presses
 * the slot whose collider started the touch, and OnTouchUp releases it. Process_ItemClick selects
 * a new slot, or hides the panel and clears the selection when the same slot is hit again. Update
 * and OnShow call Check_n_Refresh, which compares revision numbers of the character, its passive
 * skills and the selected slot's skill, and refreshes only what changed.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
	public class UI_Training_Talent : ScrollBoardControl
	{
		public UI_Training_Talent_Row				row_source;
		public UI_Training_Talent_Desc				desc;
		public TextLabel							point_value					= null;
		public ButtonControl						btn_reset					= null;
		protected UI_Training_Talent_Item			selected_talent_item		= null;
		protected UI_Training_Talent_Row			selected_row				= null;
		protected UI_Training_Talent_Item			down_item					= null;
		private A.PlayerCharacter					cur_character				= null;
		private A.skill_active					cur_passive					= null;
		private int									revision_id					= -1;
		private int									char_revision_id			= -1;
		/// <summary>
		/// Revision of the selected slot's skill when it was last shown. A mismatch in
		/// Check_n_Refresh reruns OnSlotSelChanged on the same slot, and -1 means no selection.
		/// </summary>
		private int									select_item_revision_id		= -1;

		public override void Start()
		{
			base.Start();
			btn_reset.SetCallback(gameObject, "OnBtnReset");
		}

		protected override void OnTouchDown()
		{
			if (items == null)
				return;

			if (!clipper.IsTouchInside(first_touch))
				return;

			// Any slot still pressed from an earlier touch is released before the new one is
			// searched for.
			if (down_item != null)
			{
				down_item.OnUp();
				down_item = null;
			}
			
			foreach (ScrollBoardItem item in items)
			{
				// The exact type comparison skips reset items and any subclass of the row.
				if (item.GetType() == typeof(UI_Training_Talent_Row))
				{
					UI_Training_Talent_Row str = (UI_Training_Talent_Row)item;
					foreach (UI_Training_Talent_Item	slot in str.slots)
					{
						if (slot.col == col_start)
						{
							slot.OnDown();
							down_item = slot;
							break;
						}
					}
					
					if (down_item != null)
						break;
				}
			}
		}

		protected override void OnTouchUp()
		{
			if (down_item != null)
			{
				down_item.OnUp();
				down_item = null;
			}
		}

		protected override void Process_ItemClick(TouchData touch)
		{
			if (items == null)
				return;
			
			if (!clipper.IsTouchInside(touch))
				return;

			Collider c = InputModule.HitCollider(touch.pos);
			// The click counts only when the collider under the release point is the one the touch
			// started on.
			if (col_start == null || c != col_start)
				return;

			UI_Training_Talent_Item	hit_item	= null;
			
			foreach (ScrollBoardItem item in items)
			{
				if (item.GetType() == typeof(UI_Training_Talent_Row))
				{
					UI_Training_Talent_Row str = (UI_Training_Talent_Row)item;
					foreach (UI_Training_Talent_Item	slot in str.slots)
					{
						if (slot.col == c)
						{
							hit_item = slot;
							break;
						}
					}
					
					if (hit_item != null)
						break;
				}
			}

			if (hit_item != null)
			{
				// A different slot moves the selection; the selected slot clicked again closes it.
				if (hit_item != selected_talent_item)
				{
					OnSlotSelChanged(hit_item);
				}
				else
				{
					OnSameSlotSelClicked();
				}
			}
		}

		protected virtual UI_Training_Talent_Row MakeNewRow()
		{
			// Rows come from the pool; each is activated, parented under scroll_root and given
			// this control as owner.
			GameObject obj = Pool.Spawn(row_source.transform).gameObject;
			obj.gameObject.SetActive(true);
			ChildAttachData.AttachToParent(scroll_root, obj);
			UI_Training_Talent_Row str = obj.GetComponent<UI_Training_Talent_Row>();
			str.owner = this;
			return str;
		}

		public virtual void OnSlotSelChanged(UI_Training_Talent_Item new_slot)
		{
			// The old slot and row are cleared before the new ones are stored. The panel is set up
			// before AttachDesc reads its height.
			if (selected_talent_item != null)
				selected_talent_item.OnDeselected();
			if (selected_row != null)
				selected_row.DetachDesc();

			new_slot.OnSelected();

			selected_talent_item	= new_slot;
			selected_item			= selected_row = new_slot.owner;
			force_scroll_to_item	= selected_row;
			force_scroll_to_top		= true;
			
			desc.Setup(new_slot);


			selected_row.AttachDesc(desc);
			// The panel is first set faded out and then faded in, so each new selection replays
			// the fade.
			desc.SetFadeOut();
			desc.FadeIn();
			
			select_item_revision_id = new_slot.GetSkill().revision;
		}

		public virtual void OnSameSlotSelClicked()
		{
			// Expects a current selection, because selected_row and selected_talent_item are used
			// without null checks.
			HideItem(new Component[] { desc });
			
			selected_row.DetachDesc();
			selected_talent_item.OnDeselected();
			selected_talent_item	= null;
			selected_item			= selected_row = null;
			
			select_item_revision_id	= -1;
		}

		public override void RemoveAllItems()
		{
			if (items != null)
			{
				foreach (ScrollBoardItem item in items)
				{
					// Reset items are hidden and kept rather than returned to the pool; every
					// other item is despawned.
					if (item.GetType() == typeof(UI_Training_Talent_Reset))
					{
						HideItem(item.transform);
					}
					else
						Pool.Despawn(item.transform);
				}

				items	= null;

				PostBuildItemList();
			}

			// The selection and pressed slot are cleared even when there were no items.
			selected_row			= null;
			selected_talent_item	= null;
			down_item				= null;
		}

		public virtual void OnShow()
		{
			if (scroll_root != null)
			{
				if (clipper != null)
				{
					Clipper.Setup_R(scroll_root.gameObject, clipper);
				}
			}

			Check_n_Refresh();
		}

		public override void Update()
		{
			base.Update();
			Check_n_Refresh();
		}

		public virtual void Check_n_Refresh()
		{
			// Does nothing until a character model with data exists.
			if (MainControl.instance.GetCharModel() == null || MainControl.instance.GetCharModel().char_data == null)
				return;
				
			// A different character swaps the cached passive skills and resets both revisions to
			// -1, so every check below fires.
			if (cur_character != MainControl.instance.GetCharModel().char_data)
			{
				cur_character	= MainControl.instance.GetCharModel().char_data;
				cur_passive		= cur_character.GetPassiveSkills();
				revision_id		= -1;
				char_revision_id	= -1;
			}
			
			// A passive-skill change refreshes the talents. The selected slot's revision is
			// checked only when no such change happened, so the two never run in the same pass.
			if (revision_id != cur_passive.revision)
			{
				revision_id = cur_passive.revision;
				RefreshTalents();
			}
			else if (selected_talent_item != null)
			{
				if (selected_talent_item.GetSkill().revision != select_item_revision_id)
				{
					select_item_revision_id = selected_talent_item.GetSkill().revision;
					OnSlotSelChanged(selected_talent_item);
				}
			}

			// The remaining-points label follows the character's own revision.
			if (char_revision_id != cur_character.revision)
			{
				char_revision_id = cur_character.revision;
				RefreshRemainSkillPoints();
			}
		}

		public void RefreshRemainSkillPoints()
		{
			point_value.SetText(cur_character.GetRemainSkillPoint().ToString());
		}

		public void RefreshTalents()
		{

		}

		/// <summary>
		/// Needs a selected slot; it plays that slot's upgrade effect.
		/// </summary>
		public void StartSkillUpgradeEffect()
		{
			selected_talent_item.StartEffect();
		}

		private void OnBtnReset(ButtonControl b)
		{
			GarriNex.Popup.UI_Popup_Buy.Spawn_ResetPassiveSkills();
		}
	}
}
