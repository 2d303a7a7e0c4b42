/*
 * Shows the end-of-content result popup: the player character's and guardians' experience gauges
 * fill up with level-ups, then earned reward items appear one by one, and on accept the reward
 * icons fly to their currency or inventory targets. The panel is a lazily loaded singleton that
 * hides itself once created. Callers run PrepareSetup first, which snapshots levels and exp ratios
 * and clears the reward queue, then queue rewards with AddCurrentRewardInfo, then call Show, which
 * starts _Result_Show. Pressing accept fades the panel out, and OnFadeEnd lowers the input layer
 * and refreshes the stage screens.
 */
using UnityEngine;
using System.Collections;

using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;

using GarriNex.Popup;
using GarriNex.Effect;
using GarriNex.Field;
using System.Collections.Generic;
using PC_Data = A.PlayerCharacter;
using Account = A.GameSession;
using MemberGuardian = A.SkillSlotData;
using Guardian = A.Guardian;
using BootyItem = A.GameItem;
using GameDB = GarriNex.SandBox.ItemCategory;
using TableSystem = GarriNex.SandBox.RefData;
using UI_PackageShop = GarriNex.MainUI.UI_PremiumShop;

namespace GarriNex.MainUI
{
    /// <summary>
    /// Input layering is paired: Show raises the layer and OnFadeEnd lowers it. The back-button
    /// depth is pushed when the accept button appears and popped in OnBtnOK.
    /// </summary>
    public class UI_Common_Result : PopupPanel
    {
        #region member variables
        public PopupPanel body;
        public TextLabel txt_title;


        /// <summary>
        /// Player character panel. gauge_eff is the moving overlay that the exp coroutine animates,
        /// and gauge is snapped to the overlay's final value when the animation ends.
        /// </summary>
        [System.Serializable]
        public class CharSlot
        {
            public MeshSprite char_icon;
            public TextLabel txt_level;
            public SpriteGauge gauge;
            public SpriteGauge gauge_eff;
            public Transform root_lvup;
        }
        public CharSlot char_slot;

        /// <summary>
        /// One entry per equipped guardian position, matched by index to the guardian ids in
        /// PrepareSetup and to the slot index in _GuardianExpUp.
        /// </summary>
        [System.Serializable]
        public class GuardianSlot
        {
            public UI_Guardian_Item slot;
            public SpriteGauge gauge;
            public SpriteGauge gauge_eff;
            public Transform root_lvup;
        }
        public GuardianSlot[] guardian_slots;


        public Transform root_reward_slot;
        public Transform root_reward_desc;
        public MeshSprite char_icon_small;

        public TextLabel txt_duration;

        public ButtonControl btn_accept;

        /// <summary>
        /// Indexed by fixed positions in GetComonRewardTypeIcon, so it needs at least six entries.
        /// </summary>
        public Texture[] reward_icons;
        /// <summary>
        /// Indexed by player level minus one, so it needs one entry per reachable level.
        /// </summary>
        public Texture[] char_icons;

        public NumberTextLabel txt_gold;
        public NumberTextLabel txt_exp;
        public NumberTextLabel txt_exp_guardian;

        /// <summary>
        /// Hidden template that MakeNewItem clones for each reward; it is never shown itself.
        /// </summary>
        public UI_Booties_Item item_source;
        /// <summary>
        /// One shared parameter object that OnBtnOK reuses for every flying icon. Any field a
        /// reward case doesn't set keeps the value from the previous item.
        /// </summary>
        public UI_MoveToObj.MovetoParam move_param_reward;
        public Vector3 ms_offset;

        /// <summary>
        /// Indexed directly by an item's showtype in FindDesc, so every showtype must have an
        /// entry.
        /// </summary>
        public UI_ItemGrid_Desc_Base[] descs;
        private UI_ItemGrid_Desc_Base selected_desc;

        /// <summary>
        /// Slot and description picked by the current touch-down; Process_Input clears both on
        /// touch-up.
        /// </summary>
        private UI_ItemSlot down;

        /// <summary>
        /// Reward items cloned by MakeNewItem. This list owns them, and ClearRewardSlot destroys
        /// them.
        /// </summary>
        private List<UI_Booties_Item> ui_items = new List<UI_Booties_Item>();
        #endregion //! member variables

        
        private class RewardInfo
        {
            public int type;
            public int ref_id;
            public long amount;

