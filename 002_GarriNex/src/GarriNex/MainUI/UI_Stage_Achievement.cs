/*
 * Shows a stage's trophy achievement as a row of goal slots with progress gauges and rewards.
 * Setup(season_id, floor) finds the achievement for that season and floor, and hides the whole
 * widget when none exists. Otherwise it loads the user's progress record and collects each
 * sequence record from 1 upward until a lookup returns null. UpdateViewSlots places those records
 * in the right-most slots, hides the rest, marks the first rewardable slot with root_rewadable and
 * resizes the board. Slot clicks reach OnBtnClick, which opens the achievement list, claims the
 * current reward and rebuilds through Setup, or opens the guardian info popup.
 */
using TelteLor.UI;
using System.Collections;
using TelteLor;
using System.Collections.Generic;
using UnityEngine;
using GarriNex.SandBox;
using static GarriNex.SandBox.RefAchievement;
using A;
using GClass163 = A.GameServerClient;
using GClass38 = A.Guardian;
using GClass55 = A.GameItem;
using GClass191 = GarriNex.SandBox.GuardianTable;
using GClass192 = GarriNex.SandBox.RefItem;

namespace GarriNex.MainUI 
{    
    public class UI_Stage_Achievement : MonoBehaviour
    {
        public SeqSlot[] slots;
        public FrameBoard board;
        public Transform root_rewadable;

        public TextLabel txt_area;
        public TextLabel txt_acc_count;

        /// <summary>
        /// Kept so that Setup can be run again with the same arguments after a reward is claimed.
        /// </summary>
        int _season_id;
        int _floor;

        int achievement_id = 0;
        int cur_progress_count = 0;

        /// <summary>
        /// The user's saved progress for achievement_id, looked up in Setup; it may be null.
        /// </summary>
        AchievementRecord cur_user_progressed_data;

        public int CurrentAchievementRefID { get { return achievement_id; } }
        public float reserved_width = 1f;
        public float additional_slot_width = 1f;
        /// <summary>
        /// Setup fills this in sequence order. Index j of the list goes to slot slots.Length -
        /// view_size + j.
        /// </summary>
        List<RefAchievement_Record> view_able_refs = new List<RefAchievement_Record>();

        RefAchievement_Record cur_achieve_seq_ref { get { return view_able_refs[0]; } }
        int cur_goal_count { get { return cur_achieve_seq_ref.goal_count; } }
        /// <summary>
        /// With no progress record, the user counts as being on sequence 1 with a count of 0.
        /// </summary>
        int cur_achievement_seq { get { if (null != cur_user_progressed_data) return (int)cur_user_progressed_data.sec_int_1; return 1; } }
        int cur_repeat_count { get { if (null != cur_user_progressed_data) return (int)cur_user_progressed_data.sec_int_2; return 0; } }

        void Awake()
        {
            for (int i = 0; i < slots.Length; ++i)
            {
                slots[i].SetCallback(gameObject, "OnBtnClick");
            }
        }
        /// <summary>
        /// Maps a pressed button back to its slot; returns null when the button belongs to no slot.
        /// </summary>
        SeqSlot FindSlot(ButtonControl b)
        {
            foreach (var slot in slots)
            {
                if (slot.btn == b)
                    return slot;
            }
            return null;
        }
        /// <summary>
        /// Checks only active slots and returns the first one whose sequence is the user's current
        /// one and whose goal is met. Null means nothing can be claimed now.
        /// </summary>
        RefAchievement_Record FindRewadableSlotData()
        {
            foreach (var slot in slots)
            {
                if (false == slot.root.gameObject.activeSelf)
                    continue;

                if (slot.IsRewardable(cur_achievement_seq, cur_repeat_count))
                    return slot.RefData;
            }
            return null;
        }
        /// <summary>
        /// Width grows linearly with the number of visible slots, and height is kept. Example:
        /// reserved_width 1.5 and additional_slot_width 2 with 3 slots give 1.5 + 2 * 3 = 7.5.
        /// </summary>
        void ResizeBoard(int view_slot)
        {
            Vector2 cur_size = this.board.size; 
            float refined_width =  reserved_width + additional_slot_width*view_slot;
            this.board.SetSize(new Vector2(refined_width, cur_size.y));
        }

