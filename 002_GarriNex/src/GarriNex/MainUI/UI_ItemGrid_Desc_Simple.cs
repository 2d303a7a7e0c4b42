using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
    /// <summary>
    /// Detail panel of a reward that is no item (gold, gems, exp...): one line of text.
    /// </summary>
    public class UI_ItemGrid_Desc_Simple : UI_ItemGrid_Desc_Base
    {
        public TextLabel item_desc;

        public void Setup(string desc)
        {
            item_desc.SetText(desc);
        }
    }
}