            public string key
            {
                // Built from type, ref_id and amount joined by colons, so type 3, ref_id 100 and
                // amount 5 give "3:100:5". Two rewards with equal values produce the same key.
                get { return Makekey(type, ref_id, amount); }
            }

            public static string Makekey(int type, int refid, long amount)
            {
                return string.Format("{0}:{1}:{2}",type,refid,amount);
            }

            public string desc
            {
                // Gives the localised label plus the amount, formatted with culture group
                // separators via N0. Types not listed here, including booty, give an empty string.
                get
                {
                    switch (type)
                    {
                        case GameDB.REWARD_TYPE_COIN:
                            return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_COIN"), amount.ToString("N0"));

                        case GameDB.REWARD_TYPE_ENERGY:
                            return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_ENERGY"), amount.ToString("N0"));

                        case GameDB.REWARD_TYPE_RP:
                            return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_RP"), amount.ToString("N0"));

                        case GameDB.REWARD_TYPE_CASH:
                            return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_CASH"), amount.ToString("N0"));

                        case GameDB.REWARD_TYPE_EXP:
                            return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_EXP"), amount.ToString("N0"));

                        case GameDB.REWARD_TYPE_FRIENDSHIP:
                            return string.Format("{0} x {1}", MultiLangTable.GetString("ACHIEVEMENT_REWARD_FRIEND"), amount.ToString("N0"));
                    }
                    return string.Empty;
                }
            }
        }

        #region befor result end info
        private class OldPcPreInfo
        {
            /// <summary>
            /// Holds the same object PrepareSetup read, while level and pre_exp_ratio are copies
            /// taken at that moment. _PcExpUp compares the live level with the copy, so a level-up
            /// only animates if PrepareSetup ran before the gain was applied.
            /// </summary>
            public PC_Data pc_data;
            public int level;
            public float pre_exp_ratio;
        }
        private OldPcPreInfo pre_pc_info = new OldPcPreInfo();


        private class OldGuardianPreInfo
        {
            public Guardian member_guardian;
            public int level;
            public float pre_exp_ratio;
        }
        /// <summary>
        /// Holds only guardians that were equipped, in slot order. Empty slots add nothing, so list
        /// index and slot index can differ.
        /// </summary>
        private List<OldGuardianPreInfo> pre_guardian_info = new List<OldGuardianPreInfo>();


        private class CurrentRewardInfo
        {
            public int reward_type;
            public long reward_value;
            public int ref_id;
            public BootyItem bootie_item;
        }
        /// <summary>
        /// PrepareSetup clears this list, so rewards must be added after it and before Show.
        /// </summary>
        private List<CurrentRewardInfo> current_reward_info = new List<CurrentRewardInfo>();


        /// <summary>
        /// Keeps the item itself, so _Result_Show shows this exact object instead of rebuilding it
        /// from id and count.
        /// </summary>
        public void AddCurrentRewardInfo(BootyItem item)
        {
            CurrentRewardInfo reward_info = new CurrentRewardInfo();
            reward_info.reward_type = GameDB.REWARD_TYPE_BOOTY;
            reward_info.reward_value = item.item_num;
            reward_info.ref_id = item.item_id;
            reward_info.bootie_item = item;

            current_reward_info.Add(reward_info);            
        }

        /// <summary>
        /// Leaves bootie_item null. For a booty reward, _Result_Show then builds a new item from
        /// ref_id and reward_value, with the value narrowed to int.
        /// </summary>
        public void AddCurrentRewardInfo(int reward_type, int ref_id, long reward_value)
        {
            CurrentRewardInfo reward_info = new CurrentRewardInfo();
            reward_info.reward_type = reward_type;
            reward_info.reward_value = reward_value;
            reward_info.ref_id = ref_id;

            current_reward_info.Add(reward_info);
        }        
        #endregion //! befor result end info

        #region singleton UI_Common_Result
        private static UI_Common_Result _instance = null;


