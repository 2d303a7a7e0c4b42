/*
 * Training popup with a skill tab and a talent tab. InitSingleton publishes the instance, hides
 * the popup and wires the close and tab buttons by handler name. Show reopens on the last tab,
 * refreshes both panels and raises the input layer by one. OnFadeEnd restores that layer only once
 * the fade-out finishes. Closing also ends training and brings back the bottom HUD that Show hid.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using GarriNex;

namespace GarriNex.MainUI
{
    public class UI_Training : PopupPanel
    {
        public UI_Training_Skill skill;
        public UI_Training_Talent talent;
        public UI_Training_Result result;
        public ButtonControl btn_close;
        public UI_TabButton[] btn_tabs;
        public GameObject alram_obj;
        /// <summary>
        /// Set only in InitSingleton, so it is null until that has run. UI_Skill_Board.SetResult
        /// reads it.
        /// </summary>
        public static UI_Training instance;
        int prev_layer;
        int cur_tab;

        void InitSingleton()
        {
            UI_Training.instance = this;
            this.gameObject.SetActive(false);

            this.btn_close.SetCallback(this.gameObject, "OnBtnClose");
            foreach (UI_TabButton t in this.btn_tabs)
                t.SetCallback(this.gameObject, "OnBtnTab");
            
        }

        public void Show()
        {
            this.gameObject.SetActive(true);

            this.SetTab(this.cur_tab);
            this.skill.OnShow();
            this.talent.OnShow();
            this.result.gameObject.SetActive(false);

            this.prev_layer = InputModule.layer;
            InputModule.layer = prev_layer + 1;
            TelteLor.UI.BaseControl.SetInputLayer(this.transform, InputModule.layer);
            this.FadeIn();

            // 프로그레스바 숨김
            BgManager.HideMainHud_Bottom();
        }

        public void Hide()
        {
            this.result.gameObject.SetActive(false);
            this.FadeOut();
        }

        /// <summary>
        /// The input layer is put back only after the fade-out completes, not in Hide.
        /// </summary>
        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
            {
                this.gameObject.SetActive(false);
                InputModule.layer = prev_layer;
            }
        }

        void OnBtnClose(ButtonControl b)
        {
            this.Hide();
            BgManager.instance.End_Training();

            // 프로그레스바 활성화
            BgManager.ShowMainHud_Bottom();
        }

        void OnBtnTab(UI_TabButton t)
        {
            this.SetTab(t.index);
        }

        /// <summary>
        /// Tab 0 shows the skills panel; any other index shows talents. Each button is checked when
        /// its array position equals c, so positions must match the index each button reports.
        /// </summary>
        void SetTab(int c)
        {
            this.cur_tab = c;
            for (int i = 0; i < this.btn_tabs.Length; ++i)
                this.btn_tabs[i].SetCheck(c == i);

            if (this.cur_tab == 0)
            {
                this.skill.gameObject.SetActive(true);
                this.talent.gameObject.SetActive(false);
            }
            else
            {
                this.skill.gameObject.SetActive(false);
                this.talent.gameObject.SetActive(true);
            }
        }
		
		public void OnGetAlramInfo()
        {
        }
    }



}
