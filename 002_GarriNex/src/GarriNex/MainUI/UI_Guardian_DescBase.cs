using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
    /// <summary>
    /// Description panel attached under the selected slot's row. Its height is the board's height.
    /// </summary>
    public class UI_Guardian_DescBase : MonoBehaviour
    {
        public FrameBoard board;
        public TextLabel txt_name;
        public TextLabel txt_quality;
        public TextLabel txt_desc;

        protected UI_Guardian_Item desc_target_slot;

        public void Setup(UI_Guardian_Item slot)
        {
            desc_target_slot = slot;
            Setup();
        }

        public virtual void Setup()
        {
        }

        public virtual void RefreshDesc()
        {
        }

        public virtual void RefreshButtonState()
        {
        }

        public virtual void Update()
        {
        }

        public UI_Guardian_Item GetTargetSlot()
        {
            return desc_target_slot;
        }

        public float GetHeight()
        {
            return board.size.y;
        }
    }
}
