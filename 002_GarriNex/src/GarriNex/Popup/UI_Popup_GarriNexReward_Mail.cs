/*
 * Runs a two-slot popup whose items depend on the player's Grade, using the same lifecycle as the
 * other garrinex popup. The lazily created singleton wires its OK and close buttons and hides
 * itself. Show writes the level "5" and "15" descriptions and runs Setup, which picks an item pair
 * for the grade. Show then raises the input layer and fades in, and Hide reverses these steps.
 * Show_n_Waiting first waits out any fade-out still in progress, then shows the popup and polls
 * is_waiting until Hide clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;
using Cs_GameData = GameData;
using Cs_Item = A.GameItem;

namespace GarriNex.Popup
{
    /// <summary>
    /// Popup listing the two mailed garrinex rewards. The items depend on the player's grade, and
    /// the lifecycle matches UI_Popup_GarriNexReward.
    /// </summary>
    public class UI_Popup_GarriNexReward_Mail : TelteLor.UI.PopupPanel
    {
        public const int Reward_Count = 2;

        /// <summary>
        /// Show_n_Waiting sets this to true and Hide sets it to false. The coroutine's polling loop
        /// ends on false.
        /// </summary>
        private bool is_waiting = false;
        public TelteLor.UI.TextLabel txt_title_desc;

        public TelteLor.UI.MeshSprite[] reward_icon = new TelteLor.UI.MeshSprite[Reward_Count];
        public TelteLor.UI.MeshSprite[] reward_base = new TelteLor.UI.MeshSprite[Reward_Count];
        public TelteLor.UI.TextLabel[] txt_reward_desc = new TelteLor.UI.TextLabel[Reward_Count];
        public TelteLor.UI.TextLabel[] txt_reward_name = new TelteLor.UI.TextLabel[Reward_Count];
        public TelteLor.UI.TextLabel[] txt_reward_count = new TelteLor.UI.TextLabel[Reward_Count];

        public TelteLor.UI.ButtonControl btn_ok;
        public TelteLor.UI.ButtonControl btn_close;

        private static UI_Popup_GarriNexReward_Mail _instance = null;

        // use this to see .dll
        public static bool IsShow() { return _instance != null && _instance.gameObject.activeSelf; }
        // use this to call .dll
        public static UI_Popup_GarriNexReward_Mail instance
        {
            get
            {
                if (_instance == null)
                {
                    // As in the other popup, the object is activated so SendMessage can reach
                    // InitSingleton, which then hides it again.
                    GameObject obj = (GameObject)Object.Instantiate(Resources.Load("ui/UI_Popup_GarriNexReward_Mail", typeof(GameObject)));
                    _instance = obj.GetComponent<UI_Popup_GarriNexReward_Mail>();
                    if (_instance != null)
                    {
                        MainUI.MainUI_AttachData.AttachToCamera(_instance);
                        obj.SetActive(true);
                        _instance.SendMessage("InitSingleton");
                    }
                }
                return _instance;
            }
        }

        // 싱글톤형태가 아닌일반형태로 sendmessage하여 상용하는코드,
        // gameobject.setactive, 혹은 Awake, Start함수호출하는 형태들과 달라 직업 sendmessage로 명시적 함수호출하도록 처리
        private void InitSingleton()
        {
            // Both buttons close the popup through OnBtnOK. This popup has no achievement button.
            btn_ok.SetCallback(this.gameObject, "OnBtnOK");
            btn_close.SetCallback(this.gameObject, "OnBtnOK");

            this.gameObject.SetActive(false);
        }

        private void Setup()
        {
            // Grade 1 uses items 60002 and 60003, grade 2 uses 61002 and 61003, and grade 3 uses
            // 62002 and 62003. Any other grade matches no case and leaves both slots as previously
            // drawn. No branch writes txt_reward_count or txt_title_desc.
            int grade = Cs_GameData.Instance.GetUserData().GetMyInfo().Grade;

            // Fresh item objects are built on every Show. Each is filled with SetItem(id, 1)
            // before its grade, icon and name are read.
            Cs_Item item_01 = new Cs_Item();
            Cs_Item item_02 = new Cs_Item();

            switch (grade)
            {
                case 1:
                    {
                        item_01.SetItem(60002, 1);
                        reward_base[0].SetTexture(Cs_Item.GetItemGradeBase(item_01.Get_Grade()));
                        reward_icon[0].SetTexture(item_01.Get_Icon_Tex());
                        txt_reward_name[0].SetText(item_01.Get_Name());

                        item_02.SetItem(60003, 1);
                        reward_base[1].SetTexture(Cs_Item.GetItemGradeBase(item_02.Get_Grade()));
                        reward_icon[1].SetTexture(item_02.Get_Icon_Tex());
                        txt_reward_name[1].SetText(item_02.Get_Name());
                    }
                    break;
                case 2:
                    {
                        item_01.SetItem(61002, 1);
                        reward_base[0].SetTexture(Cs_Item.GetItemGradeBase(item_01.Get_Grade()));
                        reward_icon[0].SetTexture(item_01.Get_Icon_Tex());
                        txt_reward_name[0].SetText(item_01.Get_Name());

                        item_02.SetItem(61003, 1);
                        reward_base[1].SetTexture(Cs_Item.GetItemGradeBase(item_02.Get_Grade()));
                        reward_icon[1].SetTexture(item_02.Get_Icon_Tex());
                        txt_reward_name[1].SetText(item_02.Get_Name());
                    }
                    break;
                case 3:
                    {
                        item_01.SetItem(62002, 1);
                        reward_base[0].SetTexture(Cs_Item.GetItemGradeBase(item_01.Get_Grade()));
                        reward_icon[0].SetTexture(item_01.Get_Icon_Tex());
                        txt_reward_name[0].SetText(item_01.Get_Name());

                        item_02.SetItem(62003, 1);
                        reward_base[1].SetTexture(Cs_Item.GetItemGradeBase(item_02.Get_Grade()));
                        reward_icon[1].SetTexture(item_02.Get_Icon_Tex());
                        txt_reward_name[1].SetText(item_02.Get_Name());
                    }
                    break;
            }
        }

        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
            {
                gameObject.SetActive(false);
            }
        }

        public IEnumerator Show_n_Waiting()
        {
            // Unlike the other popup, is_waiting is raised only after the fade-out wait. The loop
            // exits at once when the popup is hidden or not fading.
            while (this.gameObject.activeSelf && IsFadingOut())
                yield return null;

            is_waiting = true;

            Show();

            while (is_waiting)
                yield return new WaitForSeconds(0.1f);
        }

        public void Show()
        {
            if (this.gameObject.activeSelf == true)
                return;

            // The descriptions substitute "5" and "15" into the same key, and these values do not
            // depend on the grade.
            txt_reward_desc[0].SetText(TelteLor.UI.MultiLangTable.GetString("GARRINEX_REWARD_DESC_LEVEL", "5"));
            txt_reward_desc[1].SetText(TelteLor.UI.MultiLangTable.GetString("GARRINEX_REWARD_DESC_LEVEL", "15"));

	        // Setup runs before LayerUp, and SetInputLayer then reads the raised layer, the same
	        // ordering as the other popup.
	        Setup();
			InputModule.LayerUp ();
			BaseControl.SetInputLayer(transform, InputModule.layer);

            this.gameObject.SetActive(true);
            FadeIn();
        }

        public void Hide()
        {
            // Hide is ignored while the popup is hidden or already fading out, so each LayerUp in
            // Show is matched by one LayerDown.
            if (this.gameObject.activeSelf && !IsFadingOut())
            {
				InputModule.LayerDown();
                FadeOut();
                is_waiting = false;
            }
        }

        public void OnBtnOK()
        {
            Hide();
        }
    }
}
