/*
 * Shows the friend-invite reward tiers. Each InviteRewardSlot is filled once from the sorted
 * invitation reward records. Check_n_Refresh then compares the count of installed friends and the
 * server's claimed-reward list to mark each slot Unreached, Claimable or Claimed, and to pick the
 * next goal for the progress gauge. Show builds the slots on first use before any refresh, and a
 * refresh is skipped while neither the install count nor the rewarded revision has changed. A
 * slot's claim button starts the ClaimReward coroutine, which requests the reward, lists it in the
 * common reward popup and refreshes again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TelteLor.UI;
using TelteLor.MiniJSON;
using TelteLor;
using A;
using GarriNex.SNS;
using GarriNex.SandBox;
using GarriNex.Popup;
using GarriNex;

namespace GarriNex.MainUI
{
    /// <summary>
    /// Inherits FadeIn and FadeOut from PopupPanel; OnFadeEnd below turns the object off once a
    /// fade-out finishes.
    /// </summary>
    public class UI_FriendInviteReward : PopupPanel
    {
        /// <summary>
        /// One reward tier row; it is serializable so its widget references can be assigned per
        /// element of the slots array in the inspector.
        /// </summary>
        [System.Serializable]
        public class InviteRewardSlot
        {
            public enum slot_state
            {
                Unreached = 0,
                Claimable,
                Claimed
            }

            /// <summary>
            /// Copied from the record's invitation_count in Setup. It is the key matched against
            /// the server's unlock values and the value sent when claiming.
            /// </summary>
            public int invite_count { get { return _invite_count; } }
            private int _invite_count = 0;
            /// <summary>
            /// Changed only by Setup, which writes it directly, and by ChangeState.
            /// </summary>
            private slot_state state = slot_state.Unreached;
            public slot_state State { get { return state; } }
            private RefFriendInvitation.RefFriendInvitation_Record ref_reward;
            public RefFriendInvitation.RefFriendInvitation_Record RefReward { get { return ref_reward; } }

            public TextLabel txt_title;
            public TextLabel txt_need_invite_num;
            public Transform check;
            public MeshSprite reward_board;

            public MeshSprite reward_icon;
            public MeshSprite reward_icon_frame;
            public MeshSprite reward_icon_star;
            public MeshSprite reward_icon_type;
            public MeshSprite reward_icon_class;
            public TextLabel txt_reward_Level;

            public TextLabel txt_reward_count;

            public Transform root_detail;
            public ButtonControl btn_claim;

            /// <summary>
            /// Applies a new state by switching which widgets are visible: the check mark only when
            /// Claimed, the claim button only when Claimable. Claimed also greys the texts and
            /// swaps the icon to a grayscale shader.
            /// </summary>
            public void ChangeState(slot_state new_state)
            {
                // A repeated call with the current state does nothing, so the visuals are only
                // reapplied on a real change.
                if (this.state == new_state) return;
                this.state = new_state;

                this.check.gameObject.SetActive(state == slot_state.Claimed);
                // The detail panel is hidden only while Claimable, because the claim button is
                // shown in its place.
                root_detail.gameObject.SetActive(state != slot_state.Claimable);
                btn_claim.gameObject.SetActive(state == slot_state.Claimable);

                switch (state)
                {
                    case slot_state.Unreached:
                    case slot_state.Claimable:
                        {
                            txt_title.SetColor(Color.white);
                            txt_need_invite_num.SetColor(Color.white);
                            reward_icon.SetShader(Shader.Find("DSCommon/UI/Basic"));
                        }
                        break;
                    case slot_state.Claimed:
                        {
                            txt_title.SetColor(Color.gray);
                            txt_need_invite_num.SetColor(Color.gray);
                            reward_icon.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                        }
                        break;
                }
            }

            /// <summary>
            /// Resets the slot to Unreached, stores the record and draws the reward according to
            /// reward_type. Every optional decoration is hidden first and then switched on only by
            /// the branch that needs it.
            /// </summary>
            public void Setup(RefFriendInvitation.RefFriendInvitation_Record reward_ref)
            {
                this.check.gameObject.SetActive(false);
                root_detail.gameObject.SetActive(true);
                btn_claim.gameObject.SetActive(false);

                // Written directly rather than through ChangeState, whose same-state early return
                // would skip the visual reset when the slot is already Unreached.
                state = slot_state.Unreached;
                txt_title.SetColor(Color.white);
                txt_need_invite_num.SetColor(Color.white);
                reward_icon.SetShader(Shader.Find("DSCommon/UI/Basic"));

                this.ref_reward = reward_ref;
                this._invite_count = ref_reward.invitation_count;

                // Hiding every decoration here keeps a re-set slot from showing leftovers from
                // another reward type.
                check.gameObject.SetActive(false);
                reward_icon_frame.gameObject.SetActive(false);
                reward_icon_star.gameObject.SetActive(false);
                reward_icon_type.gameObject.SetActive(false);
                reward_icon_class.gameObject.SetActive(false);
                txt_reward_Level.gameObject.SetActive(false);
                txt_reward_count.gameObject.SetActive(false);

                txt_need_invite_num.SetText(ref_reward.invitation_count.ToString());

                // For the three currency types reward_param2 is the amount shown, formatted with
                // thousands separators (12000 shows as "12,000" in an English culture).
                switch ((RewardType)ref_reward.reward_type)
                {
                    case RewardType.TOKEN:
                        {
                            reward_board.SetTexture(BoardTextures.GetBoardTex(1), TelteLor.Scene.AssetType.ASSET);
                            // The currency icons are read by index (0 token, 1 cash, 2 moon stone)
                            // from UI_FriendInfo.instance.invite_reward.reward_icons, so that
                            // instance must exist before Setup runs.
                            this.reward_icon.SetTexture(UI_FriendInfo.instance.invite_reward.reward_icons[0]);

                            txt_reward_count.gameObject.SetActive(true);
                            txt_reward_count.SetText(ref_reward.reward_param2.ToString("N0"));
                        }
                        break;
                    case RewardType.CASH:
                        {
                            reward_board.SetTexture(BoardTextures.GetBoardTex(1), TelteLor.Scene.AssetType.ASSET);
                            this.reward_icon.SetTexture(UI_FriendInfo.instance.invite_reward.reward_icons[1]);

                            txt_reward_count.gameObject.SetActive(true);
                            txt_reward_count.SetText(ref_reward.reward_param2.ToString("N0"));
                        }
                        break;
                    case RewardType.MOON_STONE:
                        {
                            reward_board.SetTexture(BoardTextures.GetBoardTex(1), TelteLor.Scene.AssetType.ASSET);
                            this.reward_icon.SetTexture(UI_FriendInfo.instance.invite_reward.reward_icons[2]);
                            txt_reward_count.gameObject.SetActive(true);
                            txt_reward_count.SetText(ref_reward.reward_param2.ToString("N0"));
                        }
                        break;
                    case RewardType.ITEM:
                        {
                            ItemMasterTable.ItemMasterData item_ref = ItemMasterTable.GetItemRecord(ref_reward.reward_param1);
                            // A guardian item points to its guardian through rare_parameter_2. If
                            // that guardian is found, the guardian visuals are drawn and the
                            // method returns. Otherwise it falls through to the plain item
                            // display.
                            if (item_ref.item_type == (int)ItemType.GUARDIAN)
                            {
                                var guardian_ref = GuardianTable.GetGuardian(item_ref.rare_parameter_2);
                                if (guardian_ref != null)
                                {
                                    reward_board.SetTexture(BoardTextures.GetBoardTex(1), TelteLor.Scene.AssetType.ASSET);

                                    this.reward_icon.SetTexture(guardian_ref.img_url, TelteLor.Scene.AssetType.ASSET);
                                    this.reward_icon_frame.gameObject.SetActive(true);
                                    this.reward_icon_star.gameObject.SetActive(true);
                                    this.reward_icon_type.gameObject.SetActive(true);

                                    txt_reward_count.gameObject.SetActive(true);
                                    this.reward_icon_star.SetTexture(SandBoxControl.GetStarTexture((int)guardian_ref.rarity), TelteLor.Scene.AssetType.ASSET);
                                    this.reward_icon_type.SetTexture(SandBoxControl.GetTypeTexture((int)guardian_ref.type), TelteLor.Scene.AssetType.ASSET);
                                    txt_reward_count.SetText(ref_reward.reward_param2.ToString("N0"));
                                    return;
                                }
                            }

                            this.reward_icon.SetTexture(item_ref.img_url, TelteLor.Scene.AssetType.ASSET);
                            // Materials take their star from the item color and their type icon
                            // from rare_parameter_1. Other items use a board chosen by color
                            // instead.
                            if (item_ref.item_type == (int)ItemType.MATERIAL)
                            {
                                reward_board.SetTexture(BoardTextures.GetBoardTex(1), TelteLor.Scene.AssetType.ASSET);
                                this.reward_icon_star.gameObject.SetActive(true);
                                this.reward_icon_type.gameObject.SetActive(true);

                                this.reward_icon_star.SetTexture(SandBoxControl.GetStarTexture((int)item_ref.color), TelteLor.Scene.AssetType.ASSET);
                                this.reward_icon_type.SetTexture(SandBoxControl.GetTypeTexture((int)item_ref.rare_parameter_1), TelteLor.Scene.AssetType.ASSET);
                            }
                            else
                            {
                                reward_board.SetTexture(BoardTextures.GetBoardTex((int)item_ref.color), TelteLor.Scene.AssetType.ASSET);

                                if (item_ref.item_type == (int)ItemType.EFFECT)
                                {
                                    this.reward_icon_type.gameObject.SetActive(true);
                                    this.reward_icon_type.SetTexture(SandBoxControl.GetTypeTexture((int)item_ref.rare_parameter_1), TelteLor.Scene.AssetType.ASSET);
                                }

                                // Non-material items show a count only above 1: an amount of 1
                                // leaves the label hidden, an amount of 3 shows "3".
                                if (ref_reward.reward_param2 > 1)
                                {
                                    this.txt_reward_count.gameObject.SetActive(true);
                                    this.txt_reward_count.SetText(ref_reward.reward_param2.ToString("N0"));
                                }
                            }
                        }
                        break;
                    case RewardType.GUARDIAN:
                        {
                            // For guardian rewards reward_param1 is the guardian id and
                            // reward_param3 the level shown. If no guardian is found, nothing
                            // beyond the resets above is drawn.
                            if (GuardianTable.GetGuardian(ref_reward.reward_param1) != null)
                            {
                                var guardian_ref = GuardianTable.GetGuardian(ref_reward.reward_param1);
                                if (guardian_ref != null)
                                {
                                    this.reward_icon.SetTexture(guardian_ref.img_url, TelteLor.Scene.AssetType.ASSET);

                                    this.reward_icon_star.gameObject.SetActive(true);
                                    this.reward_icon_type.gameObject.SetActive(true);
                                    this.reward_icon_class.gameObject.SetActive(true);
                                    this.txt_reward_Level.gameObject.SetActive(true);
                                    this.reward_icon_star.SetTexture(SandBoxControl.GetStarTexture((int)guardian_ref.rarity), TelteLor.Scene.AssetType.ASSET);
                                    this.reward_icon_type.SetTexture(SandBoxControl.GetTypeTexture((int)guardian_ref.type), TelteLor.Scene.AssetType.ASSET);
                                    this.reward_icon_class.SetTexture(SandBoxControl.GetGuardianClassTexture((int)guardian_ref.guardian_class), TelteLor.Scene.AssetType.ASSET);
                                    this.txt_reward_Level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", ref_reward.reward_param3.ToString()));
                                }
                            }
                        }
                        break;
                }
            }
        }

        public TextLabel txt_invite_counting;
        public TextLabel txt_title_reward_count;
        public MeshSprite ms_title_reward_icon;
        public SpriteGauge invite_gauge;
        /// <summary>
        /// The slots read their currency icons from
        /// UI_FriendInfo.instance.invite_reward.reward_icons, not from this field directly.
        /// </summary>
        public Texture[] reward_icons;
        public InviteRewardSlot[] slots;
        /// <summary>
        /// The slot whose invite target and reward drive the gauge and the title texts in
        /// EngaugeRefresh.
        /// </summary>
        private InviteRewardSlot cur_enguage_goal;

        public ButtonControl btn_go_to_invite;
        public ButtonControl btn_login_facebook;
        private bool sns_login;

        private int process_count;
        private int current_goal_count;
        /// <summary>
        /// The install count recorded at the last refresh, or 0 after a refresh for a user not
        /// logged in through Facebook; Check_n_Refresh uses it in its skip test.
        /// </summary>
        private int invited_count;
        private bool builded;
        /// <summary>
        /// Starts at -1 and is reset to -1 by BuildReward, so the next refresh skips only if the
        /// install count matches and the server revision also equals -1.
        /// </summary>
        private int rewareded_revision = -1;

        /// <summary>
        /// The handlers are registered by name as strings matching the private methods below. All
        /// slot claim buttons share OnBtnClaim, which finds the slot from the pressed button.
        /// </summary>
        public override void Awake()
        {
            btn_go_to_invite.SetCallback(gameObject, "OnBtnGotoInvite");
            btn_login_facebook.SetCallback(gameObject, "OnBtnLoginSNS");

            foreach (InviteRewardSlot o in slots)
            {
                o.btn_claim.SetCallback(gameObject, "OnBtnClaim");
            }

            // Show repeats this check, so the invite and login buttons match the login type at
            // each opening.
            sns_login = RENRELIACore.GetInstance().GetLoginType() == RENRELIACore.RENRELIALoginType.FACEBOOK;
            btn_go_to_invite.gameObject.SetActive(sns_login);
            btn_login_facebook.gameObject.SetActive(!sns_login);
        }

        /// <summary>
        /// Activates the panel, builds the slots once, refreshes their states and fades in.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);

            sns_login = RENRELIACore.GetInstance().GetLoginType() == RENRELIACore.RENRELIALoginType.FACEBOOK;
            btn_go_to_invite.gameObject.SetActive(sns_login);
            btn_login_facebook.gameObject.SetActive(!sns_login);

            if (!builded)
                BuildReward();

            Check_n_Refresh();

            FadeIn();
        }

        public void Hide()
        {
            FadeOut();
        }

        /// <summary>
        /// Fetched again from AccountManager on each access, so the revision and rewarded list are
        /// read at the time they are used.
        /// </summary>
        public InviteRewardedInfo RewardedInfo
        {
            get
            {
                return AccountManager.GetInstance().GetInvitationRewarded();
            }
        }

        /// <summary>
        /// Updates slot states and the gauge goal. Example: with slot targets 1, 3, 5 and 10,
        /// nothing claimed and 4 installs, slots 1 and 3 become Claimable. Slot 5 becomes the goal
        /// and slot 10 is passed over, giving "4/5" and a gauge of 0.8.
        /// </summary>
        private void Check_n_Refresh()
        {
            // Skips all work while the install count and the rewarded revision both match the
            // values from the last full pass.
            if (invited_count == SNSFriends.dic_friends_install.Count
                && rewareded_revision == RewardedInfo.revision)
                return;

            // Without a Facebook login, no slot state is changed; only the gauge is redrawn toward
            // the current goal, or the first slot if there is none.
            if (RENRELIACore.GetInstance().GetLoginType() != RENRELIACore.RENRELIALoginType.FACEBOOK)
            {
                if (cur_enguage_goal == null)
                    cur_enguage_goal = slots[0];
                EngaugeRefresh();
                // Recording 0 rather than the install count means this branch is skipped later
                // only while the install count is also 0.
                invited_count = 0;
                rewareded_revision = RewardedInfo.revision;
                return;
            }

            invited_count = SNSFriends.dic_friends_install.Count;

            List<InviteRewardedData> list = RewardedInfo.rewarded_list;

            var it = list.GetEnumerator();
            // The goal is cleared so the scan below can choose the lowest unreached target again.
            cur_enguage_goal = null;
            // Any slot whose target equals a rewarded entry's unlock value is marked Claimed.
            // Nothing in this method moves a slot back out of Claimed.
            while (it.MoveNext())
            {
                foreach (InviteRewardSlot o in slots)
                {
                    if (o.invite_count == it.Current.unlock)
                        o.ChangeState(InviteRewardSlot.slot_state.Claimed);
                }
            }

            foreach (InviteRewardSlot o in slots)
            {
                if (o.State == InviteRewardSlot.slot_state.Claimed)
                    continue;

                // Slots at or under the install count become Claimable. Of the rest, the one with
                // the smallest target becomes the goal, and ties keep the earlier slot.
                if (o.invite_count <= invited_count)
                {
                    o.ChangeState(InviteRewardSlot.slot_state.Claimable);
                    continue;
                }
                else if (invited_count < o.invite_count)
                {
                    if (cur_enguage_goal != null)
                    {
                        if (cur_enguage_goal.invite_count <= o.invite_count)
                        {
                            continue;
                        }
                    }
                    cur_enguage_goal = o;
                }
            }

            // When no slot is still unreached, the last slot serves as the goal so EngaugeRefresh
            // has a target.
            if (cur_enguage_goal == null)
                cur_enguage_goal = slots[slots.Length - 1];
            EngaugeRefresh();
            rewareded_revision = RewardedInfo.revision;
        }

        /// <summary>
        /// Reads the install count live instead of using the cached field. The fill is clamped to
        /// 0..1, so 7 installs against a goal of 5 shows "7/5" with a full gauge.
        /// </summary>
        private void EngaugeRefresh()
        {
            int invited_count = SNSFriends.dic_friends_install.Count;

            txt_invite_counting.SetText(string.Format("{0}/{1}", invited_count, cur_enguage_goal.invite_count));
            txt_title_reward_count.SetText(string.Format("x{0}", cur_enguage_goal.RefReward.reward_param2.ToString("N0")));
            // Copies the goal slot's current icon texture, so the title shows the same image as
            // that slot, whatever its reward type.
            ms_title_reward_icon.SetTexture(cur_enguage_goal.reward_icon.texture);

            float gauge = Mathf.Clamp((float)invited_count / (float)cur_enguage_goal.invite_count, 0.0f, 1.0f);
            invite_gauge.SetGaugeNow(gauge);
        }

        private void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
            {
                gameObject.SetActive(false);
            }
        }

        private void OnBtnGotoInvite(ButtonControl b)
        {
            AppControl.instance.SpawnFacebookInviteUI();
        }

        /// <summary>
        /// If the user is already logged in through Facebook, only the buttons are swapped.
        /// Otherwise the friend info panel is hidden and the account is remapped to Facebook.
        /// </summary>
        private void OnBtnLoginSNS(ButtonControl b)
        {
            switch (RENRELIACore.GetInstance().GetLoginType())
            {
                case RENRELIACore.RENRELIALoginType.FACEBOOK:
                    {
                        btn_login_facebook.gameObject.SetActive(false);
                        btn_go_to_invite.gameObject.SetActive(true);
                        return;
                    }
            }


            UI_FriendInfo.instance.Hide();
            RENRELIAControl.instance.RemapToAccount(RENRELIACore.RENRELIAMappingType.FACEBOOK);
        }

        /// <summary>
        /// Claims one slot's reward. It raises the input layer and locks the cash display, waits
        /// for AccountManager.ClaimInviteReward to fill rt_dic, then branches on its "result"
        /// value.
        /// </summary>
        private IEnumerator ClaimReward(InviteRewardSlot selected)
        {
            InputModule.LayerUp();
            UI_MoneyInfo.instance.cash.Lock();

            JsonDic rt_dic = new JsonDic();

            yield return AccountManager.GetInstance().ClaimInviteReward(selected.invite_count, rt_dic);

            // On failure, the lock and input layer are released before the error popup, which is
            // shown with the returned result string.
            if (rt_dic.GetString("result") != "ok")
            {
                UI_MoneyInfo.instance.cash.Unlock();
                InputModule.LayerDown();

                GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(rt_dic.GetString("result"));
            }
            else
            {
                // The amount passed is reward_param2, widened to long.
                UI_Popup_CommonReward.instance.AddReward(
                    selected.RefReward.reward_type,
                    (long)selected.RefReward.reward_param2);

                // This pass picks up the claim only if the rewarded revision or the install count
                // has changed since the last refresh.
                Check_n_Refresh();

                InputModule.LayerDown();

                UI_Popup_CommonReward.instance.Show(
                    UI_Popup_CommonReward.ShowType.MainUI,
                    MultiLangTable.GetString("REWARD_TITLE_INVITE"));
            }
        }

        /// <summary>
        /// Finds the slot that owns the pressed claim button and claims for it.
        /// </summary>
        private void OnBtnClaim(ButtonControl b)
        {
            foreach (InviteRewardSlot o in slots)
            {
                if (o.btn_claim == b)
                {
                    this.StartCoroutine(ClaimReward(o));
                    return;
                }
            }
        }

        /// <summary>
        /// Fills slots in the order of the sorted record list and stops at whichever runs out
        /// first. Slots beyond the record count are left without Setup.
        /// </summary>
        private void BuildReward()
        {
            var list = RefFriendInvitation.GetInstance().GetSortedReawrd();

            var it = list.GetEnumerator();
            int idx = 0;
            while (it.MoveNext() && idx < slots.Length)
            {
                this.slots[idx].Setup(it.Current);
                ++idx;
            }

            this.cur_enguage_goal = slots[0];

            builded = true;
            // Clears the stored revision so the refresh that follows in Show runs a full pass.
            rewareded_revision = -1;
        }

    }
}