        void UpdateViewSlots()
        {

            // Slots fill from the right end. Example: 5 slots and 3 records hide slots 0 and 1 and
            // put records 0, 1 and 2 into slots 2, 3 and 4. With more records than slots, only the
            // first slots.Length records appear.
            int view_size = Mathf.Min(this.slots.Length, this.view_able_refs.Count);
            // Hidden first so that only a rewardable slot found below turns it back on; otherwise
            // a marker left by an earlier call would stay.
            this.root_rewadable.gameObject.SetActive(false);
            for (int i = 0; i < this.slots.Length - view_size; ++i)
            {
                this.slots[i].SetActive(false);
            }
            
            // update progress bar
            int per_count = 0;
            for (int i = this.slots.Length - view_size, j = 0; i < this.slots.Length; ++i, ++j)
            {
                RefAchievement_Record data = this.view_able_refs[j];
                this.slots[i].SetActive(true);
                // per_count carries the previous record's goal into the next slot, so each gauge
                // measures the span between the previous goal and its own, starting from 0. A
                // record whose sequence is below the user's current one is drawn as completed.
                this.slots[i].Setup(data, per_count, cur_repeat_count, data.sequence < cur_achievement_seq);
                per_count = data.goal_count;

                // Only the first rewardable slot gets the marker, because the activeSelf check
                // fails once the marker has been placed.
                if (false == root_rewadable.gameObject.activeSelf
                    && this.slots[i].IsRewardable(cur_achievement_seq, cur_repeat_count))
                {
                    root_rewadable.gameObject.SetActive(true);
                    root_rewadable.localPosition = this.slots[i].root.localPosition;
                }
            }

            this.ResizeBoard(view_size);
        }
        public void Setup(int season_id, int floor)
        {
            GarriNex.SandBox.RefStageTrophyAchievement.RefStageTrophyAchievement_Record ref_data = GarriNex.SandBox.RefStageTrophyAchievement.GetInstance().Get(season_id, floor);

            if(null == ref_data)
            {
                this.gameObject.SetActive(false);
                return;
            }

            _season_id = season_id;
            _floor = floor;

            achievement_id = 0;

            view_able_refs.Clear();
            achievement_id = ref_data.achievement_id;
            // Looked up by achievement_id through GClass163.GClass163_0. A null result is allowed,
            // and the fallback properties handle it.
            cur_user_progressed_data = GClass163.GClass163_0.method_1().method_71().method_8(achievement_id);
            
            // Sequences are read as 1, 2, 3 and so on. The walk stops at the first missing one, so
            // a gap ends the list there.
            int index = 1;
            RefAchievement_Record achieve_ref = RefAchievement.GetInstance().GetRefData(this.achievement_id, 1);
            while (null != achieve_ref)
            {
                view_able_refs.Add(achieve_ref);

                ++index;
                achieve_ref = RefAchievement.GetInstance().GetRefData(this.achievement_id, index);
            }


            RefAchievement_Record last_ref = view_able_refs[view_able_refs.Count - 1];
            // The count text compares the user's count with the goal of the last record. Example:
            // count 7 with a last goal of 30 shows 7/30.
            txt_acc_count.SetText(string.Format("{0}/{1}", cur_repeat_count, last_ref.goal_count));
            txt_area.SetText(MultiLangTable.GetString("COMMON_AREA_PARAM", floor));
            this.UpdateViewSlots();
        }

        /// <summary>
        /// Checks run in this order: a completed sequence opens the achievement list, a met goal
        /// claims whichever slot is rewardable now, a type 90 reward opens the guardian info popup,
        /// and anything else opens the achievement list focused on the slot's achievement.
        /// </summary>
        IEnumerator OnBtnClick(ButtonControl b)
        {
            SeqSlot slot = FindSlot(b);
            if (slot.RefData.sequence < cur_achievement_seq)
            {
                UI_Achievement.instance.Show();
                UI_Achievement.instance.SetFocusAchievemtnt(slot.RefData.achievement_ref_id);
                yield break;
            }

            // The claim uses FindRewadableSlotData rather than the clicked slot, so pressing a
            // later slot whose goal is already met still claims the current sequence's reward.
            // When nothing is rewardable, the click falls through to the checks below.
            if (slot.RefData.goal_count <= cur_repeat_count)
            {
                // 보상 받을 수 있는 슬롯 가져오기
                RefAchievement_Record rewardable_slot = FindRewadableSlotData();
                // The reward coroutine runs on GClass163.GClass163_0, so its lifetime is tied to
                // that object rather than to this widget. This coroutine waits for it to finish
                // before rebuilding.
                if (null != rewardable_slot)
                {
                    // 연출 들어가기 전에, 굴려서 연출 하기 전에 보상이 타결 되도록 처리.                    
                    yield return GClass163.GClass163_0.StartCoroutine(
                       UI_Stage_Normal.instance._RewardAchievementProcess(rewardable_slot)
                    );

                    // 성장 슬롯 관리
                    Setup(_season_id, _floor);
                    // Returning here stops the click from also opening a popup after the claim.
                    yield break;
                }
            }

            if (slot.RefData.reward_type == 90)
            {
                // 소환 가이드 정보창을 열어준다.
                UI_OtherUserInfo.instance.Show();
                UI_OtherUserInfo.instance.LoadUserGuardianSummoned(slot.RefData.reward_param1);
                yield break;
            }            
            else
            {
                UI_Achievement.instance.Show();
                UI_Achievement.instance.SetFocusAchievemtnt(slot.RefData.achievement_ref_id);
            }
        }
		
