using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The evolution board's description of an essence: its name, its text and how many the bag
    /// holds.
    /// </summary>
    public class UI_Guardian_Desc_Essence : UI_Guardian_DescBase
    {
        public TextLabel txt_count;

        public void Setup(UI_Guardian_Item slot, UI_Guardian_BoardV2.ShowType type)
        {
            Setup(slot);
        }

        public override void Setup()
        {
            RefItem.RefItem_Record item = desc_target_slot.RefItem;
            txt_name.SetText(item.name);
            RefreshDesc();
        }

        public override void RefreshDesc()
        {
            RefItem.RefItem_Record item = desc_target_slot.RefItem;
            txt_desc.SetText(item.param);
            txt_count.SetText(AffordanceChecker.instance.essence_count.GetPieceCount(item.ref_id).ToString());
        }
    }
}
