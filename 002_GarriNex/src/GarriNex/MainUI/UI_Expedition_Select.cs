/*
 * Shows a scrolling board of the player's own guardians and friend assist guardians, so that one
 * can be placed into the selected slot of an expedition mission. Show(item) opens the popup, and
 * RefreshItem stores the mission, sets the title and countdown and clears the board. Refresh then
 * compares the bundle's selected-slot condition with the last one seen. When it differs, the
 * RefreshGuardians coroutine filters, copies and sorts the guardians, and BuildGuardian lays them
 * out as rows. Touch handlers track the pressed slot and route clicks by slot state to
 * OnSelChange, which attaches the shared description panel under the row. OnBtnSelect and
 * PostSelect hand the chosen slot to the bundle and reset the slot it displaced.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GarriNex.MainUI
{
    public class UI_Expedition_Select : TelteLor.UI.ScrollBoardControl
    {
        //디폴트 덱 인덱스
        const int field_default_deck_group_id = 10;

        /// <summary>
        /// Set by the instance getter on first access and never cleared in this class; IsVisible
        /// reads it without creating it.
        /// </summary>
        private static UI_Expedition_Select _instance = null;

        public TelteLor.UI.PopupPanel popup;
        public TelteLor.UI.ButtonControl btn_close;

        /// <summary>
        /// Time.time at which Update next calls RefreshTime, with zero meaning no countdown.
        /// RefreshTime moves it one second ahead while the mission runs, and back to zero when
        /// there is nothing to count.
        /// </summary>
        private float _next_update_time;

        public TelteLor.UI.TextLabel txt_title;
        public TelteLor.UI.TextLabel txt_subtitle;

        public UI_Expedition_Bundle bundle;
    
        public UI_Expedition_Guardian_row row_source;
        public UI_Expedition_Guardian_row row_sep_source;

        public Texture tx_default_guardian_board;
        public Texture tx_deck_registered_board;
        public Texture tx_friend_guardian_board;

        public Texture tx_default_sns_pic;
        public Texture tx_deck_registered_tag;

        /// <summary>
        /// Orders own guardians for the board: guardians without a job record come first, then the
        /// remaining keys decide. RefreshGuardians sorts the owned list with it.
        /// </summary>
        private sealed class Compare_ExpeditionDisplay : IComparer<A.Guardian>
        {
            public int Compare(A.Guardian a, A.Guardian b)
            {
                // A guardian that FindJob finds a record for gets -1 and one without gets 0. Returning
                // b minus a then puts the -1 guardians after the 0 ones. For example, a=-1 and b=0
                // gives 1, so a sorts after b.
                int history_sort_order_a = ((A.GuardianJobs.GetInstance().FindJob(a.GetGuardianUid()) != null) ? -1 : 0);
                int history_sort_order_b = ((A.GuardianJobs.GetInstance().FindJob(b.GetGuardianUid()) != null) ? -1 : 0);

                if (history_sort_order_a != history_sort_order_b)
                {
                    return (history_sort_order_b - history_sort_order_a);
                }

                // Ties are then broken by GetClass descending, GetRecordGrade descending, GetTableId ascending and GetCurrentLevel
                // descending. Zero means equal on every key.
                if ((b.GetClass() - a.GetClass()) != 0)
                {
                    return (b.GetClass() - a.GetClass());
                }

                if ((b.GetRecordGrade() - a.GetRecordGrade()) != 0)
                {
                    return (b.GetRecordGrade() - a.GetRecordGrade());
                }

                // Table id is the only ascending key, so for equal class and grade the lower id
                // comes first. For example, ids 5 and 8 give 5 - 8 = -3, which places 5 first.
                if ((a.GetTableId() - b.GetTableId()) != 0)
                {
                    return (a.GetTableId() - b.GetTableId());
                }

                if ((b.GetCurrentLevel() - a.GetCurrentLevel()) != 0)
                {
                    return (b.GetCurrentLevel() - a.GetCurrentLevel());
                }

                return 0;
            }
        }

        /// <summary>
        /// Same order as Compare_ExpeditionDisplay, with one extra key after the job-record key:
        /// guardians that satisfy the given condition come before those that do not.
        /// </summary>
        private sealed class Compare_ExpeditionDisplayWithConditions : IComparer<A.Guardian>
        {
            UI_Expedition_GuardianCondition condition;

            public Compare_ExpeditionDisplayWithConditions(UI_Expedition_GuardianCondition con)
            {
                condition = con;
            }

            public int Compare(A.Guardian a, A.Guardian b)
            {
                int history_sort_order_a = ((A.GuardianJobs.GetInstance().FindJob(a.GetGuardianUid()) != null) ? -1 : 0);
                int history_sort_order_b = ((A.GuardianJobs.GetInstance().FindJob(b.GetGuardianUid()) != null) ? -1 : 0);

                if (history_sort_order_a != history_sort_order_b)
                {
                    return (history_sort_order_b - history_sort_order_a);
                }

                // Matching guardians get 0 and non-matching ones get 1, so the subtraction puts
                // matches first. For example, a matching and b not matching gives 0 - 1 = -1, so a
                // sorts before b.
                int matched_order_a = ((condition.IsConditionMatchedCase(a)) ? 0 : 1);
                int matched_order_b = ((condition.IsConditionMatchedCase(b)) ? 0 : 1);

                if (matched_order_a != matched_order_b)
                {
                    return (matched_order_a - matched_order_b);
                }

                if ((b.GetClass() - a.GetClass()) != 0)
                {
                    return (b.GetClass() - a.GetClass());
                }

                if ((b.GetRecordGrade() - a.GetRecordGrade()) != 0)
                {
                    return (b.GetRecordGrade() - a.GetRecordGrade());
                }

                if ((a.GetTableId() - b.GetTableId()) != 0)
                {
                    return (a.GetTableId() - b.GetTableId());
                }

                if ((b.GetCurrentLevel() - a.GetCurrentLevel()) != 0)
                {
                    return (b.GetCurrentLevel() - a.GetCurrentLevel());
                }

                return 0;
            }
        }

        /// <summary>
        /// Orders friend guardians using the user's expedition records, looked up by GetAccountId and GetAccountType.
        /// </summary>
        private sealed class Compare_ExpeditionForFriendGuardians : IComparer<A.FriendGuardians.FriendGuardian>
        {
            /// <summary>
            /// Expedition records of the user. Each comparison looks up both friends here, and
            /// parses end_time for each record found, so these lookups run once per comparison
            /// during the sort.
            /// </summary>
            A.GuardianExpedition user_expedition_info;

            public Compare_ExpeditionForFriendGuardians(A.GuardianExpedition info)
            {
                user_expedition_info = info;
            }

            public int Compare(A.FriendGuardians.FriendGuardian a, A.FriendGuardians.FriendGuardian b)
            {
                A.GuardianExpedition.FriendGuardianOnMission exp_a = user_expedition_info.FindFriendGuardianOnMission(a.GetAccountId(), a.GetAccountType());
                A.GuardianExpedition.FriendGuardianOnMission exp_b = user_expedition_info.FindFriendGuardianOnMission(b.GetAccountId(), b.GetAccountType());

                // A friend whose record end_time is later than server time gets 0 and sorts after
                // friends with no record or an expired one. end_time must be parseable by
                // DateTime.Parse, or it throws FormatException during the sort.
                int history_sort_order_a = ((exp_a != null && System.DateTime.Parse(exp_a.end_time) > UI_Expedition.GetServedUtcTime()) ? 0 : 1);
                int history_sort_order_b = ((exp_b != null && System.DateTime.Parse(exp_b.end_time) > UI_Expedition.GetServedUtcTime()) ? 0 : 1);

                if (history_sort_order_a != history_sort_order_b)
                {
                    return (history_sort_order_b - history_sort_order_a);
                }

                // Among friends with the same record state, the order falls through to the same
                // class, grade, table id and level keys as the own-guardian comparers.
                if ((b.GetClass() - a.GetClass()) != 0)
                {
                    return (b.GetClass() - a.GetClass());
                }

                if ((b.GetRecordGrade() - a.GetRecordGrade()) != 0)
                {
                    return (b.GetRecordGrade() - a.GetRecordGrade());
                }

                if ((a.GetTableId() - b.GetTableId()) != 0)
                {
                    return (a.GetTableId() - b.GetTableId());
                }

                if ((b.GetCurrentLevel() - a.GetCurrentLevel()) != 0)
                {
                    return (b.GetCurrentLevel() - a.GetCurrentLevel());
                }

                return 0;
            }
        }

        /// <summary>
        /// Friend-guardian order with the condition key added: the active-record key first, then
        /// friends that match the condition before the rest, then class, grade, table id and level.
        /// </summary>
        private sealed class Compare_ExpeditionForFriendGuardiansWithConditions : IComparer<A.FriendGuardians.FriendGuardian>
        {
            UI_Expedition_GuardianCondition condition;
            A.GuardianExpedition user_expedition_info;

            public Compare_ExpeditionForFriendGuardiansWithConditions(A.GuardianExpedition info, UI_Expedition_GuardianCondition con)
            {
                user_expedition_info = info;
                condition = con;
            }

            public int Compare(A.FriendGuardians.FriendGuardian a, A.FriendGuardians.FriendGuardian b)
            {
                A.GuardianExpedition.FriendGuardianOnMission exp_a = user_expedition_info.FindFriendGuardianOnMission(a.GetAccountId(), a.GetAccountType());
                A.GuardianExpedition.FriendGuardianOnMission exp_b = user_expedition_info.FindFriendGuardianOnMission(b.GetAccountId(), b.GetAccountType());

                int history_sort_order_a = ((exp_a != null && System.DateTime.Parse(exp_a.end_time) > UI_Expedition.GetServedUtcTime()) ? 0 : 1);
                int history_sort_order_b = ((exp_b != null && System.DateTime.Parse(exp_b.end_time) > UI_Expedition.GetServedUtcTime()) ? 0 : 1);

                if (history_sort_order_a != history_sort_order_b)
                {
                    return (history_sort_order_b - history_sort_order_a);
                }

                // The friend entry is cast to A.Guardian to test the condition, the same cast
                // AttachFriendCategoriedGuardians uses.
                int matched_order_a = ((condition.IsConditionMatchedCase((A.Guardian)a)) ? 0 : 1);
                int matched_order_b = ((condition.IsConditionMatchedCase((A.Guardian)b)) ? 0 : 1);

                if (matched_order_a != matched_order_b)
                {
                    return (matched_order_a - matched_order_b);
                }

                if ((b.GetClass() - a.GetClass()) != 0)
                {
                    return (b.GetClass() - a.GetClass());
                }

                if ((b.GetRecordGrade() - a.GetRecordGrade()) != 0)
                {
                    return (b.GetRecordGrade() - a.GetRecordGrade());
                }

                if ((a.GetTableId() - b.GetTableId()) != 0)
                {
                    return (a.GetTableId() - b.GetTableId());
                }

                if ((b.GetCurrentLevel() - a.GetCurrentLevel()) != 0)
                {
                    return (b.GetCurrentLevel() - a.GetCurrentLevel());
                }

                return 0;
            }
        }

        /// <summary>
        /// Condition set the board was last built for, compared by CompairConditionChange.
        /// RefreshItem sets it to null so that the next Refresh always rebuilds. The initial empty
        /// dictionary makes a first Refresh with no selected condition skip the rebuild.
        /// </summary>
        private Dictionary<int, int> cur_conditions = new Dictionary<int, int>();

        //UI_Guardian_Desc_Guardian 컴포넌트 재활용
        public UI_Guardian_Desc_Guardian guardian_desc;

        public TelteLor.UI.MeshSprite ms_select_slot;

        public Transform loading;
        
        /// <summary>
        /// True only when the singleton already exists and its object is active. Unlike the
        /// instance property, it never loads the prefab.
        /// </summary>
        public static bool IsVisible()
        {
            if (_instance == null)
                return false;

            if (_instance.gameObject.activeSelf)
                return true;

            return false;
        }

        /// <summary>
        /// Lazily loads the ui/UI_Expedition_Select prefab from Resources, attaches it to the
        /// camera and sends InitSingleton, which binds callbacks and leaves the object inactive
        /// until Show. If the loaded object has no UI_Expedition_Select component, _instance stays
        /// null and null is returned.
        /// </summary>
        public static UI_Expedition_Select instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject aa = GameObject.Instantiate( Resources.Load("ui/UI_Expedition_Select", typeof(GameObject))) as GameObject;

                    _instance = aa.GetComponent<UI_Expedition_Select>();
                    if (_instance != null)
                    {
                        MainUI_AttachData.AttachToCamera(_instance);
                        _instance.name = "UI_Expedition_Select";
                        // Activated before SendMessage, which Unity does not deliver to inactive
                        // objects; InitSingleton deactivates it again.
                        aa.SetActive(true);
                        _instance.SendMessage("InitSingleton");
                    }
                }
                
                return _instance;
            }
        }

        /// <summary>
        /// With true, it deactivates the object, so IsVisible then returns false; with false, the
        /// object stays active.
        /// </summary>
        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
                gameObject.SetActive(false);
        }


        /// <summary>
        /// Mission the board is showing. RefreshItem sets it, and RefreshTime, RefreshCurItem and
        /// OnBtnSelect read it; RefreshTime and OnBtnSelect dereference it without a null check.
        /// </summary>
        UI_Expedition_Item selected_mission_item;
        /// <summary>
        /// Opens the popup only once: an active screen returns early, so the input layer is raised
        /// once per opening. This LayerUp is paired with the LayerDown in OnBtnClose.
        /// </summary>
        void Show()
        {
            if (gameObject.activeSelf)
                return;

            TelteLor.InputModule.LayerUp();
            TelteLor.UI.BaseControl.SetInputLayer(transform, TelteLor.InputModule.layer);

            gameObject.SetActive(true);
            popup.FadeIn();
        }

        public override void Update()
        {
            base.Update();
           
            // The zero check keeps RefreshTime from running while no countdown is scheduled, which
            // includes the time before any mission is set.
            if (this._next_update_time != 0 && this._next_update_time <= Time.time)
            {
                RefreshTime();
            }
        }

        /// <summary>
        /// Updates the remaining-time subtitle of the selected mission and schedules the next
        /// update. Missions of type 3, missing mission data, or a user mission not in state 2 hide
        /// the subtitle and stop the countdown.
        /// </summary>
        void RefreshTime()
        {
            if (null == this.selected_mission_item.MissionRef 
                || this.selected_mission_item.MissionRef.type == 3)
            {
                this._next_update_time = 0;
                txt_subtitle.gameObject.SetActive(false);
                return;
            }

            if(null == this.selected_mission_item.UserMission || this.selected_mission_item.UserMission.state != 2)			  //2:진행중
            {
                this._next_update_time = 0;
                txt_subtitle.gameObject.SetActive(false);
                return;
            }

            System.DateTime now_utc_time = UI_Expedition.GetServedUtcTime();
            // end_time is parsed with DateTime.Parse on every tick, so a value it cannot parse
            // throws FormatException from Update.
            System.DateTime end_utc_time = System.DateTime.Parse(this.selected_mission_item.UserMission.end_time);

            // Once the server time passes end_time, the screen closes itself instead of showing a
            // negative time.
            if (now_utc_time > end_utc_time)
            {
                this._next_update_time = 0;
                OnBtnClose(null);
            }
            else
            {
                // For example, a server time of 11:58:30 and an end_time of 12:00:00 give t = 00:01:30,
                // and the text is refreshed again one second later.
                System.TimeSpan t = end_utc_time - now_utc_time;

                // Types 2 and 1 use different text keys with the same formatted time. Any other
                // type clears the text while the countdown keeps running.
                if (this.selected_mission_item.MissionRef.type == 2)
                {
                    this.txt_subtitle.SetText(TelteLor.UI.MultiLangTable.GetString("EXPEITION_MISSION_RESET_TIME_DISCOVERY", A.ScheduledEvent.FormatRemainTime(t)));
                }
                else if (this.selected_mission_item.MissionRef.type == 1)
                {
                    this.txt_subtitle.SetText(TelteLor.UI.MultiLangTable.GetString("EXPEITION_MISSION_RESET_TIME", A.ScheduledEvent.FormatRemainTime(t)));
                }
                else
                {
                    this.txt_subtitle.SetText(string.Empty);
                }

                this._next_update_time = Time.time + 1f;
            }
        }

        /// <summary>
        /// Runs once, through SendMessage from the instance getter. It hides the row templates that
        /// the pool spawns from, the description panel and the selection marker. It binds the close
        /// and select buttons by method name, so renaming OnBtnClose or OnBtnSelect breaks those
        /// callbacks.
        /// </summary>
        void InitSingleton()
        {
            btn_close.SetCallback(gameObject, "OnBtnClose");
          
            row_source.gameObject.SetActive(false);
            row_sep_source.gameObject.SetActive(false);
            guardian_desc.gameObject.SetActive(false);
            guardian_desc.guardian_help.gameObject.SetActive(false);
            
            guardian_desc.btn_select_matrial.SetCallback(gameObject, "OnBtnSelect");

            ms_select_slot.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Clears the bundle's guardian slot, drops any current selection and description panel,
        /// lowers the input layer raised by Show and fades out. RefreshTime also calls it once the
        /// mission time has passed.
        /// </summary>
        public void OnBtnClose(TelteLor.UI.ButtonControl b)
        {
            this.bundle.ClearGuardianSlot();
            OnSameSlotClicked();
            TelteLor.InputModule.LayerDown();
            this.popup.FadeOut();
        }

        /// <summary>
        /// If no mission has been selected yet, RefreshItem returns at once on the null.
        /// </summary>
        public void RefreshCurItem()
        {
            RefreshItem(selected_mission_item);
        }

        /// <summary>
        /// Rows go back to the pool instead of being destroyed, matching MakeNewRow and
        /// MakeNewSepratRow, which spawn them from it.
        /// </summary>
        public override void DeleteItem(TelteLor.UI.ScrollBoardItem item)
        {
            TelteLor.Scene.Pool.Despawn(item.transform);
        }

        /// <summary>
        /// Switches to a mission: stores it, clears the board, sets up the bundle, starts the
        /// countdown when a user mission exists and sets the title by expedition type. It builds no
        /// guardian rows; it only resets cur_conditions so that the next Refresh rebuilds them.
        /// </summary>
        public void RefreshItem(UI_Expedition_Item item)
        {
            if (item == null)
                return;

            // Null makes CompairConditionChange report a change on the next Refresh, whatever
            // condition is then selected.
            this.cur_conditions = null;

            this.selected_mission_item = item;
            this.guardian_desc.guardian_help.gameObject.SetActive(false);

            HideItem(new Component[] { guardian_desc, ms_select_slot });
            RemoveAllItems();
            
            bundle.Setup(item);
            // Without a user mission, the subtitle's visibility is left as it was and no countdown
            // starts.
            if (item.UserMission != null)
            {
                this.txt_subtitle.gameObject.SetActive(true);
                RefreshTime();
            }

            // Types other than 1, 2 and 3 leave the previous title text in place.
            switch (item.expedition_type)
            {
                case 2:
                    this.txt_title.SetText(TelteLor.UI.MultiLangTable.GetString("EXPEDITION_DISCOVERY"));
                    break;
                case 1:
                    this.txt_title.SetText(TelteLor.UI.MultiLangTable.GetString("EXPEDITION_EXPLORATION"));
                    break;
                case 3:
                    this.txt_title.SetText(TelteLor.UI.MultiLangTable.GetString("EXPEDITION_OCCUPATION"));
                    break;
            }
            
        }


        #region public method
        /// <summary>
        /// Null items are ignored before anything opens. When the screen is already open, Show
        /// returns early but RefreshItem still switches the content.
        /// </summary>
        public void Show(UI_Expedition_Item item)
        {
            if (item == null)
                return;

            Show();
            RefreshItem(item);
        }

        public UI_Expedition_Item SelectedMissionItem()
        {
            return selected_mission_item;
        }


        #endregion

        /// <summary>
        /// Stores new_con as the current condition set and reports whether it differs from the
        /// previous one. Null and empty count as the same empty set. Sets of equal size are
        /// compared key by key; for example, {1:2, 3:4} against {1:2, 3:5} differs on key 3 and
        /// returns true. The new dictionary is stored by reference.
        /// </summary>
        bool CompairConditionChange(Dictionary<int, int> new_con)
        {
            bool changed = false;

            // First call after RefreshItem: it always reports a change, and a null argument
            // becomes a fresh empty set.
            if (cur_conditions == null)
            {
                if (new_con == null)
                    cur_conditions = new Dictionary<int, int>();
                else
                    cur_conditions = new_con;

                changed = true;
            }
            else if (new_con == null || new_con.Count == 0)
            {
                if (cur_conditions.Count == 0)
                {
                    changed = false;
                }
                else
                {
                    cur_conditions = new Dictionary<int, int>();
                    changed = true;
                }
            }
            else if (cur_conditions.Count != new_con.Count)
            {
                cur_conditions = new_con;
                changed = true;
            }
            else
            {
                foreach (KeyValuePair<int, int> kv in cur_conditions)
                {
                    int value;
                    if (!new_con.TryGetValue(kv.Key, out value) || value != kv.Value)
                    {
                        changed = true;
                        break;
                    }
                }

                if (changed)
                    cur_conditions = new_con;
            }

            return changed;
        }

        /// <summary>
        /// Rebuilds the board only when the bundle's selected-slot condition has changed since the
        /// last build. The rebuild clears the rows and shows the loading indicator, then leaves the
        /// rest to RefreshGuardians.
        /// </summary>
        public void Refresh()
        {
            if (bundle.GetSelectedSlotCondition() == null)
            {
                if (!CompairConditionChange(null))
                    return;
            }
            else
            {
                if (!CompairConditionChange(bundle.GetSelectedSlotCondition().Conditions))
                    return;
            }

            HideItem(new Component[] { guardian_desc, ms_select_slot });
            RemoveAllItems();

            this.loading.gameObject.SetActive(true);

            StartCoroutine(RefreshGuardians());

        }


        /// <summary>
        /// Collects the player's guardians, skipping those on an active job expedition and stopping
        /// at the stringdata.PCDATA.rua count, and copies each friend assist guardian. Both lists
        /// are sorted and built into rows in the same frame. The loading indicator is hidden after
        /// waiting for the end of that frame.
        /// </summary>
        IEnumerator RefreshGuardians()
        {
            A.GuardianJobs mst = A.GuardianJobs.GetInstance();
            A.PlayerCharacter pcdata = UI_Stage_Deck_Select.GetPCData();

            A.GuardianExpedition expedition_info = UI_Expedition.instance.GetUserGuardianExpeditionInfo();

            List<A.Guardian> guardians = new List<A.Guardian>();

            List<A.FriendGuardians.FriendGuardian> friends = new List<A.FriendGuardians.FriendGuardian>();

            // Server time is read once, so every guardian in this pass is judged against the same
            // instant.
            System.DateTime ServedUtcTime = UI_Expedition.GetServedUtcTime();

            foreach (var item in pcdata.guardians_by_uid)
            {

                // The loop stops as soon as the list holds stringdata.PCDATA.rua entries, before
                // the next guardian is looked at.
                if (guardians.Count == stringdata.PCDATA.rua)
                    break;

                A.Guardian guardian = item.Value.guardian;
                if (null == guardian)
                {
                    continue;
                }

                // A guardian is left out only when all three hold: FindJob has a record for it, GetClass is
                // positive, and its expedition end_time time is still later than the server time
                // captured once above.
                if (null != mst.FindJob(guardian.GetGuardianUid()) && guardian.GetClass()>0)
                {
                    A.GuardianExpedition.GuardianOnMission guardianExp=expedition_info.FindGuardianOnMission(guardian.GetGuardianUid());
                    if (null != guardianExp){
                        if(System.DateTime.Parse(guardianExp.end_time) > ServedUtcTime)
                        {
                            continue;
                        }
                    }
                }

                // The board holds new A.Guardian objects built from ToRecord, not the entries of
                // guardians_by_uid.
                guardians.Add(new A.Guardian(guardian.ToRecord()));
            }

            Debug.Log("<color=magenta>GUARDIAN COUNT::::: </color><color=red>" + guardians.Count + "</color>");


            // A null result leaves the friend list empty, and AttachFriendCategoriedGuardians then
            // adds no friend section.
            A.AssistGuardians assist_guardians = DataCenter.Friend_AssistList_Get2.instance.DataResult(-1);

            if (null != assist_guardians)
            {
                for (int i = 0; i < assist_guardians.count; ++i)
                {

                    A.FriendGuardians.FriendGuardian friend_list = assist_guardians.GetGuardian(i);

                    if (null == friend_list)
                        continue;

                    friends.Add(new A.FriendGuardians.FriendGuardian(friend_list));
                }
            }

            guardians.Sort(new Compare_ExpeditionDisplay());
            friends.Sort(new Compare_ExpeditionForFriendGuardians(expedition_info));

            this.BuildGuardian(guardians, friends);

            // All rows exist before this yield; the wait only delays hiding the loading indicator
            // until the end of the frame.
            yield return new WaitForEndOfFrame();

            this.loading.gameObject.SetActive(false);
        }


        /// <summary>
        /// Lays out the owned section and then the friend section into one row list, and hands it
        /// to the scroll board through items. The touch and lookup methods iterate over items.
        /// </summary>
        void BuildGuardian(List<A.Guardian> guardians, List<A.FriendGuardians.FriendGuardian> friends)
        {
            List<UI_Expedition_Guardian_row> rows = new List<UI_Expedition_Guardian_row>();

            AttachCategoriedGuardians(ref rows, "COMMON_OWNED_GUARDIAN", guardians.ToArray());

            AttachFriendCategoriedGuardians(ref rows, friends.ToArray());

            items = rows.ToArray();
        }

        /// <summary>
        /// Spawns a section header row from the pool, attaches it under scroll_root, and shows the
        /// title text key with the count string.
        /// </summary>
        UI_Expedition_Guardian_row MakeNewSepratRow(string title, string count)
        {
            GameObject row = ((Transform)TelteLor.Scene.Pool.Spawn(row_sep_source.transform)).gameObject as GameObject;
            row.gameObject.SetActive(true);
            TelteLor.Scene.ChildAttachData.AttachToParent(this.scroll_root, row);
            UI_Expedition_Guardian_row _r = row.GetComponent<UI_Expedition_Guardian_row>();
            _r.txt_name.text_id = title;

            _r.txt_count.SetText(count);
            _r.owner = this;
            return _r;
        }

        /// <summary>
        /// Spawns an empty guardian row from the pool. owner lets its slots reach this board, as
        /// OnSelChange does through cur_selected_slot.owner.
        /// </summary>
        UI_Expedition_Guardian_row MakeNewRow()
        {
            GameObject row = ((Transform)TelteLor.Scene.Pool.Spawn(row_source.transform)).gameObject as GameObject;
            row.gameObject.SetActive(true);
            TelteLor.Scene.ChildAttachData.AttachToParent(this.scroll_root, row);
            UI_Expedition_Guardian_row _r = row.GetComponent<UI_Expedition_Guardian_row>();
            _r.owner = this;
            return _r;
        }

        /// <summary>
        /// Returns the guardian uids of an expedition deck without its first four entries, or an
        /// empty list when the deck is missing. A deck with fewer than four entries makes
        /// RemoveRange throw ArgumentException.
        /// </summary>
        List<long> GetPlayerDeckGuardian(int deck_group_id)
        {
            List<long> deck_seq = new List<long>();

            A.PlayerCharacter pcdata = UI_Stage_Deck_Select.GetPCData();
            A.SkillSlotData deckdata = pcdata.GetSlotSets();

            List<long> _dk = deckdata.GetExpeditionDeck(deck_group_id);

            if (null != _dk)
            {
                deck_seq.AddRange(deckdata.GetExpeditionDeck(deck_group_id).ToArray());       //array instance create
                deck_seq.RemoveRange(0, 4);                                     //remove min element(remove slot)
            }

            return deck_seq;
        }


        /// <summary>
        /// Adds a header and the slot rows for owned guardians and decides each slot's state. An
        /// empty array adds nothing, not even the header.
        /// </summary>
        void AttachCategoriedGuardians(ref List<UI_Expedition_Guardian_row> row, string title, A.Guardian[] categoried_guardians)
        {
            if (categoried_guardians == null)
                return;

            if (categoried_guardians.Length > 0)
            {
                A.GuardianExpedition info = UI_Expedition.instance.GetUserGuardianExpeditionInfo();

                // With a condition selected, the header shows matched over total; for example, 3
                // of 10 matching gives "3/10". Without a condition it shows only the total, "10".
                string cnt_str;
                if (bundle.GetSelectedSlotCondition() != null)
                {
                    int cnt = 0;
                    UI_Expedition_GuardianCondition con = bundle.GetSelectedSlotCondition();
                    foreach (A.Guardian g in categoried_guardians)
                    {
                        if (con.IsConditionMatchedCase(g))
                        {
                            ++cnt;
                        }
                    }
                    cnt_str = string.Format("{0}/{1}", cnt.ToString(), categoried_guardians.Length.ToString());
                }
                else
                {
                    cnt_str = categoried_guardians.Length.ToString();
                }
                

                UI_Expedition_Guardian_row r = MakeNewSepratRow(title, cnt_str);
                row.Add(r);
                int count = 0;

                List<long> deck_seq = GetPlayerDeckGuardian(field_default_deck_group_id);

                UI_Expedition_GuardianCondition con2 = bundle.GetSelectedSlotCondition();

                // Slots are filled left to right, and a new row starts when the current one is
                // full. With 5 slots per row and 12 guardians, this makes three rows, and the last
                // one uses 2 slots.
                UI_Expedition_Guardian_row cur_row = null;
                foreach (A.Guardian g in categoried_guardians)
                {
                    if (cur_row == null || cur_row.slots.Length <= count)
                    {
                        cur_row = MakeNewRow();
                        count = 0;

                        row.Add(cur_row);
                    }

                    cur_row.slots[count].Setup(g);

                    // Default-deck guardians get the deck tag on ms_leaved, unless Setup has
                    // already made ms_leaved visible, in which case that marker is kept.
                    if (deck_seq.Contains(g.GetGuardianUid()))
                    {
                        if (!cur_row.slots[count].ms_leaved.gameObject.activeSelf)
                        {
                            cur_row.slots[count].ms_leaved.gameObject.SetActive(true);
                            cur_row.slots[count].ms_leaved.SetTexture(tx_deck_registered_tag);
                        }
                    }


                    // Locked slots keep their state. Otherwise the order of checks sets the
                    // priority: registered in the bundle gives Selected, a still-running
                    // expedition gives Maintenance, and then the condition gives UnMatched or
                    // Common.
                    if (cur_row.slots[count].State != UI_Expedition_GuardianSlot.SlotState.Locked)
                    {
                        A.GuardianExpedition.GuardianOnMission guardianExp = info.FindGuardianOnMission(g.GetGuardianUid());
                        if (bundle.IsRegister(g))
                        {
                            cur_row.slots[count].State = UI_Expedition_GuardianSlot.SlotState.Selected;
                        }
                        else
                        {
                            // Guardians reach this branch with a running expedition when
                            // RefreshGuardians kept them because FindJob had no record or GetClass
                            // was not positive. The end time and the state to use afterwards go to
                            // SetupTimeToCommon.
                            if (guardianExp != null && System.DateTime.Parse(guardianExp.end_time) > UI_Expedition.GetServedUtcTime())
                            {
                                cur_row.slots[count].State = UI_Expedition_GuardianSlot.SlotState.Maintenance;
                                System.DateTime maintenance_time = System.DateTime.Parse(guardianExp.end_time);
                                if (con2 != null && !con2.IsConditionMatchedCase(g))
                                {
                                    cur_row.slots[count].SetupTimeToCommon(maintenance_time, UI_Expedition_GuardianSlot.SlotState.UnMatched);
                                }
                                else
                                {
                                    cur_row.slots[count].SetupTimeToCommon(maintenance_time, UI_Expedition_GuardianSlot.SlotState.Common);
                                }
                            }
                            else if (con2 != null && !con2.IsConditionMatchedCase(g))
                            {
                                cur_row.slots[count].State = UI_Expedition_GuardianSlot.SlotState.UnMatched;
                            }
                            else
                            {
                                cur_row.slots[count].State = UI_Expedition_GuardianSlot.SlotState.Common;
                            }
                        }
                    }

                    ++count;
                }



                // Unused slots in the last row are hidden; in the 12-guardian example, these are
                // slots 2 to 4 of the third row.
                if (cur_row != null)
                {
                    for (; count < cur_row.slots.Length; ++count)
                    {
                        cur_row.slots[count].gameObject.SetActive(false);
                    }
                }
            }

        }


        /// <summary>
        /// Adds the friend header, showing only the total count, and one slot per friend assist
        /// guardian, filling rows the same way as the owned section.
        /// </summary>
        void AttachFriendCategoriedGuardians(ref List<UI_Expedition_Guardian_row> row, A.FriendGuardians.FriendGuardian[] friends)
        {
            if (friends == null)
                return;

            if (friends.Length > 0)
            {
                A.GuardianExpedition info = UI_Expedition.instance.GetUserGuardianExpeditionInfo();
                UI_Expedition_GuardianCondition con = bundle.GetSelectedSlotCondition();
                UI_Expedition_Guardian_row r = MakeNewSepratRow("DECK_SELECT_STA_FRIEND_GUARDIAN", friends.Length.ToString());
                row.Add(r);
                int count = 0;
                UI_Expedition_Guardian_row cur_row = null;
                foreach (A.FriendGuardians.FriendGuardian g in friends)
                {
                    if (cur_row == null || cur_row.slots.Length <= count)
                    {
                        cur_row = MakeNewRow();
                        count = 0;

                        row.Add(cur_row);
                    }

                    cur_row.slots[count].SetupFriend(g);

                    A.GuardianExpedition.FriendGuardianOnMission expData = info.FindFriendGuardianOnMission(g.GetAccountId(), g.GetAccountType());
                    
                    // Any expedition record for the friend locks the slot, whether or not its end_time
                    // time has passed. Only friends with no record are tested against the
                    // condition.
                    if(expData ==null)
                    {
                        if (con != null && !con.IsConditionMatchedCase((A.Guardian)g))
                        {
                            cur_row.slots[count].State = UI_Expedition_GuardianSlot.SlotState.UnMatched;
                        }
                        else
                        {
                            cur_row.slots[count].State = UI_Expedition_GuardianSlot.SlotState.Common;
                        }
                    }
                    else
                    {
                        cur_row.slots[count].State = UI_Expedition_GuardianSlot.SlotState.Locked;

                        if (con != null && !con.IsConditionMatchedCase((A.Guardian)g))
                        {
                            cur_row.slots[count].SetupTimeToCommon(System.DateTime.Parse(expData.end_time), UI_Expedition_GuardianSlot.SlotState.UnMatched);
                        }
                        else
                        {
                            cur_row.slots[count].SetupTimeToCommon(System.DateTime.Parse(expData.end_time), UI_Expedition_GuardianSlot.SlotState.Common);
                        }
                    }

                    ++count;
                }

                if (cur_row != null)
                {
                    for (; count < cur_row.slots.Length; ++count)
                    {
                        cur_row.slots[count].gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Slot currently pressed. OnTouchDown replaces it and OnTouchUp releases it, so at most
        /// one slot shows the pressed look.
        /// </summary>
        UI_Expedition_GuardianSlot down_item;


        /// <summary>
        /// Finds the slot whose collider is col_start and presses it. Touches outside the clipper,
        /// or on an empty board, are ignored. Only the first matching slot is pressed.
        /// </summary>
        protected override void OnTouchDown()
        {
            if (items == null)
                return;

            if (!this.clipper.IsTouchInside(first_touch))
                return;

            if (down_item != null)
            {
                down_item.OnUp();
                down_item = null;
            }

            // The cast holds because BuildGuardian stores a UI_Expedition_Guardian_row array in
            // items.
            UI_Expedition_Guardian_row[] rows = (UI_Expedition_Guardian_row[])items;
            foreach (UI_Expedition_Guardian_row r in rows)
            {
                foreach (UI_Expedition_GuardianSlot r2 in r.slots)
                {
                    if (r2.col == this.col_start)
                    {
                        r2.OnDown();
                        down_item = r2;
                        break;
                    }
                }
                if (down_item != null)
                    break;
            }
        }

        protected override void OnTouchUp()
        {
            if (down_item != null)
            {
                down_item.OnUp();
                down_item = null;
            }
        }


        /// <summary>
        /// Handles a click only when the collider under the touch is the same col_start the press
        /// started on. The clicked slot is then routed by its state, and the method returns after
        /// the first slot whose collider matches.
        /// </summary>
        protected override void Process_ItemClick( TelteLor.TouchData touch )
        {
            if (items == null)
                return;

            if (!this.clipper.IsTouchInside(touch))
                return;

            Collider c = TelteLor.InputModule.HitCollider(touch.pos);

            if (this.col_start == null || c != this.col_start)
                return;

            foreach (UI_Expedition_Guardian_row r in items)
            {
                foreach (UI_Expedition_GuardianSlot r2 in r.slots)
                {
                    if (r2.col == c)
                    {
                        // Clicking the slot that is already selected closes the description
                        // instead of reopening it.
                        if (r2 == this.cur_selected_slot)
                        {
                            OnSameSlotClicked();
                        }
                        else
                        {

                            // A locked own guardian shows the job notice built from its FindJob
                            // record. A locked friend can still be opened, so its details and the
                            // select button stay reachable.
                            if (r2.State == UI_Expedition_GuardianSlot.SlotState.Locked)
                            {
                                if (!r2.IsFriendGuardian)
                                {
                                    GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(
                                        A.Guardian.GetOnJobNotice(A.GuardianJobs.GetInstance().FindJob(r2.guardian.GetGuardianUid())));
                                }
                                else
                                {
                                    OnSelChange(r2);
                                }

                            }
                            else if (r2.State == UI_Expedition_GuardianSlot.SlotState.Selected)
                            {
                                GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(TelteLor.UI.MultiLangTable.GetString("WARNING_GUARDIAN_ALEADY_REGISTERED_MISSION"));
                            }
                            else if (r2.State == UI_Expedition_GuardianSlot.SlotState.UnMatched)
                            {
                                GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(TelteLor.UI.MultiLangTable.GetString("WARNING_GUARDIAN_UNMATCHED_CONDITION"));
                            }
                            else
                            {
                                // Common and Maintenance slots, and any other state, open the
                                // description; Maintenance is handled later, in OnBtnSelect.
                                OnSelChange(r2);
                            }
                        }

                        return;
                    }
                }
            }
        }

        
        /// <summary>
        /// Clears the current selection by moving the marker back under scroll_root and hiding it.
        /// When a slot was selected, it also detaches and hides the description panel and asks the
        /// board to scroll back to that slot's row. With nothing selected, only the marker is
        /// reset.
        /// </summary>
        public void OnSameSlotClicked()
        {
            this.ms_select_slot.transform.parent = this.scroll_root.transform;          //parent reset
            this.ms_select_slot.transform.localPosition = Vector3.zero;                 //position reset
            this.ms_select_slot.gameObject.SetActive(false);                            //hide

            if (this.cur_selected_slot != null)
            {

                this.cur_selected_slot.owner.DetachDesc();

                this.guardian_desc.transform.parent = this.scroll_root;                     //parent reset
                this.guardian_desc.gameObject.SetActive(false);                             //hide

                force_scroll_to_item = selected_item;
                force_scroll_to_top = true;

                selected_item = null;
                cur_selected_slot = null;
            }
        }

        /// <summary>
        /// Slot whose description is open, or null when none is. OnBtnSelect and PostSelect act on
        /// it.
        /// </summary>
        UI_Expedition_GuardianSlot cur_selected_slot;
        /// <summary>
        /// Moves the selection to new_select and closes the previous description. It then places
        /// the marker under the new slot's row at the slot's local position, fills and attaches the
        /// description, and scrolls to that row. Slots already in Selected state are ignored.
        /// </summary>
        public void OnSelChange(UI_Expedition_GuardianSlot new_select)
        {
            if (new_select.State == UI_Expedition_GuardianSlot.SlotState.Selected)
                return;

            if (this.cur_selected_slot != null)
            {

                this.cur_selected_slot.owner.DetachDesc();
                this.guardian_desc.gameObject.SetActive(false);

                this.cur_selected_slot = null;
            }

            this.cur_selected_slot = new_select;

            this.ms_select_slot.transform.parent = this.cur_selected_slot.owner.transform;
            this.ms_select_slot.transform.localPosition = this.cur_selected_slot.transform.localPosition;
            this.ms_select_slot.gameObject.SetActive(true);                //show

            guardian_desc.Setup(new_select);
            this.cur_selected_slot.owner.AttachDesc(this.guardian_desc);

            this.selected_item = this.cur_selected_slot.owner;
            force_scroll_to_item = this.selected_item;
            force_scroll_to_top = true;
        }

        
        /// <summary>
        /// Looks up a guardian's slot by uid; a null guardian, or a uid with no slot, gives null.
        /// </summary>
        public UI_Expedition_GuardianSlot FindGuardianSlot(A.Guardian g)
        {
            if (g == null)
                return null;

            return FindGuardianSlot(g.GetGuardianUid());
        }

        /// <summary>
        /// Linear scan over every slot of every row, checking each slot's own guardian first and
        /// then its friend entry.
        /// </summary>
        UI_Expedition_GuardianSlot FindGuardianSlot(long uid)
        {
            if (items != null)
            {
                foreach (TelteLor.UI.ScrollBoardItem r in items)
                {
                    UI_Expedition_Guardian_row v = (UI_Expedition_Guardian_row)r;

                    if (v != null && v.slots != null && v.slots.Length > 0)
                    {
                        foreach (UI_Expedition_GuardianSlot _v in v.slots)
                        {
                            if (_v.guardian != null)
                            {
                                if (_v.guardian.GetGuardianUid() == uid)
                                {
                                    return _v;
                                }
                            }

                            // Friend slots are matched by the GetGuardianUid of the friend entry cast to
                            // A.Guardian. The first slot found is returned.
                            if (_v.friends != null)
                            {
                                if (((A.Guardian)_v.friends).GetGuardianUid() == uid)
                                {
                                    return _v;
                                }
                            }                            
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Button handler of the description panel. It blocks selection for a running mission and
        /// sends Maintenance guardians to the maintenance-clear popup. It asks for confirmation
        /// before using a default-deck guardian, and otherwise calls PostSelect directly. Without a
        /// selected slot, it shows a notice.
        /// </summary>
        void OnBtnSelect(TelteLor.UI.ButtonControl b)
        {
            if (this.selected_mission_item.IsRunning)
            {
                GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(TelteLor.UI.MultiLangTable.GetString("WARNING_ALREADY_ACCEPTED_MISSION"));
                return;
            }

            if (this.cur_selected_slot != null)
            {

                if (cur_selected_slot.State == UI_Expedition_GuardianSlot.SlotState.Maintenance)
                {
                    Popup.UI_Popup_ConfirmBuy.Spawn_MaintenanceClear(this.cur_selected_slot.guardian);
                    return;
                }

                List<long> deck_seq = GetPlayerDeckGuardian(field_default_deck_group_id);

                // Only owned guardians are checked against the deck; friend guardians skip the
                // confirmation.
                if (!this.cur_selected_slot.IsFriendGuardian)
                {
                    if (deck_seq.Contains(this.cur_selected_slot.guardian.GetGuardianUid()))
                    {
                        // The popup calls PostSelect on this object by name with the user's
                        // answer; false leaves everything as it was.
                        GarriNex.Popup.UI_Popup.Spawn_CommonCallbackConfirm(this.gameObject, "PostSelect", TelteLor.UI.MultiLangTable.GetString("POPUP_TITLE_CONFIRM"),
                            TelteLor.UI.MultiLangTable.GetString("WARNING_REGISTERED_DECK_GUARDIAN_ON_EXPEDITION"));
                        return;
                    }
                }
                
                PostSelect(true);
                return;
            }

            GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(TelteLor.UI.MultiLangTable.GetString("WARNING_SELECT_ONE_GUARDIAN_AT_LEAST"));

        }

        /// <summary>
        /// Places the selected slot in the bundle. If it replaced another guardian, that guardian's
        /// slot goes back to Common, and then the description is closed. The new slot's state is
        /// not changed here.
        /// </summary>
        void PostSelect(bool confirm)
        {
            if (confirm)
            {
                A.Guardian past;

                bundle.SetGuardian(cur_selected_slot, out past);

                if (past != null)
                    SetSelectState(past.GetGuardianUid(), false);

                OnSameSlotClicked();
            }

        }

        /// <summary>
        /// Sets a slot to Selected, or back to Common, by uid; a uid with no slot on the board
        /// changes nothing.
        /// </summary>
        public void SetSelectState(long uid, bool registered)
        {
            
            UI_Expedition_GuardianSlot slot = FindGuardianSlot(uid);

            if (slot != null)
            {
                if (registered)
                {
                    slot.State = UI_Expedition_GuardianSlot.SlotState.Selected;
                }
                else
                {
                    slot.State = UI_Expedition_GuardianSlot.SlotState.Common;
                }
            }

        }

        /// <summary>
        /// Picks an own guardian that is outside the default deck, in Common state, and has the
        /// lowest GetRecordGrade. On ties the first one found is kept. Slots with a null guardian are skipped,
        /// and null is returned if none qualify.
        /// </summary>
        public UI_Expedition_GuardianSlot GetMaterializableGuardian()
        {
            // Deck uids are read once for the whole scan.
            List<long> deck_seq = GetPlayerDeckGuardian(field_default_deck_group_id);

            UI_Expedition_GuardianSlot select = null;

            foreach (UI_Expedition_Guardian_row r in items)
            {
                if (r.slots != null)
                {
                    if (r.slots.Length > 0)
                    {
                        foreach (UI_Expedition_GuardianSlot s in r.slots)
                        {
                            if (s.guardian != null)
                            {
                                if (!deck_seq.Contains(s.guardian.GetGuardianUid()))
                                {
                                    if (s.State == UI_Expedition_GuardianSlot.SlotState.Common)
                                    {
                                        // The strict comparison keeps the earlier slot on equal
                                        // grades; with grades 3, 1, 1 in board order, the second
                                        // slot is returned.
                                        if (select == null || select.guardian.GetRecordGrade() > s.guardian.GetRecordGrade())
                                            select = s;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return select;
        }
    }
}