        /// <summary>
        /// True only when the instance exists and its own GameObject is active. The parent's active
        /// state is not checked.
        /// </summary>
        public static bool IsVisible()
        {
            if (_instance == null)
                return false;

            if (_instance.gameObject.activeSelf)
                return true;

            return false;
        }
        public static UI_Common_Result instance
        {
            get
            {
                // On first access, loads the prefab from Resources, attaches it to the camera and
                // activates it just before sending InitSingleton. InitSingleton deactivates it
                // again, so the panel stays hidden until Show. If the prefab has no
                // UI_Common_Result, null is returned and the next access tries to load again.
                if (_instance == null)
                {
                    GameObject obj = Instantiate(Resources.Load("ui/UI_Common_Result", typeof(GameObject))) as GameObject;
                    _instance = obj.GetComponent<UI_Common_Result>();

                    if (_instance != null)
                    {
                        MainUI_AttachData.AttachToCamera(_instance);
                        _instance.gameObject.name = "UI_Common_Result";
                        obj.SetActive(true);

                        _instance.SendMessage("InitSingleton");
                    }
                }
                return _instance;
            }
        }
        #endregion //! singleton UI_Common_Result

        /// <summary>
        /// Maps a reward type to an entry of reward_icons. The literal 20 shares the EXP icon, and
        /// any type not listed returns null.
        /// </summary>
        public Texture GetComonRewardTypeIcon(int reward_type)
        {
            switch (reward_type)
            {
                case GameDB.REWARD_TYPE_COIN: return reward_icons[0];
                case GameDB.REWARD_TYPE_ENERGY: return reward_icons[3];
                case GameDB.REWARD_TYPE_RP: return reward_icons[4];
                case GameDB.REWARD_TYPE_CASH: return reward_icons[2];
                case 20:
                case GameDB.REWARD_TYPE_EXP: return reward_icons[1];
                case GameDB.REWARD_TYPE_FRIENDSHIP : return reward_icons[5];
            }

            return null;
        }


        /// <summary>
        /// Routes body callbacks and the accept button to this object, then hides the panel, the
        /// item template and every description.
        /// </summary>
        private void InitSingleton()
        {
            body.SetCallback(base.gameObject);

            btn_accept.SetCallback(base.gameObject, "OnBtnOK");

            // 초기화
            gameObject.SetActive(false);
            item_source.gameObject.SetActive(false);
            root_reward_desc.gameObject.SetActive(true);

            for (int ii = 0; ii < (int)descs.Length; ++ii)
                descs[ii].gameObject.SetActive(false);
        }

        public void SetGainGold(long gold)
        {
            txt_gold.SetValue(gold);
        }

        public void SetGaindExp(long exp)
        {
            txt_exp.SetValue(exp);
        }

        public void SetGainExpGuardian(long exp)
        {
            txt_exp_guardian.SetValue(exp);
        }

        /// <summary>
        /// The early return keeps a second call from starting another _Result_Show or raising the
        /// input layer twice.
        /// </summary>
        public void Show()
        {
            if (gameObject.activeSelf == true)
                return;
            gameObject.SetActive(true);

            for (int ii = 0; ii < (int)descs.Length; ++ii)
            {
                if (descs[ii] != null)
                    descs[ii].gameObject.SetActive(false);
            }

            // The panel is moved onto the new top input layer; OnFadeEnd lowers it again.
            InputModule.LayerUp();
            BaseControl.SetInputLayer(transform, InputModule.layer);

            Coroutine process = StartCoroutine(_Result_Show());
        }

        public override void Update()
        {
            base.Update();

            // Runs every frame so touch-down and touch-up on reward items are handled while the
            // panel is up.
            Process_Input();
        }


