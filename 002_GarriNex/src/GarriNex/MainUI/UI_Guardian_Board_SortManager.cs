/*
 * A sort menu for the guardian board, with four SortHelper instances chosen by show type (1 for
 * runes, any other value for guardians) and by material mode. SetPhase picks the helper, and a
 * sort button press stores the chosen SortType in it. The Sort overloads then apply that helper to
 * a list passed by reference. The menu slides in and out inside a clipped area. EndSliding raises
 * the input layer when the menu opens and lowers it when the menu closes, so each open is paired
 * with a close.
 */
using UnityEngine;
using System.Collections.Generic;

using GuardianData = A.Guardian;
using ItemData = A.GameItem;

namespace GarriNex.MainUI
{
    public class UI_Guardian_Board_SortManager : MonoBehaviour
    {
        public TelteLor.UI.ButtonControl btn_open_menu;
        public SortHelper.SortButton[] btn_sorts;

        public SortHelper helper_guardian;
        public SortHelper helper_rune;
        public SortHelper helper_guardian_material;
        public SortHelper helper_rune_material;

        public Texture tx_up;
        public Texture tx_down;
        public SlideInOutControl menu_slide;
        public TelteLor.UI.Clipper clipper;
        public Transform clip_target;

        int cur_show_type = 0;	// 0 : guardian, 1 : rune
        bool material_mode;

        /// <summary>
        /// Reads the current helper's revision, so the value changes whenever SetPhase switches
        /// helpers.
        /// </summary>
        public int revision { get { return CurHelper.Revision; } }
        public bool btn_enable { set { btn_open_menu.btn_enable = value; } get { return btn_open_menu.btn_enable; } }

        /// <summary>
        /// Resolved on every access, so a SetPhase call redirects all later Sort, SetSelectedType
        /// and LoadUIs calls.
        /// </summary>
        protected SortHelper CurHelper
        {
            get
            {
                if (cur_show_type == 1)
                    if (material_mode) return helper_rune_material;
                    else return helper_rune;
                else
                    if (material_mode) return helper_guardian_material;
                    else return helper_guardian;
            }
        }

        SortHelper.SortType FindBtnIndex(TelteLor.UI.ButtonControl b)
        {
            foreach (SortHelper.SortButton btn in btn_sorts)
                if (btn.btn == b)
                {
                    return btn.sort_type;
                }

            return SortHelper.SortType.common_grade;// 없으면 디폴트 등급순...
        }

        void Awake()
        {
            menu_slide.SetCallback(gameObject, "EndSliding");
            btn_open_menu.SetCallback(gameObject, "OnBtnMenuOpen");

            foreach (SortHelper.SortButton btn in btn_sorts)
                btn.SetCallback(gameObject, "SortSelected");

            // The clip area is set up once and then hidden until the menu is first opened.
            TelteLor.UI.Clipper.Setup_R(clip_target.gameObject, clipper);
            clip_target.gameObject.SetActive(false);
        }

        /// <summary>
        /// Material mode disables the menu button. It also resets the matching material helper, so
        /// each time that mode is entered the sort starts fresh. LoadUIs then shows the chosen
        /// helper's state on the shared buttons.
        /// </summary>
        public void SetPhase(int type, bool materialize)
        {
            cur_show_type = type;
            material_mode = materialize;
            btn_enable = !materialize;
            if (material_mode)
                if (cur_show_type == 1) helper_rune_material.Reset();
                else helper_guardian_material.Reset();
            
            CurHelper.LoadUIs(btn_sorts);
        }

        void OnBtnMenuOpen(TelteLor.UI.ButtonControl b)
        {
            // The clip area is activated before slide-in so it is visible while sliding. It is
            // deactivated only in EndSliding after slide-out.
            if (!menu_slide.SlideIn)
                clip_target.gameObject.SetActive(true);

            TelteLor.UI.Clipper.Setup_R(clip_target.gameObject, clipper);

            menu_slide.SlideIn = !menu_slide.SlideIn;
        }

        void SortSelected(TelteLor.UI.ButtonControl b)
        {
            SortHelper.SortType nb = (SortHelper.SortType)FindBtnIndex(b);

            CurHelper.SetSelectedType(nb);
            CurHelper.LoadUIs(btn_sorts);
        }

        public void Sort(ref List<A.FriendGuardians.FriendGuardian> fguardians)
        {
            CurHelper.Sort(ref fguardians);
        }

        public void Sort(ref List<GuardianData> guardians)
        {
            CurHelper.Sort(ref guardians);
        }

        public void Sort(ref List<ItemData> items)
        {
            CurHelper.Sort(ref items);
        }

        void Update()
        {
            // While the menu is open, lifting a touch outside the clipped area closes it. This is
            // skipped mid-slide, so a slide in progress is not reversed.
            if (gameObject.activeSelf && menu_slide.SlideIn)
            {
                TelteLor.TouchData touch = TelteLor.InputModule.SingleTouchUp();

                if (touch != null)
                    if (!clipper.IsTouchInside(touch))
                        if (!menu_slide.IsSliding)
                            menu_slide.SlideIn = false;
            }
        }

        void EndSliding(bool slide_in)
        {
            clip_target.gameObject.SetActive(slide_in);

            // LayerUp puts the menu on a new top input layer, and LayerDown moves the open button
            // back to the lower layer. The back-button depth push and pop are paired the same way.
            if (slide_in)
            {
                TelteLor.InputModule.LayerUp();
                TelteLor.UI.AlphaFader.PushLocalBackButtonDepth(btn_open_menu);
                TelteLor.UI.BaseControl.SetInputLayer(clip_target, TelteLor.InputModule.layer);
            }
            else
            {
                TelteLor.InputModule.LayerDown();
                TelteLor.UI.AlphaFader.PopLocalBackButtonDepth(btn_open_menu);
                btn_open_menu.SetInputLayer(TelteLor.InputModule.layer);
            }
        }

    }
}
