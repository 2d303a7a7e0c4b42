/*
 * Drives a decomposition popup through four states: input, where an item sits in decompose_slot
 * and the option buttons are offered; select, after a first press on an option has looked up its
 * gold cost; waiting, after the server accepted StartDecompose and a countdown runs against
 * complete_time; and result, where the produced item is shown until OnBtnOK collects it. Update
 * calls Check_n_Refresh every frame. That method re-runs Init when the session revision changes,
 * reloads the Decomposition when the character changes, and ticks the countdown about once a
 * second while waiting. Every assignment here builds complete_time from the Decomposition's start
 * time plus its minutes. Server calls run as coroutines between InputModule.LayerUp and LayerDown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;
using TelteLor.MiniJSON;
using A;
using GarriNex.Popup;
using GarriNex.Effect;


namespace GarriNex.MainUI
{
    public class UI_Decompose : PopupPanel
    {
        /// <summary>
        /// Order the popup moves through; ShowDecomposeState switches pages only for InputState,
        /// WaitingState and ResultState, so SelectState keeps the input page on screen.
        /// </summary>
        private enum Decompose_State
        {
            InputState, SelectState, WaitingState, ResultState
        }

        public ButtonControl btn_back;
        public ButtonControl btn_now_complete;
        public ButtonControl btn_ok;
        public UI_DecomposeExpandBtn[] btn_decompose;
        public UI_ItemGrid_Desc_Etc result_item_desc;
        public TextLabel cost;
        public TextLabel remain_time;
        public TextLabel ruby_cost;
        public Texture[] tex_frame;
        public FrameBoard btn_frame;
        private ButtonControl select_decompose_btn;
        private int prev_layer;

        private PlayerCharacter cur_character;
        private Decomposition cur_decompose;
        /// <summary>
        /// Forge box inventory revision that Check_n_Refresh last acted on; Show and a character
        /// change set it to -1 so the next comparison differs unless the box also reports -1.
        /// </summary>
        private int revision_id;
        /// <summary>
        /// Session revision last seen; when the session reports a different one, Check_n_Refresh
        /// calls Init.
        /// </summary>
        private int user_revision_id;
        public DateTime complete_time;
        /// <summary>
        /// Time.time at which the waiting countdown is next redrawn; RefreshData moves it one
        /// second ahead on every redraw.
        /// </summary>
        private float next_refresh_time;
        /// <summary>
        /// Gates the countdown ticks in Check_n_Refresh; RefreshData clears it on completion, and
        /// it is set again when a decomposition starts or is found running.
        /// </summary>
        private bool time_update = true;
        private bool from_back_btn;
        private int result_item_count;
        private int total_cost;
        /// <summary>
        /// Last table row looked up; SetEquipmentItem overwrites it for each button while filling
        /// in times, so until a button press it holds the last button's row.
        /// </summary>
        private GarriNex.SandBox.RefDecomposition.RefDecomposition_Record decompose_info;

        /// <summary>
        /// Set in InitSingleton; UI_DecomposeExpandBtn reads tex_frame through it.
        /// </summary>
        public static UI_Decompose instance;
        public UI_Enchant_MatSlot decompose_slot;

        private Decompose_State decompose_state;
        /// <summary>
        /// Three panels selected by state: 0 for input, 1 for waiting, 2 for result.
        /// </summary>
        public Transform[] page;
        /// <summary>
        /// Registers the instance, starts hidden and wires callbacks by method name; every option
        /// button shares OnBtnDecompose, which tells them apart by the ButtonControl it receives.
        /// </summary>
        void InitSingleton()
        {
            instance = this;

            gameObject.SetActive(false);
            btn_back.SetCallback(gameObject, "OnBtnBack");
            btn_now_complete.SetCallback(gameObject, "OnBtnNowComplete");
            btn_ok.SetCallback(gameObject, "OnBtnOK");
            
            foreach (var btn in btn_decompose)
                btn.btn_obj.SetCallback(gameObject, "OnBtnDecompose");
        }

        public void Show()
        {
            // Init runs before the revision markers are reset, and the following Check_n_Refresh
            // compares against those reset markers.
            Init();
            revision_id = -1;
            user_revision_id = -1;
            gameObject.SetActive(true);
            from_back_btn = false;
            total_cost = 0;
            FadeIn();

            BaseControl.SetInputLayer(transform, InputModule.layer);
            UI_ForgeItemBox.instance.SetItemForgeBoxType(4);
        }

        public override void Update()
        {
            base.Update();
            Check_n_Refresh();
        }

        public void Hide()
        {
            // Repeat calls while hidden or already fading out are ignored, so FadeOut is not
            // restarted.
            if (!gameObject.activeSelf || IsFadingOut())
                return;

            FadeOut();
        }

        /// <summary>
        /// Only the end of a fade-out does anything: the panel deactivates, the forge box selection
        /// clears, and the box type changes only when the back button started the hide.
        /// </summary>
        public void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
            {
                gameObject.SetActive(false);
                UI_ForgeItemBox.instance.ClearSelectedItem();

                if (from_back_btn)
                {
                    UI_ForgeItemBox.instance.SetItemForgeBoxType(10);
                }
            }
        }

        void OnBtnBack(ButtonControl b)
        {
            // Returning to InputState also runs Init and empties the slot before the fade;
            // OnFadeEnd reads from_back_btn afterwards.
            decompose_state = Decompose_State.InputState;
            ShowDecomposeState();
            from_back_btn = true;
            Hide();
        }

        /// <summary>
        /// Hands the instant-finish ruby price, recomputed from the time left at this moment, and
        /// the decomposing item's uid to the buy popup.
        /// </summary>
        void OnBtnNowComplete(ButtonControl b)
        {
            var dic = new Dictionary<string, long>();
            dic["ruby"] = GetNowCompleteCash();
            dic["item_uid"] = cur_decompose.GetItem().GetItemUid();

            UI_Popup_Buy.Spawn_BuyNowComplete(UI_Popup_Buy.MsgBoxType.Decompose, dic);
        }

        IEnumerator OnBtnOK(ButtonControl b)
        {
            // The layer is raised for the request and lowered afterwards whether or not the server
            // answered "ok"; on any other answer the result page stays.
            InputModule.LayerUp();
            JsonDic jdic = new JsonDic();
            yield return GameServerClient.GetInstance().TakeDecomposeResult(jdic, cur_decompose.GetItem().GetItemUid());
            if (jdic.GetString("result") == "ok")
            {
                decompose_state = Decompose_State.InputState;
                ShowDecomposeState();
            }
            InputModule.LayerDown();
        }

        /// <summary>
        /// result_item_count is the 1-based slot number. The pressed button gets tex_frame[2] and
        /// the rest tex_frame[1]. The table key is "GetEnchantLevel:GetItemGrade:skill:count", e.g. ending ":0:3" for
        /// the third slot on a non-skill item. A missing key throws KeyNotFoundException.
        /// </summary>
        void ProcessPreDecompose(ButtonControl b)
        {
            for (int i = 0; i < btn_decompose.Length; i++)
            {
                if (btn_decompose[i].btn_obj == b)
                {
                    result_item_count = i + 1;
                    btn_decompose[i].base_board.SetTexture(tex_frame[2]);
                }
                else
                    btn_decompose[i].base_board.SetTexture(tex_frame[1]);
            }
            
            byte is_skill = 0;
            if (decompose_slot.game_item.HasSkill())
                is_skill = 1;

            string info_key = String.Format("{0}:{1}:{2}:{3}", decompose_slot.game_item.GetEnchantLevel(), decompose_slot.game_item.GetItemGrade().ToString(), is_skill, result_item_count);
            decompose_info = GarriNex.SandBox.RefDecomposition.GetInstance()._table_data[info_key];

            // The cost is only stored and shown here; the check against the player's gold happens
            // on the second press of the same button.
            total_cost = decompose_info.required_gold;
            cost.SetText(total_cost.ToString());
            // Remembering the pressed button lets a second press on it start the decomposition,
            // while a press on another button selects again.
            select_decompose_btn = b;
            decompose_state = Decompose_State.SelectState;
        }

        /// <summary>
        /// Two-press flow: in InputState a press selects an option and shows its cost; in
        /// SelectState the same button again checks gold and starts, a different one re-selects.
        /// Presses in WaitingState or ResultState do nothing.
        /// </summary>
        IEnumerator OnBtnDecompose(ButtonControl b)
        {
            // With no item in the slot nothing happens, so the table lookup never runs for an
            // empty slot.
            if (decompose_slot.game_item == null)
                yield break;

            if (decompose_state == Decompose_State.InputState)
            {
                ProcessPreDecompose(b);
            }
            else if(decompose_state == Decompose_State.SelectState)
            {
                if (select_decompose_btn != b)
                {
                    ProcessPreDecompose(b);
                    yield break;
                }

                // Example: a cost of 500 with 400 gold opens the not-enough-money popup and stays
                // in SelectState.
                if (total_cost > GameServerClient.GetInstance().GetSession().GetGold())
                {
                    UI_Popup.Spawn_NotEnoughMoney(MultiLangTable.GetString("POPUP_GOLD_SHORT_SHOP_DESCRIPTION"), UI_PremiumShop.Category_Type.Gold);
                    yield break;
                }

                InputModule.LayerUp();
                JsonDic mjd = new JsonDic();
                if (decompose_slot.game_item != null)
                {
                    // result_item_count is sent as the chosen option number.
                    yield return GameServerClient.GetInstance().StartDecompose(mjd, decompose_slot.game_item.GetItemUid(), result_item_count);
                    if (mjd.GetString("result") == "ok")
                    {
                        time_update = true;
                        MainQuests.CountMissionEvent(434, 0, 0);

                        Effect_BasicParam.AsyncSpawnResult ar = new Effect_BasicParam.AsyncSpawnResult();
                        // The decompose effect plays on the slot, and the wait ends 0.6 seconds
                        // before its animation length, so the waiting page appears just before the
                        // effect finishes.
                        yield return Effect_BasicParam.Spawn("ui_blacksmith_decompose", AssetType.UI, decompose_slot.transform, decompose_slot.transform, ar);
                        var edp = ar.effect_result;

                        yield return new WaitForSeconds(edp.animation_length - .6f);

                        // Completion is the GetStartTime() time plus GetMinutes() minutes, e.g. 10:00 plus 30
                        // gives 10:30. It is later compared with DateTime.UtcNow, so the parsed
                        // time is taken as UTC.
                        complete_time = DateTime.Parse(cur_decompose.GetStartTime());
                        complete_time = complete_time.AddMinutes(cur_decompose.GetMinutes());
                        // time_update was set above, so Check_n_Refresh ticks the countdown from
                        // now on.
                        decompose_state = Decompose_State.WaitingState;
                        ShowDecomposeState();
                    }
                }
                // Reached after a failed answer too; the early exits above happen before LayerUp,
                // so they owe no LayerDown.
                InputModule.LayerDown();
            }
        }

        PCModel GetPCModel()
        {
            if (MainControl.instance != null)
                return MainControl.instance.GetCharModel();
            else
                return null;
        }

        /// <summary>
        /// Null when MainControl has no instance; Check_n_Refresh and Process_check stop early on
        /// null.
        /// </summary>
        PlayerCharacter GetPCData()
        {
            if (MainControl.instance != null)
                return MainControl.instance.GetCharModel().char_data;
            else
                return null;
        }
        
        public void Check_n_Refresh()
        {
            // A new session revision runs Init, which returns to InputState with an empty slot.
            if (user_revision_id != GameServerClient.GetInstance().GetSession().revision)
            {
                user_revision_id = GameServerClient.GetInstance().GetSession().revision;
                Init();
            }
            
            PlayerCharacter pc_data = GetPCData();

            if (pc_data == null)
                return;

            // A different character swaps in its Decomposition and resets revision_id so the
            // inventory check below runs again.
            if(cur_character != pc_data)
            {
                revision_id = -1;
                cur_character = pc_data;
                cur_decompose = cur_character.GetDecomposition();
            }
            else if (time_update && decompose_state == Decompose_State.WaitingState)
			{
				// Redraws at most about once a second while waiting, because RefreshData moves
				// next_refresh_time forward.
				if(Time.time >= next_refresh_time)
					RefreshData();
			}
			
            // The rest runs only when the forge box inventory revision changed since the last
            // pass.
            if (UI_ForgeItemBox.instance.Get_UI_InventoryRevisionID() == revision_id)
                return;

            revision_id = UI_ForgeItemBox.instance.Get_UI_InventoryRevisionID();

			// A decomposition that is already running, for example when the popup is reopened,
			// puts the popup straight into waiting with a rebuilt complete_time.
			if(cur_decompose.IsDecomposing()){
				decompose_state = Decompose_State.WaitingState;
				time_update = true;
                complete_time = DateTime.Parse(cur_decompose.GetStartTime());
                complete_time = complete_time.AddMinutes(cur_decompose.GetMinutes());
			}
			
			// RefreshData may move on to ResultState if the time has passed; ShowDecomposeState
			// then draws whichever state is current.
			RefreshData();
            ShowDecomposeState();
        }

        public void OnClickAddSlot()
        {
            UI_Popup_Buy.Spawn_ExpandInventory();
        }

        /// <summary>
        /// Returns the forge box revision that Check_n_Refresh last processed.
        /// </summary>
        public int Get_UI_InventoryRevisionID()
        {
            return revision_id;
        }

        public void ShowDecomposeState()
        {
            switch (decompose_state)
            {
                case Decompose_State.InputState:
                    // Init runs first, so any selection and cost shown earlier are cleared.
                    Init();
                    page[0].gameObject.SetActive(true);
                    page[1].gameObject.SetActive(false);
                    page[2].gameObject.SetActive(false);
                    decompose_slot.SetSlotInfo(0, UI_Enchant_MatSlot.Parent_Type.Decompose);
                    UI_ForgeItemBox.instance.SetItemForgeBoxType(4);
                    break;

                case Decompose_State.WaitingState:
                    // The input item is replaced by a preview of the result item and count, and
                    // the cancel button is hidden so the preview cannot be removed.
                    decompose_slot.MakeEmpty();
                    var gi = new GameItem();
                    gi.SetRefIdAndCount(cur_decompose.GetResultItemRefId(), cur_decompose.GetResultCount());
                    decompose_slot.Setup(gi);
                    decompose_slot.btn_cancel.gameObject.SetActive(false);
                    page[0].gameObject.SetActive(false);
                    page[1].gameObject.SetActive(true);
                    page[2].gameObject.SetActive(false);
                    break;

                case Decompose_State.ResultState:
                    // The preview is built only for an empty slot, which happens when
                    // Check_n_Refresh finds a finished decomposition and goes from waiting to
                    // result without drawing the waiting page.
                    if (decompose_slot.game_item == null)
                    {
                        gi = new GameItem();
                        gi.SetRefIdAndCount(cur_decompose.GetResultItemRefId(), cur_decompose.GetResultCount());
                        decompose_slot.Setup(gi);
                    }
                    decompose_slot.btn_cancel.gameObject.SetActive(false);
                    page[0].gameObject.SetActive(false);
                    page[1].gameObject.SetActive(false);
                    page[2].gameObject.SetActive(true);
                    result_item_desc.Setup(decompose_slot.game_item);
                    decompose_slot.btn_cancel.gameObject.SetActive(false);
                    UI_ForgeItemBox.instance.SetActivate_OnlyThisType(-1,-1);
                    break;
            }
        }

        /// <summary>
        /// Puts an item chosen in the forge box into the slot and writes each option's duration on
        /// its button; while the slot is occupied a new item is ignored, but the forge box is
        /// restricted in both cases.
        /// </summary>
        public void SetEquipmentItem(GameItem game_item)
        {
            if (cur_character != MainControl.instance.GetCharModel().char_data)
                cur_character = MainControl.instance.GetCharModel().char_data;

            if (decompose_slot.game_item == null)
            {
                decompose_slot.Setup(game_item);
                for (int i = 0; i < btn_decompose.Length; i++)
                {
                    byte is_skill = 0;
                    if (game_item.HasSkill())
                        is_skill = 1;
                    // Same key format as ProcessPreDecompose, here built for option i + 1.
                    string info_key = String.Format("{0}:{1}:{2}:{3}", decompose_slot.game_item.GetEnchantLevel(), decompose_slot.game_item.GetItemGrade().ToString(), is_skill, i + 1);
                    decompose_info = GarriNex.SandBox.RefDecomposition.GetInstance()._table_data[info_key];

                    // required_time is in seconds, e.g. 150 gives 02:30; minutes are not capped,
                    // so 3600 gives 60:00.
                    int minutes = decompose_info.required_time / 60;
                    int seconds = decompose_info.required_time % 60;
                    btn_decompose[i].SetDecomposeTime(String.Format("{0}:{1}", minutes.ToString("D2"), seconds.ToString("D2")));
                }
            }
            UI_ForgeItemBox.instance.SetActivate_OnlyThisType(-1, -1);
        }

        /// <summary>
        /// Returns to InputState with an empty slot, zeroed labels and item type 12 excluded from
        /// the forge box. The first GetFriendLists() slots are unlocked, the next one is shown locked with its
        /// price, and the rest are hidden.
        /// </summary>
        public void Init()
        {
            decompose_slot.MakeEmpty();
            decompose_state = Decompose_State.InputState;

            cost.SetText("0");
            remain_time.SetText("00:00");

            var deactivate_type = new List<int>();
            deactivate_type.Add(12);
            UI_ForgeItemBox.instance.deactivate_item_types = deactivate_type;

            // Example: with 2 unlocked slots and 4 buttons, buttons 0 and 1 are usable, button 2
            // offers the third slot for a price, and button 3 is hidden.
            int user_decompose_count = GameServerClient.GetInstance().GetSession().GetDecomposeSlotCount();
            for(int i = 0; i < btn_decompose.Length; ++i)
            {
                if (i < user_decompose_count)
                {
                    // SetExpand has to follow SetVisible, because SetVisible(true) shows the
                    // expand button and SetExpand(true) then hides it again.
                    btn_decompose[i].SetVisible(true);
                    btn_decompose[i].SetExpand(true);
                    btn_decompose[i].text_btn.SetText(string.Format(MultiLangTable.GetString("SMITH_DECOMPOSE_USE_MAGIC_STONE"), i + 1));
                }
                else if (i == user_decompose_count)
                {
                    btn_decompose[i].SetVisible(true);
                    btn_decompose[i].SetExpand(false);
                    btn_decompose[i].text_btn.SetText(string.Format(MultiLangTable.GetString("SMITH_DECOMPOSE_USE_MAGIC_STONE_ACTIVATE"), i + 1));
                    // The price grows with the slot number: a fee of 100 gives 300 for the third
                    // slot.
                    var price = GameConstants.GetInstance().GetInt("increasing_fee_of_max_decomposing_slot_count") * (i + 1);
                    btn_decompose[i].ruby_count.SetText(price.ToString());
                }
                else
                {
                    btn_decompose[i].SetVisible(false);
                    btn_decompose[i].text_btn.SetText(string.Format(MultiLangTable.GetString("SMITH_DECOMPOSE_USE_MAGIC_STONE"), i + 1));
                }
                // Durations appear only after an item is placed, through SetEquipmentItem.
                btn_decompose[i].SetDecomposeTime("--:--");
            }
        }

        /// <summary>
        /// Shows the two largest units, e.g. 1 hour 30 minutes left gives "1h 30m" and 45 seconds
        /// gives "45s".
        /// </summary>
        public string GetRemainTimeText()
        {
            TimeSpan delt = complete_time - DateTime.UtcNow;

            if (delt.TotalDays > 1)
                return String.Format("{0}d {1}h", delt.Days, delt.Hours);
            else if (delt.TotalHours > 1)
                return String.Format("{0}h {1}m", delt.Hours, delt.Minutes);
            else if (delt.TotalMinutes > 1)
                return String.Format("{0}m {1}s", delt.Minutes, delt.Seconds);
            else
                return ((int)delt.TotalSeconds).ToString() + "s";
        }

        /// <summary>
        /// True only in WaitingState once UtcNow has reached complete_time; every other state
        /// reports false.
        /// </summary>
        public bool IsCompleted()
        {
            if (decompose_state == Decompose_State.WaitingState)
            {
                TimeSpan delt = DateTime.UtcNow - complete_time;
                return delt.TotalMinutes >= 0;
            }
            return false;
        }

        /// <summary>
        /// On completion the popup switches to ResultState and the ticks stop; otherwise the
        /// countdown and the instant-finish price are redrawn.
        /// </summary>
        public void RefreshData()
        {
            if(IsCompleted())
            {
                remain_time.SetText("00:00");
                time_update = false;
                decompose_state = Decompose_State.ResultState;
                ShowDecomposeState();
            }
            else
            {
                next_refresh_time = Time.time + 1;
                remain_time.gameObject.SetActive(true);
                remain_time.SetText(GetRemainTimeText());
                ruby_cost.SetText(GetNowCompleteCash().ToString());
            }
        }

        public int GetNowCompleteCash()
        {
            TimeSpan delt = complete_time - DateTime.UtcNow;

            float cash_charge_minute = (float)GameConstants.GetInstance().GetDouble("min_per_cash");
            // Remaining minutes divided by min_per_cash, rounded up: 25 minutes left at 10 minutes
            // per ruby costs 3.
            int cash = Mathf.CeilToInt((float)delt.TotalMinutes / cash_charge_minute);
            return cash;
        }

        public void SetInputState()
        {
            decompose_state = Decompose_State.InputState;
            ShowDecomposeState();
        }

		/// <summary>
		/// Syncs state without drawing: a new character goes back to InputState, and a running
		/// decomposition sets WaitingState and complete_time, but time_update and the pages are
		/// left to Check_n_Refresh.
		/// </summary>
		public void Process_check()
        {
            PlayerCharacter pc_data = GetPCData();
            if (pc_data == null)
                return;

            if (cur_character != pc_data)
            {
                revision_id = -1;
                cur_character = pc_data;
                cur_decompose = cur_character.GetDecomposition();
                SetInputState();
            }


            if (cur_decompose.IsDecomposing())
            {
                decompose_state = Decompose_State.WaitingState;
                complete_time = DateTime.Parse(cur_decompose.GetStartTime());
                complete_time = complete_time.AddMinutes(cur_decompose.GetMinutes());
            }

        }
    }
}