        /// <summary>
        /// The accept button stays hidden until _Result_Show has laid out every reward.
        /// </summary>
        public void PrepareSetup()
        {
            txt_title.gameObject.SetActive(true);
            btn_accept.gameObject.SetActive(false);


            #region before level
            //@ prepare before level info
            // player character
            PC_Data pc_data = Account.pc_data;
            pre_pc_info.level = pc_data.level;
            pre_pc_info.pc_data = pc_data;
            pre_pc_info.pre_exp_ratio = pc_data.exp_percent;


            // Level 1 uses char_icons[0], so a level above char_icons.Length would index out of
            // range.
            char_slot.char_icon.SetTexture(char_icons[pc_data.level - 1]);
            char_icon_small.SetTexture(char_icons[pc_data.level - 1]);
            char_slot.txt_level.SetText(string.Format("Lv.{0}",pc_data.level));


            char_slot.gauge.gameObject.SetActive(true);
            char_slot.gauge_eff.gameObject.SetActive(false);
            char_slot.root_lvup.gameObject.SetActive(false);
            // Both gauges start at the current ratio, so the animation later fills from where the
            // bar stands now.
            char_slot.gauge.SetGaugeNow(pc_data.exp_percent);
            char_slot.gauge_eff.SetGaugeNow(pc_data.exp_percent);




            // guardian
            pre_guardian_info.Clear();


            MemberGuardian guards = pc_data.guardian;
            // Assumes at least as many ids as guardian_slots, because each slot reads equip_ids at
            // its own index.
            long[] equip_ids = guards.guardian_ids.ToArray();

            byte guardian_count = 0;
            foreach (GuardianSlot slot in guardian_slots)
            {
                long g_id = equip_ids[guardian_count];


                // An id of 0 marks an empty position. The slot is reset and its board and gauges
                // hidden, and no pre-info is stored for it.
                if (g_id == 0)
                {
                    slot.slot.Init();
                    slot.slot.board.gameObject.SetActive(false);
                    slot.gauge.gameObject.SetActive(false);
                    slot.gauge_eff.gameObject.SetActive(false);
                    slot.root_lvup.gameObject.SetActive(false);
                }
                else
                {
                    Guardian g_data = Account.pc_data.guard.GetGuardianByID(g_id);

                    slot.slot.gameObject.SetActive(true);
                    slot.slot.board.gameObject.SetActive(true);
                    slot.gauge.gameObject.SetActive(true);
                    slot.gauge_eff.gameObject.SetActive(false);
                    slot.root_lvup.gameObject.SetActive(false);
                    slot.slot.Setup(g_data, false);
                    slot.gauge.SetGaugeNow(g_data.exp_percent);
                    slot.gauge_eff.SetGaugeNow(g_data.exp_percent);


                    OldGuardianPreInfo info = new OldGuardianPreInfo();
                    info.member_guardian = g_data;
                    info.level = g_data.level;
                    info.pre_exp_ratio = g_data.exp_percent;
                    pre_guardian_info.Add(info);
                }

                ++guardian_count;
            }
            #endregion //! before level

            // Clears rewards from the previous showing so the queue only holds what is added after
            // this call.
            current_reward_info.Clear();

            ClearRewardSlot();


            // Gives the level popup the current data now; _Result_Show calls Check_n_Show on the
            // same popup after the rewards are laid out.
            UI_Popup_GarriNex.instance.SetPreLevelData(pc_data);
        }

