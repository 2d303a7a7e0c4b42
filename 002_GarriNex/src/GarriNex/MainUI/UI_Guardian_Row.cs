/*
 * Holds one scroll row of UI_Guardian_Item slots. The row's target height grows by a detail
 * panel's height while the panel is attached. AttachDesc reparents the panel under the row and
 * sets target_height, while DetachDesc only resets the height.
 */
using UnityEngine;

using TelteLor.UI;
using TelteLor;

using GarriNex.Effect;


using UI_Guardian_Desc = GarriNex.MainUI.UI_Guardian_DescBase;

namespace GarriNex.MainUI
{
    public class UI_Guardian_Row : ScrollBoardItem
    {
        public float item_height;
        public UI_Guardian_Item[] slots;
        public TextLabel sub_title;
        public TextLabel item_count;

        /// <summary>
        /// Resets the height and alpha fade, then hands the despawn to every slot.
        /// </summary>
        private void OnPool_Despawn()
        {
            target_height = item_height;

            RenderBase.EndAlphaFading(transform);

            foreach (UI_Guardian_Item slot in slots)
            {
                slot.OnPool_Despawn();
            }
        }

        public void AttachDesc(UI_Guardian_Desc desc)
        {
            // For example, an item_height of 120 with a panel height of 300 gives a target_height
            // of 420.
            target_height = item_height + desc.GetHeight();

            desc.gameObject.SetActive(true);
            TelteLor.Scene.ChildAttachData.AttachToParent(transform, desc.transform);
        }

        public void DetachDesc()
        {
            target_height = item_height;
        }

        /// <summary>
        /// The first slot becomes the add-slot and every later slot is locked through MakeLock.
        /// </summary>
        public void MakeAddSlot()
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (i == 0)
                    slots[i].MakeAddSlot();
                else
                    slots[i].MakeLock();
            }
        }
    }
}
