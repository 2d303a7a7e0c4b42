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

        /// <summary>
        /// The panel describes a material to pick: its board lists the enchant's materials.
        /// </summary>
        public bool IsMaterialMenu
        {
            get
            {
                UI_Guardian_BoardV2 b = GetComponentInParent<UI_Guardian_BoardV2>();
                return b != null && b.GetShowType() != UI_Guardian_BoardV2.ShowType.Menu;
            }
        }

        /// <summary>
        /// The board reaches down to the lowest part shown on the panel, with its corner as margin.
        /// </summary>
        public void RefreshBoardSize()
        {
            if (board == null)
                return;

            float bottom = 0f;
            foreach (Transform part in transform)
            {
                if (part.gameObject.activeSelf && part != board.transform)
                    bottom = Mathf.Min(bottom, part.localPosition.y);
            }
            board.SetSize(new Vector2(board.size.x, board.corner.y - bottom));
        }
    }
}