        #region Command
        /// <summary>
        /// Starts the fade-out and then sends every reward icon flying to its destination. If no
        /// inventory image exists, the fade runs but no icon moves.
        /// </summary>
        void OnBtnOK(ButtonControl b)
        {
            FadeOut();
            AlphaFader.PopLocalBackButtonDepth(btn_accept);

            if (UI_Inven_Image.instance == null)
                return;

            foreach (UI_Booties_Item reward_item in ui_items)
            {
                move_param_reward.obj_base = reward_item.icon;
                // Non-booty icons render one step above the coin icon of the money bar.
                move_param_reward.apply_render_queue = UI_MoneyInfo.instance.icon_coin.render_queue_offset + 1;
                move_param_reward.destroy_delay_time = 0.5f;
                move_param_reward.callback_name = "Unlock";

                int reward_type;
                long reward_value;
                reward_item.GetRewardInfo(out reward_type, out reward_value);
                switch (reward_type)
                {
                    case GameDB.REWARD_TYPE_COIN:
                        move_param_reward.dest_tr = UI_MoneyInfo.instance.icon_coin.transform;
                        move_param_reward.callback_obj = UI_MoneyInfo.instance.coin.gameObject;
                        break;
                    case GameDB.REWARD_TYPE_RUBY:
                        move_param_reward.dest_tr = UI_MoneyInfo.instance.icon_cash.transform;
                        move_param_reward.callback_obj = UI_MoneyInfo.instance.cash.gameObject;
                        break;
                    case GameDB.REWARD_TYPE_BOOTY:
                        // While a field battle result is on screen, booty renders just below the
                        // battle result's item icon and flies to that panel. The board is
                        // reparented under the icon so the two move together. dest_tr is not set
                        // here, so it keeps the previous item's value.
                        if (FieldControl.instance != null && UI_BattleResult.instance.gameObject.activeSelf)
                        {
                            move_param_reward.apply_render_queue = UI_BattleResult.instance.result_normal.item_source.icon.render_queue_offset - 1;
                            move_param_reward.callback_obj = UI_BattleResult.instance.gameObject;
                            reward_item.board.transform.parent = reward_item.icon.transform;
                            reward_item.board.render_queue_offset = move_param_reward.apply_render_queue - 1;
                        }
                        else
                        {
			                    // Layers the flying booty around the inventory board. For example,
			                    // a board offset of 100 gives apply_render_queue 99, item board
			                    // 98, overlap frame 100, class, type and star icons 101, and stock
			                    // count 102.
			                    move_param_reward.apply_render_queue = UI_Inven_Image.instance.board.render_queue_offset - 1;
                                move_param_reward.dest_tr = UI_Inven_Image.instance.target;
                                move_param_reward.callback_obj = UI_Inven_Image.instance.gameObject;

                                reward_item.board.render_queue_offset = move_param_reward.apply_render_queue - 1;
                                reward_item.overlap_frame.render_queue_offset = move_param_reward.apply_render_queue + 1;
                                reward_item.class_icon.render_queue_offset = move_param_reward.apply_render_queue + 2;
				                reward_item.type_icon.render_queue_offset = move_param_reward.apply_render_queue + 2;
				                reward_item.star.render_queue_offset = move_param_reward.apply_render_queue + 2;
				                reward_item.stock_count.render_queue_offset = move_param_reward.apply_render_queue + 3;
                        }

			                // Booty icons are removed as soon as they arrive, while other rewards
			                // use the 0.5 second delay set above.
			                move_param_reward.destroy_delay_time = 0f;
                        break;

                    case GameDB.REWARD_TYPE_FRIENDSHIP:
                        move_param_reward.dest_tr = UI_MoneyInfo.instance.icon_friendship.transform;
                        move_param_reward.callback_obj = UI_MoneyInfo.instance.friend_point.gameObject;
                        break;
                }

                // If no mover could be created, CreateFailForceCallback is used instead so the
                // reward's arrival callback still runs.
                UI_MoveToObj move_obj = move_param_reward.CreateMoveFader();
                if (move_obj != null)
                {
                    if (reward_type == GameDB.REWARD_TYPE_BOOTY && MainControl.instance != null)
                    {
                        UI_Inven_Image.instance.Show();
                    }

                    Transform[] child_transform = move_obj.GetComponentsInChildren<Transform>();
                    foreach (Transform each_child in child_transform)
                    {
                        // Only the first child named effect_pivot gets the trail effect, because
                        // the loop stops after spawning it.
                        if (each_child.name == "effect_pivot")
                        {
                            Coroutine dust = GarriNex.Effect.Effect_BasicParam.Spawn("UI_Expedition_rewars_movedeco", AssetType.DATA, each_child, each_child);
                            break;
                        }
                    }

                    move_obj.StartMove();

                }
                else
                {
                    move_param_reward.CreateFailForceCallback();
                }
            }
        }        
        #endregion //! Command

        #region fade callback
        /// <summary>
        /// Only the end of a fade-out is handled here; the end of a fade-in is ignored.
        /// </summary>
        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out == false)
                return;

            // Pairs with LayerUp in Show.
            InputModule.LayerDown();
            gameObject.SetActive(false);
            if (UI_Stage_Deck_Select.instance.gameObject.activeSelf)
            {
                UI_Stage_Deck_Select.instance.SetupMyDeckInfo();
                UI_Stage_Deck_Select.instance.SetupUIState();
            }
            if (UI_Stage_Normal.instance.gameObject.activeSelf)
            {
                UI_Stage_Normal.instance.RefrshConditionBoard();
                if (UI_Stage_Normal.instance.IsEventMode())
                    UI_Stage_Normal.instance.ui_event.RefreshConstraintsInfo();
            }



            // The feature popup is always shown. The package shop is only offered when that popup
            // has no feature to show.
            UI_Popup_FindFeature.instance.Show();

