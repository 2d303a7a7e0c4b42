/*
 * Sets the height this scroll row should reach: item_height alone, or item_height plus the board
 * height of an attached description panel. Pool despawn resets that height, ends alpha fading and
 * despawns each slot.
 */
using UnityEngine;

using TelteLor.UI;
using TelteLor;

namespace GarriNex.MainUI
{
    /// <summary>
    /// Scroll row of the V2 boards: slots, or a category title with its count. Its height grows
    /// while a description is attached.
    /// </summary>
    public class UI_Guardian_RowV2 : ScrollBoardItem
    {
        public float item_height;
        public UI_Guardian_Item[] slots;
        public TextLabel sub_title;
        public TextLabel item_count;

        private void OnPool_Despawn()
        {
            // Resets the height so a reused row starts without a description's extra space.
            target_height = item_height;

            RenderBase.EndAlphaFading(transform);

            foreach (UI_Guardian_Item slot in slots)
            {
                slot.OnPool_Despawn();
            }
        }

        public void SetCategory(string title, int count)
        {
            if (sub_title != null)
                sub_title.SetText(title);

            if (item_count != null)
                item_count.SetText(count.ToString());
        }

        public void AttachDesc(UI_Guardian_DescBase desc)
        {
            // For example, an item_height of 100 and a board 60 tall give a target of 160.
            target_height = item_height + desc.GetHeight();

            desc.gameObject.SetActive(true);
            TelteLor.Scene.ChildAttachData.AttachToParent(transform, desc.transform);
        }

        public void DetachDesc()
        {
            // Only the height goes back; this method leaves the panel's object and its parent as
            // they are.
            target_height = item_height;
        }
    }
}
