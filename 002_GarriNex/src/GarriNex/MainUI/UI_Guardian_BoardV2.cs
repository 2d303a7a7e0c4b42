using UnityEngine;
using System.Collections.Generic;

using TelteLor;
using TelteLor.UI;

using GuardianData = A.Guardian;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The guardian box's list: the user's guardians in rows of slots, in the sort manager's order.
    /// A tap selects a slot and attaches the description under its row; in the enchant view the
    /// box's select button hands the selected guardian to the enchant screen as a material.
    /// </summary>
    public class UI_Guardian_BoardV2 : ScrollBoardControl
    {
        public enum ShowType
        {
            Menu,
            Enchant,
        }

        public UI_GuardianBoxV2 box;
        public UI_Guardian_RowV2 row_source;
        public UI_Guardian_DescBase desc_guardian;
        public UI_Guardian_DescBase desc_rune;
        public UI_Guardian_DescBase desc_etc;
        public UI_Guardian_Board_SortManager sort_manager;
        public MeshSprite ms_select_slot;

        public int list_type = 0;	// 0 : guardian, 1 : rune

        ShowType show_type = ShowType.Menu;
        int sort_revision = -1;
        List<UI_Guardian_Item> slots = new List<UI_Guardian_Item>();
        UI_Guardian_Item selected_slot;
        UI_Guardian_RowV2 selected_row;

        public ShowType GetShowType()
        {
            return show_type;
        }

        public void SetShowType(ShowType type)
        {
            show_type = type;
            sort_manager.SetPhase(list_type, type == ShowType.Enchant);
        }

        /// <summary>
        /// Builds the rows again from the server's guardians. keep_selection selects the same
        /// guardian again when it is still there.
        /// </summary>
        public void Refresh(bool keep_selection)
        {
            GuardianData keep = keep_selection && selected_slot != null ? selected_slot.GetGuardian() : null;
            ClearSelection();

            HideItem(new Component[] { row_source, desc_guardian, desc_rune, desc_etc });
            RemoveAllItems();
            slots.Clear();

            List<GuardianData> guardians = GuardianManager.instance.GetGuardians();
            sort_manager.Sort(ref guardians);
            sort_revision = sort_manager.revision;

            List<UI_Guardian_RowV2> rows = new List<UI_Guardian_RowV2>();
            int per_row = row_source.slots.Length;
            for (int i = 0; i < guardians.Count; i += per_row)
            {
                GameObject o = TelteLor.Scene.Pool.Spawn(row_source.transform).gameObject;
                o.SetActive(true);
                TelteLor.Scene.ChildAttachData.AttachToParent(scroll_root, o);

                UI_Guardian_RowV2 row = o.GetComponent<UI_Guardian_RowV2>();
                row.owner = this;
                for (int j = 0; j < per_row; j++)
                {
                    UI_Guardian_Item slot = row.slots[j];
                    slot.owner2 = row;
                    if (i + j < guardians.Count)
                    {
                        slot.gameObject.SetActive(true);
                        slot.Setup(guardians[i + j]);
                        slots.Add(slot);
                    }
                    else
                    {
                        slot.gameObject.SetActive(false);
                    }
                }
                rows.Add(row);
            }
            items = rows.ToArray();
            PostBuildItemList();

            if (keep != null)
                PostSelectGuardian(keep);
        }

        public List<UI_Guardian_Item> GetSlots()
        {
            return slots;
        }

        public UI_Guardian_Item GetSelectedGuardianSlot()
        {
            return selected_slot;
        }

        public UI_Guardian_Item FindSlot(GuardianData g)
        {
            foreach (UI_Guardian_Item slot in slots)
            {
                if (slot.GetGuardian() != null && slot.GetGuardian().uid == g.uid)
                    return slot;
            }
            return null;
        }

        /// <summary>
        /// The slots of a guardian table id (and of a place in the team slots), as the tutorial
        /// finds them.
        /// </summary>
        public List<UI_Guardian_Item> FindGuardianByRefID(int ref_id)
        {
            return slots.FindAll(slot => slot.GetGuardian() != null && slot.GetGuardian().ref_id == ref_id);
        }

        public List<UI_Guardian_Item> FindGuardianByRefID(int ref_id, GuardianData.GuardianSlotType type)
        {
            return FindGuardianByRefID(ref_id).FindAll(slot => slot.GetGuardian().GetSlotType() == type);
        }

        public UI_Guardian_Item FindLeaderGuardianSlot()
        {
            return slots.Find(slot => slot.GetGuardian() != null && slot.GetGuardian().GetSlotType() == GuardianData.GuardianSlotType.kLeader);
        }

        /// <summary>
        /// The slot of the guardian stone of an item uid (a list of stones shows them).
        /// </summary>
        public UI_Guardian_Item FindItemSlotUid(long item_uid)
        {
            return slots.Find(slot => slot.GetGuardianStone() != null && slot.GetGuardianStone().uid == item_uid);
        }

        /// <summary>
        /// A guardian of the table id that can evolve now, and a free one of the table id outside
        /// the team slots to be its material.
        /// </summary>
        public UI_Guardian_Item FindTutorialEvolveGuardian(int ref_id)
        {
            return FindGuardianByRefID(ref_id).Find(slot => AffordanceChecker.instance.CheckGuardianEvolveMatEnough(slot.GetGuardian()));
        }

        public UI_Guardian_Item FindTutorialEvolveMatrialGuardian(int ref_id)
        {
            return FindGuardianByRefID(ref_id, GuardianData.GuardianSlotType.kNormal).Find(slot => slot != selected_slot && GuardianManager.instance.CheckUsable(slot.GetGuardian().uid) == null);
        }

        /// <summary>
        /// Finds the slot and scrolls its row to the top; null when the list does not hold it.
        /// </summary>
        public UI_Guardian_Item FindSlotAndScrollup(GuardianData g)
        {
            return ScrollUp(FindSlot(g));
        }

        public UI_Guardian_Item FindSlotAndScrollup(A.GameItem item)
        {
            return ScrollUp(FindItemSlotUid(item.uid));
        }

        /// <summary>
        /// The first guardian of a type (its table's guardian_group), scrolled to the top.
        /// </summary>
        public UI_Guardian_Item FindTypedGuardianAndScrollup(int guardian_group)
        {
            return ScrollUp(slots.Find(slot => slot.GetGuardian() != null && slot.GetGuardian().GetRefRecord().guardian_group == guardian_group));
        }

        UI_Guardian_Item ScrollUp(UI_Guardian_Item slot)
        {
            if (slot != null)
                SetForceScrollToTop(slot.owner2);
            return slot;
        }

        public void SetForceScrollToTop(UI_Guardian_RowV2 row)
        {
            force_scroll_to_item = row;
            force_scroll_to_top = true;
        }

        public void PostSelectGuardian(GuardianData g)
        {
            UI_Guardian_Item slot = FindSlot(g);
            if (slot != null && slot != selected_slot)
                OnSlotSelChanged(slot);
        }

        UI_Guardian_DescBase SelectDesc(UI_Guardian_Item slot)
        {
            return slot.GetGuardian() != null ? desc_guardian : desc_etc;
        }

        public void OnSlotSelChanged(UI_Guardian_Item new_slot)
        {
            ClearSelection();

            new_slot.select = ms_select_slot;
            ms_select_slot.transform.parent = new_slot.transform;
            ms_select_slot.transform.localPosition = Vector3.zero;

            UI_Guardian_DescBase desc = SelectDesc(new_slot);
            new_slot.OnSelected();
            selected_slot = new_slot;
            selected_item = selected_row = new_slot.owner2;
            desc.Setup(new_slot);
            selected_row.AttachDesc(desc);
            force_scroll_to_item = selected_row;
            force_scroll_to_top = true;

            box.OnGuardianSelected(new_slot);
        }

        public void ClearSelection()
        {
            if (selected_slot == null)
                return;

            SelectDesc(selected_slot).gameObject.SetActive(false);
            selected_slot.OnDeselected();
            selected_row.DetachDesc();

            ms_select_slot.transform.parent = scroll_root;
            ms_select_slot.gameObject.SetActive(false);

            selected_slot = null;
            selected_item = selected_row = null;
        }

        protected override void Process_ItemClick(TouchData touch)
        {
            if (items == null || !clipper.IsTouchInside(touch))
                return;

            Collider c = InputModule.HitCollider(touch.pos);
            if (col_start == null || c != col_start)
                return;

            foreach (UI_Guardian_Item slot in slots)
            {
                if (slot.col != c)
                    continue;

                if (slot == selected_slot)
                    ClearSelection();
                else
                    OnSlotSelChanged(slot);
                return;
            }
        }

        public override void Update()
        {
            base.Update();

            if (gameObject.activeSelf && sort_revision != sort_manager.revision)
                Refresh(true);
        }
    }
}