        /// <summary>
        /// Because filling is right-aligned, the first active slot holds view_able_refs[0]. Returns
        /// null when every slot is hidden.
        /// </summary>
        public SeqSlot FindFirstAchievementRewardItemSlot()
        {
            foreach (SeqSlot slot in slots)
            {
                if (false == slot.root.gameObject.activeSelf)
                    continue;

                return slot;
            }

            return null;
        }

        /// <summary>
        /// Serializable, so each slot's widgets are assigned in the Unity inspector through the
        /// slots array.
        /// </summary>
        [System.Serializable]
        public class SeqSlot
        {
            public Transform root;
            public UI_Guardian_Item slot;
            public TextLabel txt_goal_count;            
            public SpriteGauge gauge;
            public ButtonControl btn;
            public MeshSprite complete_check;

            RefAchievement_Record _ref_achieve;

            public RefAchievement_Record RefData { get { return _ref_achieve; } }

            public void SetCallback(GameObject obj, string callback)
            {
                if (null != btn)
                    btn.SetCallback(obj, callback);
            }
            public void SetActive(bool active)
            {
                root.gameObject.SetActive(active);
            }

            /// <summary>
            /// True only for the user's current sequence once its goal is reached. Example: a
            /// record with sequence 2 and goal 10 is rewardable at sequence 2 with count 12, but
            /// not at count 9 and not at sequence 3.
            /// </summary>
            public bool IsRewardable(int sequence, int repeat_cout)
            {
                return RefData.sequence == sequence && RefData.goal_count <= repeat_cout;
            }

            public void Setup(RefAchievement_Record ref_achieve, int previos_goal_count, int repeat_count, bool completed)
            {
                this._ref_achieve = ref_achieve;
                btn.btn_enable = !completed;
                float gauge_now = 0;
                // The gauge is 0 at or below the previous goal, 1 past this goal, and a linear
                // fraction in between. Example: previous goal 10, goal 20 and count 15 give (15 -
                // 10) / (20 - 10) = 0.5; count 20 gives 1.
                if (repeat_count <= previos_goal_count)
                {
                    gauge_now = 0;
                }
                else if (this._ref_achieve.goal_count < repeat_count)
                {
                    gauge_now = 1;
                }
                else
                {
                    gauge_now = (repeat_count - (float)previos_goal_count) / (this._ref_achieve.goal_count - previos_goal_count);
                }

                gauge.SetGaugeNow(gauge_now);
                txt_goal_count.SetText(ref_achieve.goal_count.ToString());
                UpdateRewardSlot();

                this.complete_check.gameObject.SetActive(completed);
            }