            if (UI_Popup_FindFeature.instance.HaveFeature() == false)
                UI_PackageShop.instance.Check_n_Open();
        }
        #endregion //! fade callback

        #region item
        
        /// <summary>
        /// Returns the slot of the active reward item whose collider was hit, after loading the
        /// item's game data into that slot. slotindex counts every list entry before the match,
        /// hidden ones included, and equals ui_items.Count when nothing matches.
        /// </summary>
        UI_ItemSlot FindRewardItem(Collider col, out int slotindex)
        {
            slotindex = 0;
            foreach (UI_Booties_Item item in ui_items)
            {
                if (item.gameObject.activeSelf == true)
                {
                    if (item.col == col)
                    {
                        UI_ItemSlot game_item = item.gameObject.GetComponent<UI_ItemSlot>();
                        game_item.SetupOnlyGameData(item.GetItem());

                        return game_item;
                    }
                }
                slotindex++;
            }

            return null;
        }
        #endregion //! item

        #region description

        /// <summary>
        /// No range check: showtype must be a valid index into descs.
        /// </summary>
        UI_ItemGrid_Desc_Base FindDesc(int showtype)
        {
            return descs[showtype];
        }
        #endregion //! description

        #region change input
        /// <summary>
        /// Pressing a reward shows its description, and releasing anywhere hides it.
        /// </summary>
        void Process_Input()
        {
            TouchData touch = InputModule.SingleTouchDown();
            if (touch != null)
            {
                Collider col = InputModule.HitCollider(touch.pos);
                int slotindex;
                down = FindRewardItem(col, out slotindex);
                if (down != null && down.game_item != null)
                {
                    
                    selected_desc = FindDesc(down.game_item.showtype);
                    selected_desc.Setup(down);
                    // The description root is moved under the pressed slot at local zero so the
                    // description appears on that item. ClearRewardSlot moves it back before the
                    // items are destroyed.
                    root_reward_desc.transform.parent = down.transform;
                    root_reward_desc.transform.localPosition = Vector3.zero;
                    selected_desc.gameObject.SetActive(true);
                }                
            }

            touch = InputModule.SingleTouchUp();
            if (touch != null)
            {  
                if (selected_desc != null)
                {
                    if (selected_desc.gameObject.activeSelf)
                    {
                        selected_desc.gameObject.SetActive(false);
                    }
                }
                selected_desc = null;
                down = null;
            }            
        }
        #endregion //! change input


        #region Coroutine list
        #region exp ratio fill
        /// <summary>
        /// Fills the overlay gauge by the experience gained, one full bar per level. Old level 5 at
        /// 0.4 and new level 7 at 0.3 give diff 2 and move_gauge 1.9, so speed is 19. The overlay
        /// fills 0.4 to 1 (level 6), 0 to 1 (level 7), then 0 to 0.3 and stops.
        /// </summary>
        IEnumerator _PcExpUp()
        {
            float diff_exp = (float)pre_pc_info.pc_data.level - pre_pc_info.level;
            float move_gauge = diff_exp + pre_pc_info.pc_data.exp_percent - char_slot.gauge_eff.cur_gauge;

            char_slot.gauge_eff.gameObject.SetActive(true);
            char_slot.gauge_eff.update_type = SpriteGauge.UpdateType.DO_NOTHING;
            // Speed grows with the total distance, so large and small gains take a similar time.
            char_slot.gauge_eff.speed = 10.0f * move_gauge;

            // If no level was gained, the overlay only moves to the new ratio. The loop waits
            // until the overlay's value equals its target exactly.
            if (diff_exp < 1)
            {
                char_slot.gauge_eff.SetGauge(pre_pc_info.pc_data.exp_percent);
                while (char_slot.gauge_eff.cur_gauge != char_slot.gauge_eff.target_gauge)
                {
                    yield return 0;
                }
            }
            else
            {
                int cur_level = pre_pc_info.level;
                // Recomputed without subtracting the current gauge, because every later segment
                // fills from zero and the first one stops at full whatever its start.
                move_gauge = diff_exp + pre_pc_info.pc_data.exp_percent;

                int max_level = 0;
                foreach (var lvinfo in TableSystem.Tables.player_garrinex)
                {
                    // max_level is the largest level among player_garrinex rows whose id equals the
                    // new level. If no row matches, it stays 0 and only move_gauge ends the loop.
                    if (lvinfo.Value.id == pre_pc_info.pc_data.level)
                    {
                        if (max_level < lvinfo.Value.level)
                            max_level = lvinfo.Value.level;
                    }
                }
                
                while (move_gauge != 0.0f)
                {
                    float count = 1;
                    // Full segments take 1 each. The remainder under 1 is the new ratio, and
                    // filling it ends the loop with no level increase.
                    if(move_gauge < 1.0f)
                    {
                        count = move_gauge;
                        move_gauge = 0;                        
                    }
                    else
                    {
                        move_gauge -= count;
                    }

                    char_slot.gauge_eff.SetGauge(count);
                    while (char_slot.gauge_eff.cur_gauge < char_slot.gauge_eff.target_gauge)
                    {
                        yield return 0;
                    }

                    if (!char_slot.root_lvup.gameObject.activeSelf)
                        char_slot.root_lvup.gameObject.SetActive(true);
                    char_slot.gauge.SetGaugeNow(0);
                    if (count == 1.0f)
                    {
                        cur_level++;
                        char_slot.txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL",cur_level));
                    }

                    // Stops once the table's max level is reached, even if gauge remains. If it
                    // stops on max level, the final gauge is left full.
                    if (cur_level == max_level || move_gauge <= 0.0f)
                        break;

                    char_slot.gauge_eff.SetGaugeNow(0);
                    
                }
            }

            // The real gauge takes the overlay's last target (the new ratio, or 1 at a stop), and
            // the overlay is hidden.
            char_slot.gauge.SetGaugeNow(char_slot.gauge_eff.target_gauge);
            char_slot.gauge_eff.gameObject.SetActive(false);

            yield break;
        }

        /// <summary>
        /// Same segment-by-segment fill as _PcExpUp for one guardian slot. The level cap comes from
        /// the guardian's own max_level, and level text goes to the slot's txt_level_max.
        /// </summary>
        IEnumerator _GuardianExpUp(OldGuardianPreInfo info, int slot_index)
        {
            float diff_exp = (float)info.member_guardian.level - info.level;
            float move_gauge = diff_exp + info.member_guardian.exp_percent - guardian_slots[slot_index].gauge_eff.cur_gauge;

            guardian_slots[slot_index].gauge_eff.gameObject.SetActive(true);
            guardian_slots[slot_index].gauge_eff.gameObject.SetActive(true);
            guardian_slots[slot_index].gauge_eff.update_type = SpriteGauge.UpdateType.DO_NOTHING;
            guardian_slots[slot_index].gauge_eff.speed = 10.0f * move_gauge;

            // With no level gained, only the ratio moves, and the wait lasts until the overlay
            // reaches its target exactly.
            if(diff_exp < 1)
            {
                guardian_slots[slot_index].gauge_eff.SetGauge(info.member_guardian.exp_percent);
                while (guardian_slots[slot_index].gauge_eff.cur_gauge != guardian_slots[slot_index].gauge_eff.target_gauge)
                {
                    yield return 0;
                }
            }
            else
            {
                int cur_level = info.level;
                // Full bar per level gained plus the new ratio; later segments start from zero.
                move_gauge = diff_exp + info.member_guardian.exp_percent;

                int max_level = info.member_guardian.max_level;
                while (move_gauge != 0.0f)
                {
                    float count = 1;
                    if (move_gauge < 1.0f)
                    {
                        count = move_gauge;
                        move_gauge = 0;
                    }
                    else
                    {
                        move_gauge -= count;
                    }

                    guardian_slots[slot_index].gauge_eff.SetGauge(count);
                    while (guardian_slots[slot_index].gauge_eff.cur_gauge < guardian_slots[slot_index].gauge_eff.target_gauge)
                    {
                        yield return 0;
                    }

                    if (!guardian_slots[slot_index].root_lvup.gameObject.activeSelf)
                        guardian_slots[slot_index].root_lvup.gameObject.SetActive(true);
                    guardian_slots[slot_index].gauge.SetGaugeNow(0);
                    if (count == 1.0f)
                    {
                        cur_level++;
                        guardian_slots[slot_index].slot.txt_level_max.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", cur_level));
                    }

                    // Stops at the guardian's max level, or when the remaining gauge is used up.
                    if (cur_level == max_level || move_gauge <= 0.0f)
                        break;

                    guardian_slots[slot_index].gauge_eff.SetGaugeNow(0);

                }
            }



            guardian_slots[slot_index].gauge.SetGaugeNow(guardian_slots[slot_index].gauge_eff.target_gauge);
            guardian_slots[slot_index].gauge_eff.gameObject.SetActive(false);

            yield break;
        }
        #endregion //! exp ratio fill

        /// <summary>
        /// Waits one second, then starts the player and guardian gauge animations side by side
        /// without waiting for them, then adds one reward every 0.3 seconds. The accept button can
        /// therefore appear before the gauges finish.
        /// </summary>
        IEnumerator _Result_Show()
        {
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(_PcExpUp());

            int slot_count = 0;
            foreach (OldGuardianPreInfo info in pre_guardian_info)
            {
                // Slots that hold no guardian are skipped, so slot_count reaches this guardian's
                // slot before anything else is done with it.
                while (guardian_slots[slot_count].slot.GetGuardian() == null)
                    ++slot_count;

                // A guardian that was already at max level at snapshot time gets no animation, but
                // its slot is still used up.
                if (info.level == info.member_guardian.max_level)
                {
                    ++slot_count;
                    continue;
                }

                Coroutine process_each_guardian = StartCoroutine(_GuardianExpUp(info, slot_count++));
            }

            float move_x = 0;
            byte reward_count = 0;
            // Items are placed right to left. With width 100 and scale 0.8 they land at x 0, -80
            // and -160.
            while (reward_count < current_reward_info.Count)
            {
                // Only coin, ruby and booty types are filled in here. Any other type still gets a
                // cloned item with a position but no setup.
                UI_Booties_Item new_item = MakeNewItem();
                switch (current_reward_info[reward_count].reward_type)
                {
                    case GameDB.REWARD_TYPE_COIN:                    
                        new_item.SetupCoin(current_reward_info[reward_count].reward_value);
                        break;
                        
                    case GameDB.REWARD_TYPE_RUBY:
                        new_item.SetupRuby(current_reward_info[reward_count].reward_value);
                        break;
                        
                    case GameDB.REWARD_TYPE_BOOTY:
                        BootyItem item = current_reward_info[reward_count].bootie_item;
                        // Rewards added with the int overload have no item object, so one is built
                        // from ref_id and the amount.
                        if (item == null)
                        {
                            item = new BootyItem();
                            item.SetIDAndCount(current_reward_info[reward_count].ref_id, (int)current_reward_info[reward_count].reward_value);
                        }
                        new_item.Setup(item);
                        break;
                }

                new_item.transform.localPosition = new Vector3(move_x, 0, 0);
                move_x -= new_item.width * new_item.transform.localScale.x;

                ui_items.Add(new_item);

                yield return new WaitForSeconds(0.3f);

                ++reward_count;
            }

            btn_accept.gameObject.SetActive(true);
            // Pairs with PopLocalBackButtonDepth in OnBtnOK.
            AlphaFader.PushLocalBackButtonDepth(btn_accept);
            UI_Popup_GarriNex.instance.Check_n_Show(Account.pc_data);
            yield break;
        }
        #endregion //! Coroutine list

        #region Reward Items
        /// <summary>
        /// Moves the description root back under scale_pivot before the reward items are destroyed,
        /// so it is not destroyed along with the item it was attached to. Also resets the feature
        /// popup's info.
        /// </summary>
        public void ClearRewardSlot()
        {
            root_reward_desc.transform.parent = scale_pivot.transform;

            foreach (UI_Booties_Item item in ui_items)
                Destroy(item.gameObject);

            ui_items.Clear();

            UI_Popup_FindFeature.instance.InitFeatureInfo();
        }

        /// <summary>
        /// Clones the hidden template, activates the clone and attaches it under root_reward_slot.
        /// The caller sets the position and adds it to ui_items.
        /// </summary>
        UI_Booties_Item MakeNewItem()
        {
            GameObject obj_item = Instantiate(item_source.gameObject) as GameObject;
            obj_item.gameObject.SetActive(true);
            ChildAttachData.AttachToParent(root_reward_slot, obj_item.transform);
            UI_Booties_Item item_script = obj_item.GetComponent<UI_Booties_Item>();
            return item_script;
        }
        #endregion //! Reward Items
    }
}
