/*
 * Shows one guardian as a slot. Setup or SetupFriend fills the icon, grade frame and level and
 * resets the slot to Common, and the State setter picks the overlay sprite. SetupTimeToCommon
 * starts a countdown that Update ticks once a second until the slot switches to the state it was
 * given. Setting State by any route stops a countdown, so a countdown has to be started after
 * Setup, never before it. OnDown and OnUp give press feedback by shrinking the slot and restoring
 * it.
 */
using UnityEngine;

using TelteLor.UI;
using TelteLor;

using GarriNex.SandBox;

using Guardian = A.Guardian;
using FriendGuardian = A.FriendGuardians.FriendGuardian;

namespace GarriNex.MainUI
{
    /// <summary>
    /// One guardian of the expedition's pick list (own or a friend's), of a mission's bundle or of
    /// the claim: its icon and level, and the state the pick gives it. A guardian out on a
    /// mission counts down to the state it takes back when it returns.
    /// </summary>
    public class UI_Expedition_GuardianSlot : MonoBehaviour
    {
        public enum SlotState
        {
            Common,
            UnMatched,
            Selected,
            Locked,
            Maintenance,
        }

        public UI_Expedition_Guardian_row owner;
        public Collider col;
        public MeshSprite board;
        public MeshSprite icon;
        public MeshSprite ms_leaved;
        public MeshSprite ms_state;
        public TextLabel txt_level;
        public TextLabel txt_time;

        public Texture tx_selected;
        public Texture tx_locked;
        public Texture tx_unmatched;
        public Texture tx_maintenance;

        /// <summary>
        /// At most one of these two is set: Setup clears _friends and SetupFriend clears _guardian,
        /// so IsFriendGuardian tells which list the slot came from.
        /// </summary>
        Guardian _guardian;
        FriendGuardian _friends;
        SlotState state = SlotState.Common;

        // 복귀 시간: 지나면 after_state 로 돌아간다
        bool counting = false;
        System.DateTime return_time;
        SlotState after_state;
        float next_time_update = 0f;

        Vector3 or_scale = Vector3.one;
        bool scale_saved = false;

        public Guardian guardian
        {
            get { return _guardian; }
        }

        public FriendGuardian friends
        {
            get { return _friends; }
        }

        public bool IsFriendGuardian
        {
            get { return _friends != null; }
        }

        public SlotState State
        {
            get { return state; }
            // Any state change stops a running countdown and hides the time label before the
            // overlay is redrawn, including the change the countdown makes itself when it ends.
            set
            {
                state = value;
                counting = false;
                if (txt_time != null)
                    txt_time.gameObject.SetActive(false);
                RefreshState();
            }
        }

        void RefreshState()
        {
            if (ms_state == null)
                return;

            Texture tx = null;
            switch (state)
            {
                case SlotState.Selected:
                    tx = tx_selected;
                    break;
                case SlotState.Locked:
                    tx = tx_locked;
                    break;
                case SlotState.UnMatched:
                    tx = tx_unmatched;
                    break;
                case SlotState.Maintenance:
                    tx = tx_maintenance;
                    break;
            }

            // Common hides the overlay. A state whose texture field is unassigned keeps whatever
            // texture the sprite already had.
            ms_state.gameObject.SetActive(state != SlotState.Common);
            if (tx != null)
                ms_state.SetTexture(tx);
        }

        public void Setup(Guardian g)
        {
            _guardian = g;
            _friends = null;
            SetupIcon(g);
        }

        public void SetupFriend(FriendGuardian g)
        {
            _guardian = null;
            _friends = g;
            // A friend's guardian is drawn through the same Guardian path as an own one.
            SetupIcon((Guardian)g);
        }

        void SetupIcon(Guardian g)
        {
            gameObject.SetActive(true);

            if (ms_leaved != null)
                ms_leaved.gameObject.SetActive(false);

            RefGuardian.RefGuardian_Record ref_guardian = g.GetRefRecord();
            if (ref_guardian != null)
            {
                icon.SetTexture(ref_guardian.hero_icon_path, TelteLor.Scene.AssetType.Resources);
                if (board != null)
                    board.SetTexture(Guardian.GetGradeFrameResourcePath(g.GetExpressionGrade()), TelteLor.Scene.AssetType.Resources);
            }

            txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", g.GetLevel()));

            // Clears any state or countdown left from the guardian this reused slot showed before.
            State = SlotState.Common;
        }

        /// <summary>
        /// The guardian is busy until time (server time): the time left shows, then the slot takes
        /// next_state.
        /// </summary>
        public void SetupTimeToCommon(System.DateTime time, SlotState next_state)
        {
            return_time = time;
            after_state = next_state;
            counting = true;
            // Zero lets the next Update tick at once. The direct UpdateTime call below already
            // draws the first value, so a time already past switches the state immediately.
            next_time_update = 0f;
            if (txt_time != null)
                txt_time.gameObject.SetActive(true);
            UpdateTime();
        }

        void UpdateTime()
        {
            // Measured against the server's UTC clock, not the device's. For example, a return 90
            // seconds away shows 90 seconds left and is redrawn each second until it reaches zero.
            System.TimeSpan left = return_time - UI_Expedition.GetServedUtcTime();
            if (left.TotalSeconds <= 0)
            {
                // Going through the State setter turns counting off, so Update stops calling here.
                State = after_state;
                return;
            }

            if (txt_time != null)
                txt_time.SetText(A.ScheduledEvent.FormatRemainTime(left));
            // Time.time only paces the redraws to once a second; the time left is always
            // recomputed from the server clock.
            next_time_update = Time.time + 1f;
        }

        void Update()
        {
            if (counting == true && next_time_update <= Time.time)
            {
                UpdateTime();
            }
        }

        public void OnDown()
        {
            // The rest scale is taken only on the first press, so presses never compound. A slot
            // at scale 1 shrinks to 0.95 on every press, not to 0.9025 on the second.
            if (scale_saved == false)
            {
                or_scale = transform.localScale;
                scale_saved = true;
            }
            transform.localScale = or_scale * 0.95f;
        }

        public void OnUp()
        {
            // Without an earlier press there is no saved scale, so the current scale is left as it
            // is.
            if (scale_saved == true)
                transform.localScale = or_scale;
        }
    }
}
