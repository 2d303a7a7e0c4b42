/*
 * Controls one decomposition option button. SetVisible shows or hides the button together with its
 * clock and time label and picks a frame texture from UI_Decompose.instance. SetExpand switches
 * between a usable button and a greyed, locked one whose expand button opens the slot purchase
 * popup.
 */
using UnityEngine;

using TelteLor.UI;
using GarriNex.Popup;

namespace GarriNex.MainUI
{
    public class UI_DecomposeExpandBtn : MonoBehaviour
    {
        public FrameBoard base_board;
        public ButtonControl btn_obj;
        public ButtonControl btn_expand;
        public TextLabel text_btn;
        public TextLabel ruby_count;
        public MeshSprite ms_clock;
        public TextLabel text_time;

        void Start()
        {
            // Only the expand button is wired here; UI_Decompose wires the main button to its own
            // OnBtnDecompose.
            btn_expand.SetCallback(gameObject, "OnBtnExpand");
        }

        void Update()
        {
        }

        void OnBtnExpand(ButtonControl b)
        {
            // Show Buy Popup
            UI_Popup_Buy.Spawn_ExpandDecomposeBtn();
        }

        /// <summary>
        /// Locking disables the main ButtonControl component and applies the grayscale shader;
        /// unlocking restores the basic shader.
        /// </summary>
        public void SetExpand(bool expand)
        {
            if (expand)
            {
                btn_expand.gameObject.SetActive(false);
                base_board.SetShader(Shader.Find("DSCommon/UI/Basic"));
                btn_obj.enabled = true;
            }
            else
            {
                btn_expand.gameObject.SetActive(true);
                base_board.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                btn_obj.enabled = false;
            }
        }

        /// <summary>
        /// Reads tex_frame through UI_Decompose.instance, so InitSingleton must run first; hidden
        /// buttons also lose their collider so they cannot be pressed.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (visible)
            {
                btn_expand.gameObject.SetActive(true);
                base_board.SetTexture(UI_Decompose.instance.tex_frame[1]);
                btn_obj.col.enabled = true;
                ms_clock.gameObject.SetActive(true);
                text_time.gameObject.SetActive(true);
            }
            else
            {
                btn_expand.gameObject.SetActive(false);
                base_board.SetTexture(UI_Decompose.instance.tex_frame[0]);
                btn_obj.col.enabled = false;
                ms_clock.gameObject.SetActive(false);
                text_time.gameObject.SetActive(false);
            }
        }

        public void SetDecomposeTime(string str_time)
        {
            text_time.SetText(str_time);
        }
    }
}
