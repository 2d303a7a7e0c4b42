/*
 * Runs a two-slot reward popup. The singleton is created lazily; InitSingleton wires its buttons
 * and hides it. Show fills the title and the two slot descriptions, picks which bottom button
 * appears, and calls Setup. Setup loads two achievement records for 3000080 (sequences 1 and 3)
 * and passes each to Refresh, which draws one slot. Show raises the input layer and fades in; Hide
 * lowers the layer, fades out and clears is_waiting, and OnFadeEnd deactivates the object once the
 * fade-out ends. Show_n_Waiting is a coroutine, so a caller yielding on it resumes only after Hide
 * has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;
using GarriNex.SandBox;
using GarriNex.MainUI;
// Cs_Structure.Cs_Item: the item A.GameItem (a board by grade as a path: GetBoardTexture; as a texture: GetItemGradeBase)
using Cs_Item = A.GameItem;

namespace GarriNex.Popup
{
    /// <summary>
    /// Popup for the two garrinex rewards. One instance is made lazily from a Resources prefab and
    /// reused; it starts hidden and is shown through Show or Show_n_Waiting.
    /// </summary>
    public class UI_Popup_GarriNexReward : TelteLor.UI.PopupPanel
    {
        /// <summary>
        /// Sets the length of every per-slot array. Setup fills exactly this many records, and
        /// Refresh's slot-specific naming in the default branch covers only slots 0 and 1.
        /// </summary>
        public const int Reward_Count = 2;

        /// <summary>
        /// Show_n_Waiting sets this to true and Hide sets it to false. The coroutine's final
        /// polling loop exits as soon as it reads false.
        /// </summary>
        private bool is_waiting = false;
        public TelteLor.UI.TextLabel txt_title_desc;

        /// <summary>
        /// Refresh indexes each widget array by slot_index and expects every entry to be assigned.
        /// Values serialized on the prefab take the place of these initial arrays.
        /// </summary>
        public TelteLor.UI.MeshSprite[] reward_icon = new TelteLor.UI.MeshSprite[Reward_Count];
        public TelteLor.UI.MeshSprite[] reward_base = new TelteLor.UI.MeshSprite[Reward_Count];
        public TelteLor.UI.MeshSprite[] reward_star = new TelteLor.UI.MeshSprite[Reward_Count];
        public TelteLor.UI.MeshSprite[] reward_series_type = new TelteLor.UI.MeshSprite[Reward_Count];
		public TelteLor.UI.MeshSprite[] reward_class_type = new TelteLor.UI.MeshSprite[Reward_Count];
        public TelteLor.UI.MeshSprite[] reward_overlap_base = new TelteLor.UI.MeshSprite[Reward_Count];
        public TelteLor.UI.MeshSprite[] reward_check = new TelteLor.UI.MeshSprite[Reward_Count];
        public TelteLor.UI.TextLabel[] txt_reward_desc = new TelteLor.UI.TextLabel[Reward_Count];
        public TelteLor.UI.TextLabel[] txt_reward_name = new TelteLor.UI.TextLabel[Reward_Count];
        public TelteLor.UI.TextLabel[] txt_reward_count = new TelteLor.UI.TextLabel[Reward_Count];

        public TelteLor.UI.ButtonControl btn_ok;
        public TelteLor.UI.ButtonControl btn_achievement;
        public TelteLor.UI.ButtonControl btn_close;

        /// <summary>
        /// Setup reloads these records on every Show. A null entry makes Refresh return early and
        /// leave its slot untouched.
        /// </summary>
        RefAchievement.RefAchievement_Record[] achievement_reward = new RefAchievement.RefAchievement_Record[Reward_Count];

        private static UI_Popup_GarriNexReward _instance = null;

        // use this to see .dll
        public static bool IsShow() { return _instance != null && _instance.gameObject.activeSelf; }
        // use this to call .dll
        public static UI_Popup_GarriNexReward instance
        {
            get
            {
                // Unity SendMessage does not reach inactive objects, so the new object is
                // activated first. InitSingleton then deactivates it, and the popup starts hidden.
                if (_instance == null)
                {
                    // Resources.Load returns null if the prefab is missing, and Instantiate then
                    // throws. If the prefab has no UI_Popup_GarriNexReward component, _instance
                    // stays null and is returned as null.
                    GameObject obj = (GameObject)Object.Instantiate(Resources.Load("ui/UI_Popup_GarriNexReward", typeof(GameObject)));
                    _instance = obj.GetComponent<UI_Popup_GarriNexReward>();
                    if (_instance != null)
                    {
                        MainUI_AttachData.AttachToCamera(_instance);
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
            // The OK and close buttons both route to OnBtnOK, so either one closes the popup
            // through Hide.
            btn_ok.SetCallback(this.gameObject, "OnBtnOK");
            btn_close.SetCallback(this.gameObject, "OnBtnOK");
            btn_achievement.SetCallback(this.gameObject, "OnBtnAchievement");

            // Starting inactive lets the activeSelf guard in Show pass on the first call.
            this.gameObject.SetActive(false);
        }

        private void Setup()
        {
            // Slot 0 gets sequence 1 of achievement 3000080 and slot 1 gets sequence 3. The same
            // sequence value is later passed to GetAchievement to decide the check mark.
            achievement_reward[0] = RefAchievement.GetInstance().GetRefData(3000080, 1);
            achievement_reward[1] = RefAchievement.GetInstance().GetRefData(3000080, 3);

            // The loop counter is a byte to match Refresh's slot_index parameter. With a length of
            // 2 the loop visits slots 0 and 1 in order.
            for (byte repeat = 0; repeat < achievement_reward.Length; repeat++)
            {
                Refresh(achievement_reward[repeat], repeat);
            }
        }

        private void Refresh(RefAchievement.RefAchievement_Record ra, byte slot_index)
        {
            // A null record or a reward_type of 0 returns before any widget changes. The slot then
            // keeps whatever an earlier Show drew on it.
            if (ra == null || ra.reward_type == 0)
                return;
            else if (Cs_AchievementMgr.GetInstance().GetAchievement(3000080, ra.sequence))
            {
                reward_check[slot_index].gameObject.SetActive(true);
            }
            else
            {
                reward_check[slot_index].gameObject.SetActive(false);
            }
            
            // These widgets are reset on every refresh so a slot does not keep a star, series,
            // class or overlap sprite from a different reward type on an earlier Show. Only the
            // guardian and item branches turn them back on.
            reward_icon[slot_index].gameObject.SetActive(true);
            reward_star[slot_index].gameObject.SetActive(false);
            reward_series_type[slot_index].gameObject.SetActive(false);
            reward_class_type[slot_index].gameObject.SetActive(false);
            reward_overlap_base[slot_index].gameObject.SetActive(false);

            // Reward types 10, 20, 30, 40, 70 and 130 share one layout: a localized name, an
            // "x"-prefixed count from reward_param1, board 1 and an icon from tex_reward. Type 90
            // is a guardian, and any other value is treated as an item id.
            switch (ra.reward_type)
            {
                //골드
                case 10:
                    {
                        txt_reward_name[slot_index].SetText(TelteLor.UI.MultiLangTable.GetString("ACHIEVEMENT_REWARD_COIN"));
                        // With "N0" the count shows no decimals and uses the current culture's
                        // group separators. For example, reward_param1 = 12500 shows "x12,500"
                        // under an English culture.
                        txt_reward_count[slot_index].SetText("x" + ra.reward_param1.ToString("N0"));
                        reward_base[slot_index].SetTexture(Cs_Item.GetBoardTexture(1), AssetType.Atlas);
                        // Each fixed type uses its own tex_reward index: 10→0, 20→1, 30→2, 40→3,
                        // 70→4 and 130→5. Adding a reward type requires a matching texture entry
                        // at the next index.
                        reward_icon[slot_index].SetTexture(UI_Achievement.instance.tex_reward[0]);
                    }
                    break;
                //경험치
                case 20:
                    {
                        txt_reward_name[slot_index].SetText(TelteLor.UI.MultiLangTable.GetString("ACHIEVEMENT_REWARD_EXP"));
                        txt_reward_count[slot_index].SetText("x" + ra.reward_param1.ToString("N0"));
                        reward_base[slot_index].SetTexture(Cs_Item.GetBoardTexture(1), AssetType.Atlas);
                        reward_icon[slot_index].SetTexture(UI_Achievement.instance.tex_reward[1]);
                    }
                    break;
                //캐쉬
                case 30:
                    {
                        txt_reward_name[slot_index].SetText(TelteLor.UI.MultiLangTable.GetString("ACHIEVEMENT_REWARD_CASH"));
                        txt_reward_count[slot_index].SetText("x" + ra.reward_param1.ToString("N0"));
                        reward_base[slot_index].SetTexture(Cs_Item.GetBoardTexture(1), AssetType.Atlas);
                        reward_icon[slot_index].SetTexture(UI_Achievement.instance.tex_reward[2]);
                    }
                    break;
                //체력
                case 40:
                    {
                        txt_reward_name[slot_index].SetText(TelteLor.UI.MultiLangTable.GetString("ACHIEVEMENT_REWARD_ENERGY"));
                        txt_reward_count[slot_index].SetText("x" + ra.reward_param1.ToString("N0"));
                        reward_base[slot_index].SetTexture(Cs_Item.GetBoardTexture(1), AssetType.Atlas);
                        reward_icon[slot_index].SetTexture(UI_Achievement.instance.tex_reward[3]);
                    }
                    break;
                //우정선
                case 70:
                    {
                        txt_reward_name[slot_index].SetText(TelteLor.UI.MultiLangTable.GetString("ACHIEVEMENT_REWARD_FRIEND"));
                        txt_reward_count[slot_index].SetText("x" + ra.reward_param1.ToString("N0"));
                        reward_base[slot_index].SetTexture(Cs_Item.GetBoardTexture(1), AssetType.Atlas);
                        reward_icon[slot_index].SetTexture(UI_Achievement.instance.tex_reward[4]);
                    }
                    break;
                //가디언
                case 90:
                    {
                        // Here reward_param1 is a guardian id. rg.star drives both the star sprite
                        // and the grade base, and the count text is cleared because a guardian has
                        // no quantity.
                        RefGuardian.RefGuardian_Record rg = RefGuardian.GetGuardian(ra.reward_param1);
                        // guadian name
                        txt_reward_name[slot_index].SetText(RefGameText.GetName(rg.name));
                        reward_star[slot_index].gameObject.SetActive(true);
                        reward_star[slot_index].SetTexture(RefItem.GetStarGrade(rg.star));
                        // Quant
                        txt_reward_count[slot_index].SetText(string.Empty);
                        // guardian icon
                        reward_icon[slot_index].gameObject.SetActive(true);
                        reward_icon[slot_index].SetTexture(rg.icon_tex);
                        // guardian base
                        reward_base[slot_index].SetTexture(RefItem.GetItemGradeBase(rg.star));
                        // guardian series
                        reward_series_type[slot_index].gameObject.SetActive(true);
                        reward_series_type[slot_index].SetTexture(RefItem.GetSeriesType(rg.series));
                        // class type 추가
                        reward_class_type[slot_index].gameObject.SetActive(true);
                        reward_class_type[slot_index].SetTexture(RefItem.GetGuardianClass(rg.class_type));
                    }
                    break;
                    case 130:
                    //프리미엄 포인트
                    {
                        txt_reward_name[slot_index].SetText(TelteLor.UI.MultiLangTable.GetString("ACHIEVEMENT_REWARD_PREMIUM_POINT"));
                        txt_reward_count[slot_index].SetText("x" + ra.reward_param1.ToString("N0"));
                        reward_base[slot_index].SetTexture(Cs_Item.GetBoardTexture(1), AssetType.Atlas);
                        reward_icon[slot_index].SetTexture(UI_Achievement.instance.tex_reward[5]);
                    }
                    break;

                //아이템 //보석 //강화던전 //진화던전 // 스킬, 원소 엠블렘
                default:
                    {
                        // item data
                        RefItemTable.nItemData item_ref = RefItemTable.GetItemData(ra.reward_param1);

                        // If no item data is found, only the check mark and the resets above
                        // apply. The name, count, icon and base keep their earlier content.
                        if (item_ref != null)
                        {
                            //guardian 이면
                            if (item_ref.type == RefItemTable.ItemType.Guardian)
                            {
                                // The guardian is looked up through the item's uniqe_param. Unlike
                                // case 90, this branch uses the fixed item_board_essence board and
                                // also shows the overlap base.
                                RefGuardian.RefGuardian_Record rg = RefGuardian.GetGuardian(item_ref.uniqe_param);
                                // guardian icon
                                reward_icon[slot_index].SetTexture(rg.icon_tex);
                                //item background
                                reward_base[slot_index].SetTexture("item_board_essence", AssetType.Atlas);
                                reward_overlap_base[slot_index].gameObject.SetActive(true);
                                // star
                                reward_star[slot_index].SetTexture(RefItem.GetStarGrade(rg.star));
                                reward_star[slot_index].gameObject.SetActive(true);
                                // class type 추가
                                reward_class_type[slot_index].gameObject.SetActive(true);
                                reward_class_type[slot_index].SetTexture(RefItem.GetGuardianClass(rg.class_type));
                                // guardian series
                                reward_series_type[slot_index].SetTexture(RefItem.GetSeriesType(rg.series));
                                reward_series_type[slot_index].gameObject.SetActive(true);
                            }
                            else
                            {
                                // Only Entitlement items show a series sprite, taken from
                                // sub_type1. Other item types keep it hidden from the reset above.
                                if (item_ref.type == RefItemTable.ItemType.Entitlement)
                                {
                                    reward_series_type[slot_index].SetTexture(RefItem.GetSeriesType(item_ref.sub_type1));
                                    reward_series_type[slot_index].gameObject.SetActive(true);
                                }

                                // item icon
                                reward_icon[slot_index].SetTexture(item_ref.icon_asset_name, AssetType.Resources);
                                // item_base
                                reward_base[slot_index].SetTexture(Cs_Item.GetItemGradeBase(item_ref.grade));
                                // This branch turns the overlap base off explicitly, although the
                                // reset above has already hidden it.
                                reward_overlap_base[slot_index].gameObject.SetActive(false);
                            }

                            // item name
                            if (slot_index == 0)
                            {
                                // The name is chosen by slot, not by item. Slot 0 always shows the
                                // LEVEL_10 text with a 3-star sprite, and slot 1 the LEVEL_20 text
                                // with 4 stars, overriding any star a guardian item set above. The
                                // item's own description is used only for other indexes, which
                                // Setup never passes.
                                txt_reward_name[slot_index].SetTextBlocks(TelteLor.UI.TextLabel.MakeTextBlocks(TelteLor.UI.MultiLangTable.GetString("GARRINEX_REWARD_LEVEL_10"), false));
                                reward_star[slot_index].gameObject.SetActive(true);
                                reward_star[slot_index].SetTexture(RefItem.GetStarGrade(3));
                            }
                            else if (slot_index == 1)
                            {
                                txt_reward_name[slot_index].SetTextBlocks(TelteLor.UI.TextLabel.MakeTextBlocks(TelteLor.UI.MultiLangTable.GetString("GARRINEX_REWARD_LEVEL_20"), false));
                                reward_star[slot_index].gameObject.SetActive(true);
                                reward_star[slot_index].SetTexture(RefItem.GetStarGrade(4));
                            }
                            else
                            {
                                txt_reward_name[slot_index].SetTextBlocks(TelteLor.UI.TextLabel.MakeTextBlocks(RefGameText.GetDesc(item_ref.name), false));
                            }
                            // item Quant
                            txt_reward_count[slot_index].SetText("x" + ra.reward_param2.ToString("N0"));

                            // Item rewards take their count from reward_param2, while the fixed
                            // reward types use reward_param1.
                            reward_icon[slot_index].gameObject.SetActive(true);
                        }
                    }
                    break;
            }
    }

        /// <summary>
        /// Deactivating at the end of the fade-out is what ends the wait loop in Show_n_Waiting. It
        /// also lets the activeSelf guard in Show pass on the next call.
        /// </summary>
        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
            {
                gameObject.SetActive(false);
            }
        }

        public IEnumerator Show_n_Waiting(bool show_achievement_btn)
        {
            // The flag is raised before any waiting. If Show then returns early because the popup
            // is already open, the coroutine still blocks until the next Hide.
            is_waiting = true;

            // A popup still fading out is shown again only after OnFadeEnd has hidden it.
            if (this.gameObject.activeSelf && IsFadingOut())
            {
                // Waits one frame at a time until OnFadeEnd deactivates the object. Showing before
                // then would be skipped by the activeSelf guard in Show.
                while (this.gameObject.activeSelf)
                    yield return null;
            }

            Show(show_achievement_btn);

            // Polls every 0.1 s. A Hide from OK, close or the achievement button clears the flag
            // and lets the caller continue.
            while (is_waiting)
                yield return new WaitForSeconds(0.1f);
        }

        public void Show(bool show_achievement_btn)
        {
            // The guard also applies while the popup is fading out, because it stays active until
            // OnFadeEnd runs.
            if (this.gameObject.activeSelf == true)
                return;

            // The title joins two strings from the same key with ", ", with "10" and "20" as the
            // substituted values.
            txt_title_desc.SetText(string.Format("{0}, {1}", TelteLor.UI.MultiLangTable.GetString("RAID_BATTLE_MONSTER_LEVEL", "10"), TelteLor.UI.MultiLangTable.GetString("RAID_BATTLE_MONSTER_LEVEL", "20")));

            txt_reward_desc[0].SetText(TelteLor.UI.MultiLangTable.GetString("GARRINEX_REWARD_DESC_LEVEL", "10"));
            txt_reward_desc[1].SetText(TelteLor.UI.MultiLangTable.GetString("GARRINEX_REWARD_DESC_LEVEL", "20"));

            // Exactly one of OK and achievement is visible. btn_close is left as the prefab set
            // it.
            if (show_achievement_btn)
            {
                btn_achievement.gameObject.SetActive(true);
                btn_ok.gameObject.SetActive(false);
            }
            else
            {
                btn_achievement.gameObject.SetActive(false);
                btn_ok.gameObject.SetActive(true);
            }

            // Setup runs on every Show, so the slots and check marks reflect the current
            // achievement state.
            Setup();

			// LayerUp must come first, because SetInputLayer reads the raised InputModule.layer
			// and assigns it to this popup's controls. Hide calls LayerDown to undo it.
			InputModule.LayerUp ();
			BaseControl.SetInputLayer(transform, InputModule.layer);

            this.gameObject.SetActive(true);
            FadeIn();
        }

        public void Hide()
        {
            // Hide does nothing while the popup is hidden or already fading out. This keeps
            // LayerDown paired with the single LayerUp in Show.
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

        public void OnBtnAchievement()
        {
            // The popup is hidden before the achievement screen opens. That screen is then focused
            // on achievement 3000080.
            Hide();

            UI_Achievement.instance.Show();
            UI_Achievement.instance.SetFocusAchievemtnt(3000080);
        }
    }
}
