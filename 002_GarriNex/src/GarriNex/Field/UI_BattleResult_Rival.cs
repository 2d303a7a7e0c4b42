/*
 * Runs the rival-battle result screen as a timed sequence: title, two NPC speech panels, a reward
 * box on a win, then navigation buttons. Assigning CurrentStep starts that step's coroutine, which
 * arms a deadline and sets step_started. Update then calls the matching Process method each frame
 * until it assigns the next step. Setup must run first: it resets panels and buttons, reads the
 * battle context from FieldControl and locks the back button until the Control step.
 * ReplaceBackground hides a scene object named "Background" while it is enabled and restores it
 * when disabled or destroyed, or after replace_time seconds.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

using TelteLor;
using TelteLor.Scene;
using TelteLor.UI;

using GarriNex.Effect;
using GarriNex.SandBox;
using GarriNex.MainUI;
using Util = TelteLor.Util;

namespace GarriNex.Field
{
	public class UI_BattleResult_Rival : MonoBehaviour 
	{
        /// <summary>
        /// Indexed by the leveled reward index computed in StartStep_Item; the chosen name is
        /// spawned as an effect on the show box.
        /// </summary>
        static readonly string[] chest_effect = 
        {
            "ui_goldentooth_box01",
            "ui_goldentooth_box02",
            "ui_goldentooth_box03",
            "ui_goldentooth_box04",            
        };

        #region NPC Process Setting

        /// <summary>
        /// One speech panel. Setup picks the icon and a win or lose message and arms a start time.
        /// Process is polled each frame; once that time passes it reveals the message and plays the
        /// animation, and IsEnd then reports true.
        /// </summary>
        [System.Serializable]
        public class NpcProcess
        {
            public Transform root;
            public MeshSprite npc_icon;
            public Transform root_message;
            public TextLabel message;
            public float start_delay;
            public Animation ani;

            /// <summary>
            /// Absolute Time.time at which the message appears, start_delay seconds after Setup.
            /// </summary>
            private float tostart;
            private bool endProcess = false;
            public bool IsEnd
            {
                get
                {
                    return endProcess;
                }                
            }

            public bool active
            {
                get
                {
                    return root.gameObject.activeSelf;
                }
                set
                {
                    root.gameObject.SetActive(value);                    
                }
            }

            /// <summary>
            /// won selects the message type. StartStep_Npc passes the opposite flag to the
            /// opponent's panel, so the two NPCs always speak opposite message types.
            /// </summary>
            public void Setup( int npc_ref_id, bool won)
            {
                npc_icon.SetTexture( RivalNpcSpeech.instance.GetSponsorIcon(npc_ref_id), AssetType.BundleResource);

                int speechType;
                if ( won)
                    speechType = (int)DataCenter.NpcMessageType.WinNpcMessage;
                else
                    speechType = (int)DataCenter.NpcMessageType.LoseNpcMessage;
                message.SetText( RivalNpcSpeech.instance.GetNpcSpeechForBattle( speechType, npc_ref_id));

                // The message stays hidden until Process reveals it, and endProcess is cleared so
                // a reused panel can run again.
                root_message.gameObject.SetActive(false);
                endProcess = false;

                tostart = Time.time + start_delay;
            }
            
            public void Process()
            {
                // Fires once: after endProcess becomes true, further calls do nothing, so the
                // animation is not restarted every frame.
                if (endProcess == false && tostart <= Time.time)
                {
                    root_message.gameObject.SetActive(true);
                    ani.Play();
                    endProcess = true;
                }
            }
        }

        public NpcProcess sponsor;
        public NpcProcess matched;

        #endregion

        private A.BattleContext battle_context;

        #region Bonus Setting

        private float show_info_time = 0;
        public float show_box_delay;

        public UI_Booties_Item item_source_extra;
        public UI_Booties_Item item_source;
        public Transform item_root;

        /// <summary>
        /// Holds copies of reward slots. AddItem fills show_box_slots in order. Once the view delay
        /// passes, Process launches a move from each copy toward its original slot, waits
        /// showbox_close_delay, and then hides the box because it is empty.
        /// </summary>
        [System.Serializable]
        public class ShowBox
        {
            public Transform tr_show_box;
            public Transform root_item_slot;
            public UI_Booties_Item[] show_box_slots;
            public List<Transform> move_target;
            public Vector3[] root_item_positions;
            public float showbox_view_delay;
            public float showbox_close_delay;
            public UI_MoveToObj.MovetoParam move_to_param;

            /// <summary>
            /// Count of filled entries in show_box_slots and move_target. AddItem indexes by it, so
            /// it must stay below the lengths of show_box_slots and root_item_positions.
            /// </summary>
            private int visible_item_count = 0;

            public int AcitvatedItemCount
            {
                get
                {
                    return visible_item_count;
                }
            }

            /// <summary>
            /// Also called by Process right after launching the moves, so the next timed pass sees
            /// zero items and closes the box.
            /// </summary>
            public void Reset()
            {
                visible_item_count = 0;

                foreach( var slot in show_box_slots )
                {
                    slot.gameObject.SetActive(false);
                }

                move_target.Clear();
            }

            private float target_to_delay;

            public bool active
            {
                get
                {
                    return tr_show_box.gameObject.activeSelf;
                }

                set
                {
                    tr_show_box.gameObject.SetActive(value);
                    // Setting active, in either direction, restarts the view delay that Process
                    // measures from.
                    target_to_delay = Time.time + showbox_view_delay;
                }
            }

            /// <summary>
            /// Each added slot becomes a move target, and its copy fills the next free show slot.
            /// root_item_slot is moved to the position listed for the current count, so after the
            /// third item it sits at root_item_positions[2].
            /// </summary>
            public void AddItem( UI_Booties_Item base_slot )
            {
                move_target.Add( base_slot.transform );
                show_box_slots[visible_item_count].Setup(base_slot);
                show_box_slots[visible_item_count].gameObject.SetActive(true);

                root_item_slot.localPosition = root_item_positions[visible_item_count];
                visible_item_count++;
            }

            /// <summary>
            /// Returns true while the box is still running and false once it has hidden itself. The
            /// first timed pass launches moves, resets the box and sets the close delay; the next
            /// pass finds zero items and hides it.
            /// </summary>
            public bool Process()
            {
                if( target_to_delay <= Time.time )
                {
                    if( visible_item_count > 0)
                    {
                        for (int i = 0; i < visible_item_count; i++)
                        {
                            // The shared move_to_param is retargeted before each copy, so fader i
                            // heads to move_target[i], the original slot of show slot i.
                            move_to_param.dest_tr = move_target[i];
                            var fader = move_to_param.CreateMoveFaderByCopy(show_box_slots[i].transform);
                            if (fader != null)
                            {
                                fader.StartMove();
                                show_box_slots[i].gameObject.SetActive(false);
                            }
                            else
                            {
                                // When no fader is created, the callback message is sent
                                // immediately, so the callback object still gets one message per
                                // item.
                                move_to_param.callback_obj.SendMessage(move_to_param.callback_name);
                            }
                        }

                        this.Reset();
                        target_to_delay = Time.time + showbox_close_delay;
                    }
                    else
                    {
                        this.active = false;

                        return false;
                    }
                }

                return true;
            }
        }

        public ShowBox show_box;

        /// <summary>
        /// Counts completed reward moves in EndMoveBooties; it is reset when the Item step starts
        /// and again once all slots have arrived.
        /// </summary>
        private int booties_count = 0;

        #endregion

        #region Button

        public ButtonControl btn_pub;
        public ButtonControl btn_town;

        #endregion

        public static UI_BattleResult_Rival instance;

        public TextLabel txt_result_title;
        public Transform root_reward;
        
        AniModule ani;

        /// <summary>
        /// Order of the result sequence. None starts no coroutine and has no case in Update, so
        /// nothing runs for it.
        /// </summary>
        public enum Step
        {
            None,
            Title,
            NPC,
            Item,
            Control,
        }

        /// <summary>
        /// Visibility of the reward root doubles as the win flag, so showing the rewards and
        /// reading the result are the same state.
        /// </summary>
        bool battle_won
        {
            get
            {
                return root_reward.gameObject.activeSelf;
            }
            set
            {
                root_reward.gameObject.SetActive(value);
            }
        }

        Step _step;
        public Step CurrentStep
        {
            get
            {
                return _step;
            }
            // Assigning a step clears step_started, so Update pauses until the new step's
            // coroutine arms it. Each step except None starts its coroutine here.
            set
            {
                _step = value;

                step_started = false;

                switch( _step)
                {
                    case Step.Title:
                        StartCoroutine(this.StartStep_Title());
                        break;
                    case Step.NPC:
                        StartCoroutine(this.StartStep_Npc());
                        break;
                    case Step.Item:
                        StartCoroutine(this.StartStep_Item());
                        break;
                    case Step.Control:
                        StartCoroutine(this.StartStep_Control());
                        break;
                }
            }
        }

        void Awake()
        {
            instance = this;
        }

        public void Setup()
        {
            ani = gameObject.GetComponent<AniModule>();

            // StartCoroutine runs StartStep_Title up to its first yield, so the 0.5 second title
            // timer starts here, before the rest of Setup.
            CurrentStep = Step.Title;

            show_box.Reset();
            show_box.active = false;

            sponsor.active = false;
            matched.active = false;

            btn_town.btn_enable = false;
            btn_town.gameObject.SetActive( false);

            btn_pub.btn_enable = false;
            btn_pub.gameObject.SetActive( false);

            // Both templates are kept hidden under this object; MakeNewItem and MakeNewItemExtra
            // clone them.
            item_source.transform.parent = transform;
            item_source.gameObject.SetActive(false);
            item_source_extra.transform.parent = transform;
            item_source_extra.gameObject.SetActive( false);

            // bool_1 of the battle context sets the win state. That state drives the title text,
            // both speech types, and whether the Item step runs.
            battle_context = FieldControl.instance.GetBattleContext();
            battle_won = battle_context.bool_1;

            // title
            if( battle_won)
                txt_result_title.SetText( MultiLangTable.GetString("BATTLE_RESULT_WIN"));
            else
                txt_result_title.SetText( MultiLangTable.GetString("BATTLE_RESULT_LOSE"));

            battle_won = battle_context.bool_1;

            // Locks the back button for the whole sequence; StartStep_Control releases it once the
            // buttons are shown.
            AlphaFader.SceneChangeBackButtonLock = true;

            // 생성 item을 초기화한다.
            Util.DestroyAllChildren( item_root.gameObject);
        }

        void Update()
        {
            // Keeps Process methods from running between a step assignment and its coroutine
            // arming the timers.
            if( step_started == false)
                return;

            switch( _step)
            {
                case Step.Title:
                    ProcessTitle();
                    break;
                case Step.NPC:
                    ProcessNpc();
                    break;
                case Step.Item:
                    ProcessItem();
                    break;
                case Step.Control:
                    ProcessControl();
                    break;
            }
        }

        float step_end_time;
        bool step_started;

        IEnumerator StartStep_Title()
        {
            // The title holds for 0.5 seconds; ProcessTitle then moves to NPC.
            step_end_time = Time.time + 0.5f;
            step_started = true;
           
            yield break;
        }

        void ProcessTitle()
        {
            if (step_end_time <= Time.time)
            {
                EndStep_Title();
            }
        }

        void EndStep_Title()
        {
            CurrentStep = Step.NPC;
        }

        /// <summary>
        /// Both panels appear at once. The sponsor gets the win message when battle_won is true and
        /// the opponent the other type; each reveals its message after its own start_delay.
        /// </summary>
        IEnumerator StartStep_Npc()
        {
            step_end_time = Time.time + 0.5f;
            sponsor.Setup(RivalNpcSpeech.instance.sponsor_npc_id, battle_won);
            matched.Setup(battle_context.gclass150_0.mercenaryOpponent_0.npc_ref_id, !battle_won);
            sponsor.active = true;
            matched.active = true;
            step_started = true;            
            yield break;
        }

        void ProcessNpc()
        {
            // Nothing is polled during the first 0.5 seconds of this step.
            if (step_end_time >= Time.time)
                return;

            sponsor.Process();
            matched.Process();

            // Advances only after both panels have revealed their messages.
            if (sponsor.IsEnd && matched.IsEnd && step_end_time <= Time.time )
            {
                EndStep_Npc();
                step_started = false;
            }
        }

        /// <summary>
        /// A loss skips the reward step and goes straight to the buttons.
        /// </summary>
        void EndStep_Npc()
        {
            if (battle_won)
            {
                CurrentStep = Step.Item;
            }
            else
            {
                CurrentStep = Step.Control;
            }           
        }

        /// <summary>
        /// Clones item_source for game items and guardians, enables the clone and attaches it under
        /// item_root.
        /// </summary>
        UI_Booties_Item MakeNewItem()
        {
            var newobj = (GameObject)GameObject.Instantiate( item_source.gameObject);
            newobj.gameObject.SetActive(true);
            ChildAttachData.AttachToParent( item_root, newobj.transform);

            var bgr = newobj.GetComponent<UI_Booties_Item>();
            return bgr;
        }

        /// <summary>
        /// Same as MakeNewItem but clones item_source_extra; used for the coin, ruby and
        /// friendship-point slots.
        /// </summary>
        UI_Booties_Item MakeNewItemExtra()
        {
            var newobj = (GameObject)GameObject.Instantiate(item_source_extra.gameObject);
            newobj.gameObject.SetActive(true);
            ChildAttachData.AttachToParent(item_root, newobj.transform);

            var bgr = newobj.GetComponent<UI_Booties_Item>();
            return bgr;
        }

        /// <summary>
        /// Builds one slot per positive amount in a fixed order: Int64_0 as coin, Int64_9 as ruby,
        /// Int32_0 as friendship points, then each entry of method_21 and method_22. Each slot sits
        /// at a lower local x than the previous one; with widths of 100 at scale 1 the slots land
        /// at 0, -100 and -200.
        /// </summary>
        IEnumerator StartStep_Item()
        {
            A.GameItem[] array = battle_context.method_21();

            booties_count = 0;

            A.Guardian[] array2 = battle_context.method_22();

            List<UI_Booties_Item> item_col = new List<UI_Booties_Item>();
            float slotOffset = 0;

            // Clear existing coin result
            UI_BattleResult.instance.ClearBootiesSlot();

            if (battle_context.Int64_0 > 0)
            {
                UI_Booties_Item item = MakeNewItemExtra();
                item.SetupCoin( battle_context.Int64_0);
                item.transform.localPosition = new Vector3(slotOffset, 0, 0);
                slotOffset -= item.width * item.transform.localScale.x;
                item_col.Add(item);
            }

            if (battle_context.Int64_9 > 0)
            {
                UI_Booties_Item item = MakeNewItemExtra();
                item.SetupRuby(battle_context.Int64_9);
                item.transform.localPosition = new Vector3(slotOffset, 0, 0);
                slotOffset -= item.width * item.transform.localScale.x;
                item_col.Add(item);
            }


            if (battle_context.Int32_0 > 0)
            {
                UI_Booties_Item item = MakeNewItemExtra();
                item.SetupFriendshipPoint(battle_context.Int32_0);
                item.transform.localPosition = new Vector3(slotOffset, 0, 0);
                slotOffset -= item.width * item.transform.localScale.x;

                item_col.Add(item);
            }

            if (array != null)
            {
                foreach (var a in array)
                {

                    UI_Booties_Item item = MakeNewItem();
                    item.Setup(a);
                    item.transform.localPosition = new Vector3(slotOffset, 0, 0);
                    slotOffset -= item.width * item.transform.localScale.x;
                    item_col.Add(item);
                }
            }

            if (array2 != null && array2.Length >0)
            {
                foreach (var a in array2)
                {
                    UI_Booties_Item item = MakeNewItem();
                    item.Setup(a);
                    item.transform.localPosition = new Vector3(slotOffset, 0, 0);
                    slotOffset -= item.width * item.transform.localScale.x;
                    item_col.Add(item);
                }
            }

            // After the reversal, the last-built slot comes first. Each slot is hidden by
            // SetInvisibleMode until EndMoveBooties reveals them all, and each is registered with
            // UI_BattleResult, whose slot count EndMoveBooties waits for.
            item_col.Reverse();
            foreach (var a in item_col)
            {
                a.SetInvisibleMode(true);
                show_box.AddItem(a);
                UI_BattleResult.instance.AddBootiesSlot(a);
            }

            if (show_box.AcitvatedItemCount > 0)
            {
                // When a tracker group root exists, its world origin is converted into the box
                // parent's local space and the box is moved there. Otherwise the box stays where
                // it is.
                Transform tr = FieldUI_Tracker.instance.GetTrackerGroupRoot(FieldUI_Tracker_Group.AlignType.None);
                if (tr == null)
                {
                    tr = show_box.tr_show_box;
                }
                else
                {
                    Vector3 vec = tr.TransformPoint(Vector3.zero);
                    Vector3 localVec = show_box.tr_show_box.parent.InverseTransformPoint(vec);
                    show_box.tr_show_box.localPosition = localVec;
                }

                // The opponent level picks an index that is decremented when positive, so 0 and 1
                // both select the first chest effect and 2 selects the second.
                int leveled_reward_index = 0;
                RefMercenaryReward.GetInstance().FindLeveledReward(battle_context.gclass150_0.mercenaryOpponent_0.opponent_level, out leveled_reward_index);

                {
                    // level 연산
                    if (leveled_reward_index > 0)
                        leveled_reward_index--;
                }


                string chest_effect_name = chest_effect[leveled_reward_index];

                Effect_BasicParam.AsyncSpawnResult spawn_result = new Effect_BasicParam.AsyncSpawnResult();
                // The coroutine waits here for the spawn to finish before starting the box timer
                // and arming the step.
                yield return Effect_BasicParam.Spawn(chest_effect_name, AssetType.FieldAsset, show_box.tr_show_box, show_box.tr_show_box, spawn_result);
                var ret = spawn_result.effect_result;

                show_info_time = Time.time + show_box_delay;

                step_started = true;

                yield break;
            }
            else
            {
                // With no reward slots, the Item step hands over directly to Control.
                CurrentStep = Step.Control;
            }

            yield break;
        }

        /// <summary>
        /// Two phases: a nonzero show_info_time means waiting show_box_delay before opening the
        /// box. Zeroing it switches to the phase in which show_box.Process drives the moves.
        /// </summary>
        void ProcessItem()
        {
            if ( show_info_time != 0)
            {
                if ( show_info_time <= Time.time)
                {
                    show_box.active = true;

                    show_info_time = 0;
                }
            }
            else
            {
                show_box.Process();                
            }
        }

        void EndStep_Item()
        {
            CurrentStep = Step.Control;
        }

        /// <summary>
        /// Counts finished moves. When the count equals UI_BattleResult's slot count, every slot is
        /// made visible again, the counter resets and the sequence moves to Control.
        /// </summary>
        void EndMoveBooties()
        {
            this.booties_count++;
            if (booties_count == UI_BattleResult.instance.BootiesSlots.Length)
            {
                foreach (var a in UI_BattleResult.instance.BootiesSlots)
                {
                    a.SetInvisibleMode(false);
                }
                this.booties_count = 0;
                this.EndStep_Item();
            }
        }


        /// <summary>
        /// Shows both buttons, binds them by method name to handlers on this object, enables them,
        /// and releases the back-button lock set in Setup.
        /// </summary>
        IEnumerator StartStep_Control()
        {
            btn_town.gameObject.SetActive(true);
            btn_town.SetCallback( gameObject, "OnBtnTown");
            btn_town.btn_enable = true;

            btn_pub.gameObject.SetActive(true);
            btn_pub.SetCallback(gameObject, "OnBtnPub");

            btn_pub.btn_enable = true;

            step_started = true;
            AlphaFader.SceneChangeBackButtonLock = false;
            yield break;
        }

        void ProcessControl()
        {
        }

        void EndStep_Control()
        {
        }

        /// <summary>
        /// Disables its own button while End_EndBattleRival(0) runs as a coroutine on AppControl,
        /// and re-enables it when that finishes.
        /// </summary>
        IEnumerator OnBtnPub( ButtonControl b)
        {
            btn_pub.btn_enable = false;

            UI_BattleResult.instance.Hide();

            yield return AppControl.instance.StartCoroutine(FieldControl.instance.End_EndBattleRival(0));
            btn_pub.btn_enable = true;

            yield break;
        }

        /// <summary>
        /// Follows the OnBtnPub pattern but ends the battle with the Town type.
        /// </summary>
        IEnumerator OnBtnTown( ButtonControl b)
        {
            btn_town.btn_enable = false;

            UI_BattleResult.instance.Hide();

            yield return AppControl.instance.StartCoroutine(FieldControl.instance._End_EndBattle(FieldControl.EndBattleType.Town));
            btn_town.btn_enable = true;
            
            yield break;
        }
	}
}

namespace GarriNex.Effect
{
    #region Misc

    /// <summary>
    /// While enabled, hides the scene object named "Background", shows replace_bg and tints the
    /// field camera; every restore path undoes all three.
    /// </summary>
    public class ReplaceBackground : MonoBehaviour
    {
        public float delay_time;
        public float replace_time = 3.0f;
        public GameObject replace_bg;
        public Color camera_bg_color = Color.black;

        /// <summary>
        /// Cached on the first ReplaceBG because GameObject.Find only returns active objects, and
        /// this object is deactivated right afterwards.
        /// </summary>
        GameObject back_ground;
        float restore_time;

        /// <summary>
        /// On first activation OnEnable runs before Start, so ReplaceBG runs twice; the second call
        /// only restarts the restore timer.
        /// </summary>
        void Start()
        {
            ReplaceBG();
        }

        void Update()
        {
            // A restore_time of 0 means no restore is pending; RestoreBG zeroes it, so the timed
            // restore fires once.
            if (restore_time > 0 && restore_time < Time.time)
            {
                RestoreBG();
            }
        }

        void OnEnable()
        {
            ReplaceBG();
        }

        void OnDestroy()
        {
            RestoreBG();
        }

        void OnDisable()
        {
            RestoreBG();
        }

        public void RestoreBG()
        {
            if (GarriNex.Field.FieldCamera.instance != null)
            {
                // The camera is set to black on restore, independent of camera_bg_color.
                GarriNex.Field.FieldCamera.instance.camera.backgroundColor = Color.black;
            }

            if (back_ground != null)
            {
                back_ground.SetActive(true);
            }

            if (replace_bg != null)
            {
                replace_bg.SetActive(false);
            }

            restore_time = 0;
        }

        public void ReplaceBG()
        {
            if (GarriNex.Field.FieldCamera.instance != null)
            {
                GarriNex.Field.FieldCamera.instance.camera.backgroundColor = camera_bg_color;
            }

            if ( back_ground == null)
                back_ground = GameObject.Find("Background");

            if (back_ground != null)
            {
                back_ground.SetActive(false);
            }

            if (replace_bg != null)
            {
                replace_bg.SetActive(true);
            }

            // Each replace schedules an automatic restore replace_time seconds later, three by
            // default.
            restore_time = Time.time + replace_time;
        }


    }

    #endregion
}
