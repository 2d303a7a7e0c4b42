/*
 * Shows one region slot of the expedition map and the user's mission in it. Setup searches the
 * user's expedition missions for the one whose mission record points at this slot, and SetMission
 * binds it. RefreshData then sets the closed mark, type label, reward mark, new mark and time
 * label from the mission's state. While a mission runs, Update redraws its time left once a second
 * against the server clock, and when the time reaches zero the map is told once through
 * MissionClosed. Confirm hides the new mark for as long as this object lives.
 */
using UnityEngine;

using TelteLor.UI;
using TelteLor;

using GarriNex.SandBox;

namespace GarriNex.MainUI
{
    /// <summary>
    /// A place of a region on the expedition map (a region slot) and the user's mission in it:
    /// empty (closed), ready to send, running with its time left, ended (the mark shows a reward
    /// to take) or occupied.
    /// </summary>
    public class UI_Expedition_Item : MonoBehaviour
    {
        [System.Serializable]
        public class Mark
        {
            public MeshSprite icon;

            public void SetActive(bool b)
            {
                icon.gameObject.SetActive(b);
            }
        }

        public Collider col;
        public Mark mark;
        public TextLabel txt_type;
        public TextLabel txt_time;
        public MeshSprite ms_new;
        public MeshSprite ms_closed;

        RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record slot_ref;
        RefGuardianExpeditionMission.RefGuardianExpeditionMission_Record mission_ref;
        A.GuardianExpedition.ExpeditionMission user_mission;

        bool confirmed = false;
        float next_time_update = 0f;

        Vector3 or_scale = Vector3.one;
        bool scale_saved = false;

        public RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record SlotRef
        {
            get { return slot_ref; }
        }

        public RefGuardianExpeditionMission.RefGuardianExpeditionMission_Record MissionRef
        {
            get { return mission_ref; }
        }

        public A.GuardianExpedition.ExpeditionMission UserMission
        {
            get { return user_mission; }
        }

        public int slot_ref_id
        {
            get { return (slot_ref == null) ? 0 : slot_ref.ref_id; }
        }

        public int expedition_type
        {
            get { return (mission_ref == null) ? 0 : mission_ref.type; }
        }

        public bool IsEmpty
        {
            // A mission whose id has no mission record also counts as empty, so the slot shows
            // closed instead of reading a null mission_ref.
            get { return user_mission == null || mission_ref == null; }
        }

        public bool IsOpened
        {
            get { return !IsEmpty && user_mission.state == (int)A.GuardianExpedition.ExpeditionMission.State.ready; }
        }

        public bool IsRunning
        {
            get { return !IsEmpty && user_mission.state == (int)A.GuardianExpedition.ExpeditionMission.State.running; }
        }

        /// <summary>
        /// When the mission's time is up (server time, UTC); never for a mission without one.
        /// </summary>
        public System.DateTime first_charged_time
        {
            get
            {
                // MaxValue keeps the time left far from zero, so a running mission without an end
                // time never closes on its own. DateTime.Parse throws on text it cannot read.
                if (IsEmpty || string.IsNullOrEmpty(user_mission.end_time))
                    return System.DateTime.MaxValue;
                return System.DateTime.Parse(user_mission.end_time);
            }
        }

        /// <summary>
        /// The slot with the user's mission in it now, or closed when there is none.
        /// </summary>
        public void Setup(RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record slot)
        {
            // Both mission fields are cleared first, so a reused slot never keeps a mission that
            // is no longer the user's.
            slot_ref = slot;
            user_mission = null;
            mission_ref = null;

            A.GuardianExpedition info = UI_Expedition.instance.GetUserGuardianExpeditionInfo();
            if (info != null)
            {
                foreach (A.GuardianExpedition.ExpeditionMission m in info.GetMissions())
                {
                    RefGuardianExpeditionMission.RefGuardianExpeditionMission_Record r = RefGuardianExpeditionMission.GetInstance().Get(m.mission_ref_id);
                    // Only the first mission mapped to this slot is bound; a later mission for the
                    // same slot is never looked at.
                    if (r != null && r.slot_ref_id == slot.ref_id)
                    {
                        SetMission(m);
                        return;
                    }
                }
            }

            // With no match, or no expedition info, the slot stays empty, and RefreshData draws it
            // as closed.
            RefreshData();
        }

        public void SetMission(A.GuardianExpedition.ExpeditionMission mission)
        {
            user_mission = mission;
            // Get can return null for an unknown id, which makes IsEmpty true.
            mission_ref = RefGuardianExpeditionMission.GetInstance().Get(mission.mission_ref_id);
            RefreshData();
        }

        public void RefreshData()
        {
            if (ms_closed != null)
                ms_closed.gameObject.SetActive(IsEmpty);

            if (IsEmpty)
            {
                mark.SetActive(false);
                txt_type.SetText(string.Empty);
                txt_time.gameObject.SetActive(false);
                if (ms_new != null)
                    ms_new.gameObject.SetActive(false);
                return;
            }

            txt_type.SetText(UI_Expedition.GetExpeditionTypeString(mission_ref.type));

            // 보상이 있는 임무: 끝났거나 점령한 것
            mark.SetActive(user_mission.state == (int)A.GuardianExpedition.ExpeditionMission.State.completed || user_mission.state == (int)A.GuardianExpedition.ExpeditionMission.State.occupied);

            if (ms_new != null)
                ms_new.gameObject.SetActive(IsOpened && !confirmed);

            txt_time.gameObject.SetActive(IsRunning);
            // Resetting the pace lets UpdateTime draw at once after a state change.
            next_time_update = 0f;
            UpdateTime();
        }

        void UpdateTime()
        {
            // A mission that is not running has nothing to count, and RefreshData has already
            // hidden its time label.
            if (!IsRunning)
                return;

            System.TimeSpan left = first_charged_time - UI_Expedition.GetServedUtcTime();
            if (left.TotalSeconds <= 0)
            {
                // 끝난 임무: 지도가 다시 받아온다
                txt_time.gameObject.SetActive(false);
                UI_Expedition.instance.MissionClosed();
                // MaxValue stops further ticks, so MissionClosed is called only once per run. A
                // later RefreshData sets the pace back to zero and starts them again.
                next_time_update = float.MaxValue;
                return;
            }

            txt_time.SetText(A.ScheduledEvent.FormatRemainTime(left));
            next_time_update = Time.time + 1f;
        }

        void Update()
        {
            if (next_time_update <= Time.time)
            {
                UpdateTime();
            }
        }

        /// <summary>
        /// The user has seen the mission: its new mark goes.
        /// </summary>
        public void Confirm()
        {
            // confirmed stays set for the life of this object, so it also covers any mission bound
            // to the slot later.
            confirmed = true;
            if (ms_new != null)
                ms_new.gameObject.SetActive(false);
        }

        public void OnDown()
        {
            // The rest scale is saved on the first press only, so every press shrinks the slot to
            // 0.95 of that scale.
            if (scale_saved == false)
            {
                or_scale = transform.localScale;
                scale_saved = true;
            }
            transform.localScale = or_scale * 0.95f;
        }

        public void OnUp()
        {
            if (scale_saved == true)
                transform.localScale = or_scale;
        }
    }
}
