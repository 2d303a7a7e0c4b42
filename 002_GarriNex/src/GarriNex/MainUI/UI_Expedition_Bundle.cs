/*
 * Lets the player fill a mission's places with guardians and send them, or finish a running
 * mission early. Setup takes a UI_Expedition_Item and sizes placed to guardian_count, capped by
 * slots.Length; it fills placed from the session's guardians if the mission is running, sets up
 * the conditions, selects the first empty place and redraws. SetGuardian and ClearGuardianSlot
 * change placed and redraw. The buttons build a MissionOpInfo from the current item and run it
 * through _Process, which shows an error popup unless the result is "ok" and otherwise updates the
 * missions and closes the selection UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TelteLor.UI;
using TelteLor;
using TelteLor.MiniJSON;

using GarriNex.SandBox;

using Guardian = A.Guardian;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The mission of the guardian pick: its places (one per guardian it takes, each with the
    /// condition a guardian must meet), its time, and the buttons that send the guardians put in
    /// the places or end a running mission now.
    /// </summary>
    public class UI_Expedition_Bundle : MonoBehaviour
    {
        /// <summary>
        /// One request on a mission of the map (send, instant finish, complete, an occupation's
        /// gold), through the server client.
        /// </summary>
        public class MissionOpInfo
        {
            public enum ProcessType
            {
                send,
                instant_finish,
                complete,
                get_gold,
            }

            public class MissionInfo
            {
                public int mission_id;
                public RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record SlotRef;
                public int mission_type;
            }

            public MissionInfo mission_info = new MissionInfo();
            public A.GuardianExpedition.ExpeditionMission user_misson;
            public ProcessType process;
            /// <summary>
            /// Only the send request reads these uids.
            /// </summary>
            public List<long> guardian_uids = new List<long>();

            public IEnumerator StartProcess(JsonDic result)
            {
                // process picks the server request, and every request fills the same result
                // dictionary.
                switch (process)
                {
                    case ProcessType.send:
                        yield return A.GameServerClient.GetInstance().send_expedition_req(mission_info.mission_id, guardian_uids, result);
                        break;
                    case ProcessType.instant_finish:
                        yield return A.GameServerClient.GetInstance().finish_expedition_instant_req(mission_info.mission_id, result);
                        break;
                    case ProcessType.complete:
                    case ProcessType.get_gold:
                        // 점령 보상도 임무를 끝내며 받는다
                        yield return A.GameServerClient.GetInstance().complete_expedition_req(mission_info.mission_id, result);
                        break;
                }
            }
        }

        public UI_Expedition_GuardianSlot[] slots;
        public UI_Expedition_GuardianCondition[] conditions;
        public MeshSprite ms_selected_place;
        public TextLabel txt_duration;
        public ButtonControl btn_send;
        public ButtonControl btn_instant_finish;

        UI_Expedition_Item mission_item;
        /// <summary>
        /// One entry per place, null while the place is empty; its length is PlaceCount as of the
        /// last Setup.
        /// </summary>
        Guardian[] placed = new Guardian[0];
        /// <summary>
        /// The index of the place the next guardian goes to, or -1 when every place is taken or
        /// there are none.
        /// </summary>
        int selected_place = -1;

        void Awake()
        {
            btn_send.SetCallback(gameObject, "OnBtnSend");
            btn_instant_finish.SetCallback(gameObject, "OnBtnInstantFinish");
        }

        int PlaceCount
        {
            get
            {
                if (mission_item == null || mission_item.MissionRef == null)
                    return 0;
                // For example, guardian_count 5 with 3 slots gives 3 places, and no item or no
                // mission record gives 0.
                return Mathf.Min(mission_item.MissionRef.guardian_count, slots.Length);
            }
        }

        public void Setup(UI_Expedition_Item item)
        {
            mission_item = item;
            placed = new Guardian[PlaceCount];

            // 진행 중인 임무: 보낸 수호영웅들
            if (item.IsRunning)
            {
                A.BattleGuardians owner = A.GameServerClient.GetInstance().GetSession().GetBattleGuardians();
                int i = 0;
                // Places are filled in the order of the mission's guardian_uids, and a uid with no
                // matching session guardian fills no place. The i bound keeps extra uids from
                // overflowing placed.
                foreach (long uid in item.UserMission.guardian_uids)
                {
                    foreach (Guardian g in owner.GetUserGuardians())
                    {
                        if (g.GetGuardianUid() == uid && i < placed.Length)
                        {
                            placed[i++] = g;
                        }
                    }
                }
            }

            TimeSpanText();

            btn_send.gameObject.SetActive(item.IsOpened);
            btn_instant_finish.gameObject.SetActive(item.IsRunning);

            for (int i = 0; i < conditions.Length; i++)
            {
                // Conditions past the last place get null.
                conditions[i].Setup(i < placed.Length ? item.MissionRef : null);
            }

            SelectNextPlace();
            RefreshPlaces();

            UI_Expedition_Select.instance.Refresh();
        }

        void TimeSpanText()
        {
            if (mission_item.MissionRef == null)
                return;
            // mission_time is taken as minutes, so 90 gives a TimeSpan of 1 h 30 min.
            txt_duration.SetText(A.ScheduledEvent.FormatRemainTime(new System.TimeSpan(0, mission_item.MissionRef.mission_time, 0)));
        }

        void SelectNextPlace()
        {
            selected_place = -1;
            for (int i = 0; i < placed.Length; i++)
            {
                if (placed[i] == null)
                {
                    selected_place = i;
                    break;
                }
            }
        }

        void RefreshPlaces()
        {
            for (int i = 0; i < slots.Length; i++)
            {
                // Slots beyond the mission's places are hidden.
                if (i >= placed.Length)
                {
                    slots[i].gameObject.SetActive(false);
                    continue;
                }

                if (placed[i] != null)
                {
                    slots[i].Setup(placed[i]);
                }
                else
                {
                    // An empty place is shown blank, with no icon, no level text and the Common
                    // state.
                    slots[i].gameObject.SetActive(true);
                    slots[i].icon.SetTexture((Texture)null);
                    slots[i].txt_level.SetText(string.Empty);
                    slots[i].State = UI_Expedition_GuardianSlot.SlotState.Common;
                }
            }

            // The marker moves onto the selected slot and hides when no place is selected.
            if (ms_selected_place != null)
            {
                ms_selected_place.gameObject.SetActive(selected_place >= 0);
                if (selected_place >= 0)
                    ms_selected_place.transform.localPosition = slots[selected_place].transform.localPosition;
            }
        }

        /// <summary>
        /// The condition of the place the next guardian goes to; null when it has none (or every
        /// place is taken).
        /// </summary>
        public UI_Expedition_GuardianCondition GetSelectedSlotCondition()
        {
            if (selected_place < 0 || selected_place >= conditions.Length)
                return null;
            // A place whose condition list is empty counts as having no condition.
            if (conditions[selected_place].Conditions.Count == 0)
                return null;
            return conditions[selected_place];
        }

        public bool IsRegister(Guardian g)
        {
            foreach (Guardian p in placed)
            {
                // Guardians are compared by uid, not by reference.
                if (p != null && p.GetGuardianUid() == g.GetGuardianUid())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The slot's guardian goes to the selected place (the last one when all are taken);
        /// past is the one it replaces.
        /// </summary>
        public void SetGuardian(UI_Expedition_GuardianSlot slot, out Guardian past)
        {
            past = null;
            if (placed.Length == 0)
                return;

            // With every place full, the last place is overwritten, so 3 full places replace
            // placed[2].
            int place = (selected_place >= 0) ? selected_place : placed.Length - 1;
            past = placed[place];

            Guardian g = slot.guardian;
            // When the slot has no guardian, its friends value is cast to Guardian.
            if (g == null)
                g = (Guardian)slot.friends;
            placed[place] = g;

            // Only the new guardian is marked selected, and past is handed back to the caller.
            UI_Expedition_Select.instance.SetSelectState(g.GetGuardianUid(), true);

            SelectNextPlace();
            RefreshPlaces();

            UI_Expedition_Select.instance.Refresh();
        }

        /// <summary>
        /// Empties every place, so the first place is selected again.
        /// </summary>
        public void ClearGuardianSlot()
        {
            for (int i = 0; i < placed.Length; i++)
            {
                placed[i] = null;
            }
            SelectNextPlace();
            RefreshPlaces();
        }

        void OnBtnSend(ButtonControl b)
        {
            // Every place must be filled before sending, and a single empty place stops the send
            // with a warning.
            foreach (Guardian g in placed)
            {
                if (g == null)
                {
                    GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("WARNING_SELECT_ONE_GUARDIAN_AT_LEAST"));
                    return;
                }
            }

            MissionOpInfo op = MakeOp(MissionOpInfo.ProcessType.send);
            // The uids are added in place order.
            foreach (Guardian g in placed)
            {
                op.guardian_uids.Add(g.GetGuardianUid());
            }
            StartCoroutine(_Process(op));
        }

        void OnBtnInstantFinish(ButtonControl b)
        {
            StartCoroutine(_Process(MakeOp(MissionOpInfo.ProcessType.instant_finish)));
        }

        MissionOpInfo MakeOp(MissionOpInfo.ProcessType process)
        {
            MissionOpInfo op = new MissionOpInfo();
            // The op takes the mission record's ref_id and type, the slot record and the user's
            // mission from the current item.
            op.mission_info.mission_id = mission_item.MissionRef.ref_id;
            op.mission_info.SlotRef = mission_item.SlotRef;
            op.mission_info.mission_type = mission_item.MissionRef.type;
            op.user_misson = mission_item.UserMission;
            op.process = process;
            return op;
        }

        IEnumerator _Process(MissionOpInfo op)
        {
            InputModule.LayerUp();

            JsonDic result = new JsonDic();
            // The request runs as a nested coroutine, so this one waits for it to finish before
            // reading result.
            yield return StartCoroutine(op.StartProcess(result));

            // LayerDown runs before the result check, so both the error path and the ok path reach
            // it.
            InputModule.LayerDown();

            if (result.GetString("result") != "ok")
            {
                GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
                yield break;
            }

            // On ok, the missions are updated and the selection UI is closed.
            UI_Expedition.instance.UpdateMission();
            UI_Expedition_Select.instance.OnBtnClose(null);
        }
    }
}