            /// <summary>
            /// slot.Init() resets the slot before each reward type fills it. Types 10, 20, 30, 40,
            /// 70 and 130 show reward_param1 as the amount and use tex_reward entries 0 to 5 in
            /// that order. Types 90 and default build a guardian or an item object and let the slot
            /// draw it.
            /// </summary>
            void UpdateRewardSlot()
            {
                slot.Init();
                switch (this._ref_achieve.reward_type)
                {
                    case 10:
                        {
                            // 크리스탈
                            this.slot.txt_item_count.SetText("x" + this._ref_achieve.reward_param1.ToString("N0"));
                            this.slot.board.SetTexture(GClass55.smethod_4(1), TelteLor.Scene.AssetType.BuildIn);
                            this.slot.icon.SetTexture(UI_Achievement.instance.tex_reward[0]);
                            this.slot.txt_item_count.gameObject.SetActive(true);
                            this.slot.icon.gameObject.SetActive(true);
                        }
                        break;
                    case 20:
                        {
                            // N0 formats with group separators and no decimals, so 12500 shows as
                            // x12,500 under a culture that groups digits with commas.
                            this.slot.txt_item_count.SetText("x" + this._ref_achieve.reward_param1.ToString("N0"));
                            this.slot.board.SetTexture(GClass55.smethod_4(1), TelteLor.Scene.AssetType.BuildIn);
                            this.slot.icon.SetTexture(UI_Achievement.instance.tex_reward[1]);
                            this.slot.txt_item_count.gameObject.SetActive(true);
                            this.slot.icon.gameObject.SetActive(true);
                        }
                        break;
                    case 30:
                        {
                            // 골드
                            this.slot.txt_item_count.SetText("x" + this._ref_achieve.reward_param1.ToString("N0"));
                            this.slot.board.SetTexture(GClass55.smethod_4(1), TelteLor.Scene.AssetType.BuildIn);
                            this.slot.icon.SetTexture(UI_Achievement.instance.tex_reward[2]);
                            this.slot.txt_item_count.gameObject.SetActive(true);
                            this.slot.icon.gameObject.SetActive(true);
                        }
                        break;
                    case 40:
                        {
                            // 자유 조각
                            this.slot.txt_item_count.SetText("x" + this._ref_achieve.reward_param1.ToString("N0"));
                            this.slot.board.SetTexture(GClass55.smethod_4(1), TelteLor.Scene.AssetType.BuildIn);
                            this.slot.icon.SetTexture(UI_Achievement.instance.tex_reward[3]);
                            this.slot.txt_item_count.gameObject.SetActive(true);
                            this.slot.icon.gameObject.SetActive(true);
                        }
                        break;
                    case 70:
                        {
                            this.slot.txt_item_count.SetText("x" + this._ref_achieve.reward_param1.ToString("N0"));
                            this.slot.board.SetTexture(GClass55.smethod_4(1), TelteLor.Scene.AssetType.BuildIn);
                            this.slot.icon.SetTexture(UI_Achievement.instance.tex_reward[4]);
                            this.slot.txt_item_count.gameObject.SetActive(true);
                            this.slot.icon.gameObject.SetActive(true);
                        }
                        break;
                    case 90:
                        {
                            // 가디언
                            GuardianTable.GuardianData ref_char = GClass191.GetGuardian(this._ref_achieve.reward_param1);

                            if (null != ref_char)
                            {
                                // Built from reward_param1 so the slot can draw the guardian
                                // reward. The table check above keeps it from being built for an
                                // id the table does not have.
                                GClass38 guardian = new GClass38();
                                guardian.method_27(_ref_achieve.reward_param1, 1, 0);
                                this.slot.Setup(guardian);
                            }
                            else
                            {
                                Debug.Log(string.Format("Unknow Guardian Reward Setted In Trophy Achive {0}", this._ref_achieve.achievement_ref_id));
                                return;
                            }
                        }
                        break;
                    case 130:
                        {
                            this.slot.txt_item_count.SetText("x" + this._ref_achieve.reward_param1.ToString("N0"));
                            this.slot.board.SetTexture(GClass55.smethod_4(1), TelteLor.Scene.AssetType.BuildIn);
                            this.slot.icon.SetTexture(UI_Achievement.instance.tex_reward[5]);
                            this.slot.txt_item_count.gameObject.SetActive(true);
                            this.slot.icon.gameObject.SetActive(true);
                            break;
                        }
                    default:
                        {
                            // Any other type treats reward_param1 as an item id and reward_param2
                            // as the count. An unknown id only logs, and the slot stays as Init
                            // left it.
                            RefItem.RefItem_Record itemRef = GClass192.smethod_0(this._ref_achieve.reward_param1);
                            if (null != itemRef)
                            {
                                GClass55 item = new GClass55();
                                item.method_0(this._ref_achieve.reward_param1, this._ref_achieve.reward_param2);
                                this.slot.Setup(item);
                                this.slot.txt_item_count.SetText("x" + this._ref_achieve.reward_param2.ToString("N0"));
                            }
                            else
                            {
                                Debug.Log(string.Format("Unknow Item Reward Setted In Trophy Achive {0}", this._ref_achieve.achievement_ref_id));
                            }
                        }
                        break;
                }
            }
        }
    }
}
