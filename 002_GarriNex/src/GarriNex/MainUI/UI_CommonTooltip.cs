using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
    /// <summary>
    /// A tooltip of text blocks, up while a touch is held.
    /// </summary>
    public class UI_CommonTooltip : MonoBehaviour
    {
        public TextLabel txt_desc;

        public void SetActive(bool b)
        {
            gameObject.SetActive(b);
        }

        public void Setup(TextLabel.TextBlock[] blocks)
        {
            txt_desc.SetTextBlocks(blocks);
        }
    }
}
