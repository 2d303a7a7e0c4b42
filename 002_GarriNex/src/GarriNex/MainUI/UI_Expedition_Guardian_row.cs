using UnityEngine;

using TelteLor.UI;
using TelteLor;

namespace GarriNex.MainUI
{
    /// <summary>
    /// A row of the expedition's pick list: a section header (txt_name, txt_count) or a row of
    /// guardian slots, which grows while the guardian description is attached under it.
    /// </summary>
    public class UI_Expedition_Guardian_row : ScrollBoardItem
    {
        public float item_height;
        public UI_Expedition_GuardianSlot[] slots;
        public TextLabel txt_name;
        public TextLabel txt_count;

        private void OnPool_Despawn()
        {
            // A reused row starts collapsed with all its slots shown again.
            target_height = item_height;

            if (slots != null)
            {
                foreach (UI_Expedition_GuardianSlot slot in slots)
                {
                    slot.gameObject.SetActive(true);
                }
            }
        }

        public void AttachDesc(UI_Guardian_Desc_Guardian desc)
        {
            target_height = item_height + desc.GetHeight();

            desc.gameObject.SetActive(true);
            TelteLor.Scene.ChildAttachData.AttachToParent(transform, desc.transform);
        }

        public void DetachDesc()
        {
            target_height = item_height;
        }
    }
}
