/*
 * Drives one battle on the field as a step machine: Update reads `step` each frame and calls the
 * matching Process_ method, and each Start_ method sets `step` and `step_end_time` to hand control
 * on. Awake picks the mode-specific anchor transforms from the scene-change hint and precomputes
 * every guardian, friend and formation offset relative to the chosen PC anchor. Do_PrepareField
 * fills the battle packet `bd` for the mode, then presentation spawns the PC and guardians and
 * sends the packet. Start_PrepareNextSequence spawns the next squad, and Start_Seek and
 * Process_Seek walk everyone into place before monster appearance, quest speech or skill
 * selection. `cur_sequence_index`, `cur_squad`, `monsters` and `bd` are shared by all of these
 * steps, so their order matters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarriNex.SandBox;
using static GarriNex.SandBox.RefMap;
using TelteLor;
using A;
using BD_BattleContext_V2 = A.BattleContext;
using GameUserWS = A.GameSession;
using ACZ_Guardian = A.Guardian;
using ABZ_CharacterData = A.PlayerCharacter;
using ACZ_BattleSkill = A.Skill;
using ACO_ReplayData = A.AttackRecord;
using AVH_PVPResultFiled = A.BattleMonster;
using OdinaryGuardian = A.Guardian;
using ACU_MonsterObject = GarriNex.SandBox.RefMonster.RefMonster_Record;
using QuestDataManager = A.MainQuests;
using ABR_QuestData = A.MainQuest;
using ABO_QuestSubData = A.MainQuestGoal;
using ABO_UpdateCondition = GarriNex.SandBox.RefQuestSub.RefQuestSub_Record;
using AVJ_QuestSeriesMapData = GarriNex.SandBox.RefQuestMain.RefQuestMain_Record;
using GarriNex.MainUI;

//======================================================================================================================
// FieldControl
//
// フィールドで行われる一連の処理全体の管理します。
//======================================================================================================================
namespace GarriNex.Field
{
    public partial class FieldControl : MonoBehaviour
    {
        //==============================================================================================================
        // プロパティ
        //==============================================================================================================
        public static FieldControl instance = null;


        /// <summary>
        /// Awake hands this to FieldRoot.instance and destroys every child carrying an Animation;
        /// its pfb_guardian prefab is instantiated for guardians that have no object yet.
        /// </summary>
        public FieldRoot field_root;
        /// <summary>
        /// Awake may replace this with the raid, challenge or PvP anchor before computing any
        /// offset, so every diff below is measured from the swapped transform.
        /// </summary>
        public Transform pc_pos;								// 剣士の位置
        public Transform pc_pos_for_raid;						// 剣士の位置(レイド用)
        /// <summary>
        /// Only the raid hint replaces this (with pc_friend_pos_for_raid); friend_diff is derived
        /// from it in Awake.
        /// </summary>
        public Transform pc_pos_for_friend;						// 剣士の位置(友達との対戦用)
        public Transform pc_friend_pos_for_raid;				// 剣士の位置(レイド用の友達)
        public Transform pc_pos_for_challenge;					// 剣士の位置(魔王城挑戦用)
        /// <summary>
        /// Swapped to the raid, challenge or PvP array by the scene hint; its length fixes the size
        /// of guardian_diff_poses, and index 0 also places the friend guardian.
        /// </summary>
        public Transform[] guardian_poses;						// 守護獣の表示位置
        public Transform[] guardian_poses_for_raid;				// 守護獣の表示位置(レイド用)
        public Transform[] guardian_poses_for_challenge;		// 守護獣の表示位置(魔王城挑戦用)
        /// <summary>
        /// Start_PrepareNextSequence reads indexes 0 (normal), 1 (raid, or a one-monster challenge
        /// squad) and 2 (a challenge squad with more than one monster), so at least three entries
        /// are needed.
        /// </summary>
        public MonsterFormation[] monster_formations;			// モンスターの配置
        /// <summary>
        /// Filled in Awake as guardian_poses[i].position minus pc_pos.position; for a guardian at
        /// (3,0,1) and the PC at (1,0,0) this gives (2,0,1).
        /// </summary>
        public Vector3[] guardian_diff_poses;					// 剣士の位置から見た、守護獣の距離(展開後に計算)


        /// <summary>
        /// Used as the own-PC anchor when the scene hint is PvP.
        /// </summary>
        public Transform pc_pos_for_pvp;						// PVP用の自分PCの表示位置
        /// <summary>
        /// Origin for the opponent guardian offsets and the spawn point of the opponent PC.
        /// </summary>
        public Transform pc_pos_for_pvp_opponent;				// PVP用の対戦相手PCの表示位置
        public Transform[] guardian_poses_for_pvp;				// PVP用の守護獣の表示位置
        public Transform[] guardian_poses_for_pvp_opponent;		// PVP用の対戦相手守護獣の表示位置
        /// <summary>
        /// Allocated only under the PvP scene hint and stays null otherwise; _SpawnGuardianPresent
        /// indexes it in the PvP branch, so it must be as long as the opponent guardian list.
        /// </summary>
        protected Vector3[] pvp_opponent_guardian_diff_poses;	// 対戦相手PCの位置からみた、対戦相手守護獣の距離(展開後に計算)


        public Transform[] ui_roots;							// UIのRootオブジェクト
        /// <summary>
        /// Awake replaces the inspector value with a one-element array holding the result of
        /// GameObject.Find("Background"), which is null when no active object of that name exists.
        /// </summary>
        public GameObject[] first_pass_release_objects;			// シーン遷移をまたがって存在する、IAP等の都合上移動できないオブジェクトです。インスタンス化した同じ構成のオブジェクトを探して削除させます。


        public int guardian_level;									// バトル用守護獣のレベル
        public int guardian_enchanted_level = 0;					// バトル用守護獣の凸数

        public Transform guardian_spawn_effect;						// 守護獣召喚エフェクト

        /// <summary>
        /// Set through SetBattleGuideCallback; when present, Start_PrepareNextSequence reports the
        /// PrepareNextSequence step to it.
        /// </summary>
        private TA_BattleGuideV2 _tutorial_guide = null;

        // ベーシック情報
        protected ABY_BattleFieldManager field_battle_object_manager = new ABY_BattleFieldManager();
        /// <summary>
        /// Update switches on this every frame; BattlePacket_Waiting, AllStop and QuestScript do
        /// nothing there, so the battle stays put until some other caller changes it.
        /// </summary>
        protected Step step;										// 現在実行中のステップを特定するための enum 変数
        /// <summary>
        /// Zero is a sentinel meaning the current step's coroutine has not finished;
        /// Process_PrepareField and Process_PresentPC return while it is zero and only proceed once
        /// it is set to a real time.
        /// </summary>
        protected float step_end_time;								// 次のステップを開始すべき時間
        /// <summary>
        /// Taken in Awake from ACX_GameUserManager; later used for challenge remaining turns and
        /// the PvE status request.
        /// </summary>
        protected GameUserWS game_user;								// バトル開始時のユーザー情報(スナップショット)
        protected BD_BattleContext_V2 battle_context;				// バトルの開始情報
        /// <summary>
        /// Supplies the course id for the battle packet, the map kind for replay friend attacks and
        /// the sequence records.
        /// </summary>
        protected RefMap_Record ref_map_data;						// 今回のバトルのマップ情報

        protected int pre_trophy_count;								// 戦う前にもっていたトロフィーの数
        protected int current_trophy_count;							// 今回手に入る予定(まだインスタンスに保持しているだけ)のトロフィー数
        /// <summary>
        /// Keyed by sequence index; the PvP branch reads keys 0 and 1, the replay branch replaces
        /// the whole dictionary, and Start_PrepareNextSequence looks up the key after incrementing
        /// the index.
        /// </summary>
        protected Dictionary<int, Squad> monsters = new Dictionary<int, Squad>(); // モンスターのスロット情報


        // PC/守護獣
        protected FieldPC cur_pc;									// 現在操作中のPC
        /// <summary>
        /// Stored into the static preserved PC by DiscardResources.
        /// </summary>
        protected FieldPC main_pc;
        /// <summary>
        /// When non-null it is spawned at pc_pos_for_friend and moves with friend_diff during seek.
        /// </summary>
        protected FieldPC friend_pc;                                // フレンドのキャラクターデータ


        /// <summary>
        /// Spawned at guardian_poses[0] plus friend_diff, so it stands in the same relation to the
        /// first guardian as the friend PC does to the PC.
        /// </summary>
        protected FieldGuardian   friend_guardian;                  // フレンドの出撃守護獣

        /// <summary>
        /// Allocated on first spawn from the length of guardian_array and reused afterwards; it
        /// stays null in PvP-style battles, which Start_Seek and Process_Seek check for.
        /// </summary>
        protected FieldGuardian[] guardians;						// PCが一緒に出撃している守護獣
        /// <summary>
        /// Exposed only through GetDeckGuardians.
        /// </summary>
        protected ACZ_Guardian[] current_deck_guardians;			// デッキの守護獣

        /// <summary>
        /// Written by Do_PrepareField and InitPVPData, then passed to task.Init and sent with both
        /// packet coroutines; its list fields must be long enough for the indexes written.
        /// </summary>
        protected BD_BattlePacket bd = new BD_BattlePacket();								// モンスター達の情報
        protected ACD_ActionData action_data = new ACD_ActionData();

        #region PVP対応
        /// <summary>
        /// Spawned at pc_pos_for_pvp_opponent in PvP-style modes and handed to UI_SelectSkill.
        /// </summary>
        protected FieldPC pvp_opponent_pc;							// PVPでの、対戦相手PCオブジェクト
        /// <summary>
        /// Allocated once from opponent_guardian_array and reused, like guardians.
        /// </summary>
        protected FieldGuardian[] pvp_opponent_guardians;			// PVPでの、対戦相手守護獣オブジェクト
        #endregion

        // バトル進行情報
        protected int cur_sequence_index;							// 現在のシーケンスの index 番号
        /// <summary>
        /// Fetched from battle_context with the freshly incremented sequence index.
        /// </summary>
        protected ABX_BattleEnemySequence cur_sequence;				// 現在のシーケンス情報
        /// <summary>
        /// The squad whose monsters are spawned, targeted and sought; it also supplies the
        /// formation used for offsets.
        /// </summary>
        protected Squad cur_squad;									// 現在のスロット情報
        /// <summary>
        /// Chosen in Start_PrepareNextSequence from the saved slot or at random, always through
        /// ChangeTargetMonster.
        /// </summary>
        protected FieldMonster cur_target_monster;					// 現在のターゲットmob
        protected FieldMonster[] cur_attack_monsters;				// 現在のクリティカルチャンスを発動しているmob
        protected FieldGuardian cur_attack_guardian;				// 現在誰に攻撃できるか


        #region PVP対応
        protected FieldGuardian cur_attack_opponent_guardian;		// 現在のPVPで、応戦する対戦相手守護獣オブジェクト
        /// <summary>
        /// Do_PrepareField reads its defence percent for PvP-style modes, so it must be set before
        /// that coroutine reaches the PvP branch.
        /// </summary>
        protected ACZ_BattleSkill cur_attack_opponent_skill;		// 現在、PVPで応戦するのに使ったスキル
        protected FieldPC pvp_dead_pc;								// round決着が自分のPCだと仮定して、どちらが死んだか
        protected FieldPC pvp_round_first_attacker;					// round決着が自分のPCだと仮定して、誰の攻撃から始まったか
        #endregion


        /// <summary>
        /// True marks a co-op raid: the squad uses formation 1 and seeking goes to the fixed PC
        /// anchor instead of an offset from the PC.
        /// </summary>
        protected bool raid_monster = false;
        protected bool send_ready_raid_monster = false;
        public float send_ready_interval_time = 10f;
        public float send_ready_next_time;
        /// <summary>
        /// Taken from battle_record_array at the current sequence index in replay modes; every
        /// defence field of bd for the replay comes from it.
        /// </summary>
        protected ACO_ReplayData current_replay_attack_data = null;
        protected bool raid_sended_deal_damage = false;
        protected int battle_turn_all_count;
        /// <summary>
        /// Reset to 0 whenever a new sequence starts.
        /// </summary>
        protected int battle_turn_count = 0;
        /// <summary>
        /// Set from the campaign's remaining turns at each challenge sequence start.
        /// </summary>
        protected int remain_event_turn = 0;

        protected int attack_skill_index = 0;						// 今1巡で攻撃に成功した守護獣の数
        /// <summary>
        /// Reset to 0 at each new sequence.
        /// </summary>
        protected int attack_seq_per_sequence = 0;					// 今のシーケンスで攻撃に成功した守護獣の数

        protected bool double_turned = false;


        protected bool login_for_dev_result;

        protected int battle_mode_index = 0;

        /// <summary>
        /// Not read by the methods shown here.
        /// </summary>
        protected Vector3 spawn_diff = new Vector3(2f, 0f, 0f);
        /// <summary>
        /// Extra backward offset for spawning monsters so they walk in; boss squads use 1.5 times
        /// it, i.e. -15 on x instead of -10.
        /// </summary>
        protected Vector3 spawn_monster_diff = new Vector3(-10f, 0f, 0f);
        /// <summary>
        /// Monsters spawn and seek relative to the PC plus this; with the PC at x=0 a normal squad
        /// member spawns at -15 plus its formation offset, and a boss at -20.
        /// </summary>
        protected Vector3 seek_diff = new Vector3(-5f, 0f, 0f);

        /// <summary>
        /// pc_pos_for_friend minus pc_pos, computed after the anchor swap so raid battles use the
        /// raid friend anchor.
        /// </summary>
        protected Vector3 friend_diff;

        protected AudioClip bgm_normal;
        /// <summary>
        /// Played once per boss squad when its first monster spawns; cleared in DiscardResources.
        /// </summary>
        protected AudioClip bgm_boss;
        protected AudioClip bgm_battle_win;



        #region 対話イベント
        /// <summary>
        /// Set in Check_n_Start_MonsterSpeech to the first squad monster with a nonzero quest id.
        /// </summary>
        protected FieldMonster speech_monster = null;		// 喋るモンスター(null の場合は発動しない)
        /// <summary>
        /// Lines returned by the quest sub data for the current speech step; null ends the speech
        /// attempt.
        /// </summary>
        protected string[] monster_speechs;
        protected ABO_QuestSubData monster_speech_quest_sub_data;
        #endregion

        /// <summary>
        /// -1 until the replay branch of Do_PrepareField picks a value from the map kind.
        /// </summary>
        protected int friend_attack_type = -1;
        protected bool wait_friend_attack = false;

        #region Challenge
        //  魔王城
        protected float challenge_mode_kill_point_rate = 0f;
        /// <summary>
        /// Loaded in Awake from the base parameters, alongside challenge_mode_kill_point_rate.
        /// </summary>
        protected float challenge_mode_last_attack_bonus_rate = 0f;
        #endregion



        //==============================================================================================================
        // Unityからのコールバック
        //==============================================================================================================
        public void SetBattleGuideCallback(TA_BattleGuideV2 callback)
        {
            _tutorial_guide = callback;
        }

        /// <summary>
        /// Order matters here: UI tracker and singletons are prepared before the user snapshot is
        /// read, the instance is published, and the anchors are swapped by scene hint before any
        /// offset is computed, because every diff subtracts pc_pos.position. With no SceneChanger
        /// instance the default anchors remain.
        /// </summary>
        public virtual void Awake()
        {
            // Lets the device follow its own sleep setting during the battle.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;

            FieldUI_Tracker.instance.PrepareField();

            first_pass_release_objects = new GameObject[1] { GameObject.Find("Background") };


            // Singletons must exist before GetInstance().GetUser() below.
            AppControl.PrepareSingleton();

            ACX_GameUserManager.CreateInstance();

            game_user = ACX_GameUserManager.GetInstance().GetUser();
            instance = this;


            // Reads a saved frame rate, falling back to 60 when the key is absent.
            Application.targetFrameRate = PlayerPrefs.GetInt("frame_rate", 60);


            // Published before anything asks FieldRoot.instance for the field.
            FieldRoot.instance = field_root;

            
            if(SceneChanger.base_instance != null)
            {
                // レイド、魔王城挑戦、PVP 用
                if (SceneChanger.base_instance.hint == SceneChangeHint.MoveToField_Raid)
                {
                    // The raid branch also retargets the friend anchor so friend_diff below uses
                    // the raid friend position.
                    pc_pos = pc_pos_for_raid;
                    pc_pos_for_friend = pc_friend_pos_for_raid;
                    guardian_poses = guardian_poses_for_raid;
                }
                else if (SceneChanger.base_instance.hint == SceneChangeHint.MoveToField_Challenge)
                {
                    // Challenge keeps the default friend anchor; only the PC and guardian anchors
                    // change.
                    pc_pos = pc_pos_for_challenge;
                    guardian_poses = guardian_poses_for_challenge;
                }
                else if (SceneChanger.base_instance.hint == SceneChangeHint.MoveToField_PVP)
                {
                    pc_pos = pc_pos_for_pvp;
                    guardian_poses = guardian_poses_for_pvp;
                    // Opponent offsets are measured from the opponent PC, not from the own PC
                    // anchor, so they stay valid wherever the opponent is spawned.
                    pvp_opponent_guardian_diff_poses = new Vector3[guardian_poses_for_pvp_opponent.Length];

                    for (int k = 0; k < guardian_poses_for_pvp_opponent.Length; ++k)
                    {
                        pvp_opponent_guardian_diff_poses[k] = guardian_poses_for_pvp_opponent[k].position - pc_pos_for_pvp_opponent.position;
                    }
                }
            }

            // 全ての index への pc から見た mob の位置
            foreach (var formation in monster_formations)
            {
                // Recomputed for every formation; a pose at (-6,0,2) with the PC at (0,0,0) yields
                // (-6,0,2).
                formation.diff_from_pcs = new Vector3[formation.poses.Length];
                for (int i = 0; i < formation.poses.Length; ++i)
                {
                    formation.diff_from_pcs[i] = formation.poses[i].position - pc_pos.position;
                }
            }

            // Taken after the anchor swap so it follows the active mode.
            friend_diff = pc_pos_for_friend.position - pc_pos.position;

            // Sized from the possibly swapped guardian_poses array.
            guardian_diff_poses = new Vector3[guardian_poses.Length];
            for (int i = 0; i < guardian_diff_poses.Length; ++i)
            {
                guardian_diff_poses[i] = guardian_poses[i].position - pc_pos.position;
            }


            // The true argument includes inactive children, so every Animation under the field
            // root removes its whole GameObject.
            Animation[] anims = field_root.GetComponentsInChildren<Animation>(true);
            foreach(Animation anim in anims)
            {
                Destroy(anim.gameObject);
            }

            // Music starts after a short delay via _StartBGM rather than in this frame.
            Coroutine f = StartCoroutine(_StartBGM());

            #region QuestScript 用
            // Chat and quest-progress UI from other scenes is collapsed and hidden if present, so
            // it does not sit over the battle.
            if(UI_Chat.instance != null)
            {
                UI_Chat.instance.OnBtnMinus(null);
                UI_Chat.instance.gameObject.SetActive(false);
            }
            if (UI_QuestProcess.instance != null)
            {
                UI_QuestProcess.instance.Hide(true);
            }
            #endregion
            // Both challenge rates come from named skill effects of the base parameters and are
            // fixed for the life of this object.
            challenge_mode_kill_point_rate = AMU_BaseParam.GetInstance().GetSkillEffect("new_challenge_mode_kill_point_rate");
            challenge_mode_last_attack_bonus_rate = AMU_BaseParam.GetInstance().GetSkillEffect("new_challenge_mode_last_attack_bonus_rate");
        }

        /// <summary>
        /// Clears the static instance so nothing reaches a destroyed controller, and deactivates
        /// the UI tracker if it still exists.
        /// </summary>
        public virtual void OnDestroy()
        {
            instance = null;
            if (FieldUI_Tracker.instance != null)
            {
                FieldUI_Tracker.instance.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each line only reads the transform of a UI singleton and discards it, touching the
        /// instances ahead of use; Do_PrepareField calls this by name through Invoke, so renaming
        /// it breaks that call.
        /// </summary>
        void WarmUpUI()
        {
            Transform dmy;

            #region UIの、3D化対象オブジェクトを先に生成して待機させておく
            dmy = UI_SelectSkill.instance.transform;
            dmy = UI_FieldCondition.instance.transform;
            dmy = UI_SelectBattleEnv.instance.transform;
            dmy = UI_BattleSkillInfo.instance.transform;

            // PvP, friend and PvP replay battles touch the PvP presentation UIs; all other modes
            // touch the monster condition UIs instead.
            switch (battle_context.main_battle_mode)
            {
                case OfflineGameMode.PVP:
                case OfflineGameMode.FriendBattle:
                case OfflineGameMode.Replay_PVP:
                    {
                        dmy = UI_PvP_Present.instance.transform;
                        dmy = UI_PvP_Present_OpponentPC.instance.transform;

                    }
                    break;

                default:
                    {
                        dmy = UI_MonsterCondition.instance.transform;
                        dmy = UI_MultiMonsterCondition.instance.transform;

                    }
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Returns the static value last stored by DiscardResources, which outlives this component;
        /// it is null until DiscardResources has run.
        /// </summary>
        public FieldPC preserved_pc
        {
            get { return static_preserved_pc; }
        }
        public FieldGuardian[] preserved_guardians
        {
            get { return static_preserved_guardians; }
        }


        /// <summary>
        /// Drops the clip references and clears the battle object manager, then stores guardians
        /// and main_pc into statics so the preserved getters still return them after this object is
        /// gone.
        /// </summary>
        public virtual void DiscardResources()
        {
            // ここで参照を外してリソースを開放するところまでやって
            // 次のシーンに遷移してガベージコレクタが発動したらメモリを開放する

            bgm_normal = null;
            bgm_boss = null;
            bgm_battle_win = null;

            field_battle_object_manager.Clear();


            static_preserved_guardians = this.guardians;
            static_preserved_pc = this.main_pc;
        }

        /// <summary>
        /// Static, so the last stored values survive scene changes until overwritten.
        /// </summary>
        private static FieldGuardian[] static_preserved_guardians;
        private static FieldPC static_preserved_pc;



        #region テンポラリ領域
        public FieldGuardian[] GetGuardians()
        {
            return guardians;
        }

        public FieldGuardian[] GetOpponentGuardians()
        {
            return pvp_opponent_guardians;
        }

        /// <summary>
        /// Update idles in AllStop until something sets another step.
        /// </summary>
        public void SetAllStop()
        {
            step = Step.AllStop;
        }
        public Step GetStep()
        {
            return step;
        }
        public Squad GetSquad()
        {
            return cur_squad;
        }

        public BD_BattlePacket GetBattleData()
        {
            return bd;
        }

        /// <summary>
        /// Relies on cur_squad being set, which happens in the replay branch or
        /// Start_PrepareNextSequence.
        /// </summary>
        public FieldMonster GetMonsterAtCurSquad(int slot_id)
        {
            return cur_squad.GetMonster(slot_id);
        }
        public FieldMonster GetTargetMonster()
        {
            return cur_target_monster;
        }
        public ABY_BattleFieldManager GetBattleObjMgr()
        {
            return field_battle_object_manager;
        }

        public FieldPC GetPC()
        {
            return cur_pc;
        }

        public FieldPC GetMainPC()
        {
            return main_pc;
        }

        public FieldPC GetOpponentPC()
        {
            return pvp_opponent_pc;
        }
        public FieldMonster[] GetAttackMonsters()
        {
            return cur_attack_monsters;
        }
        public FieldPC GetFriendPC()
        {
            return friend_pc;
        }
        public FieldGuardian GetFriendGuardian()
        {
            return friend_guardian;
        }

        /// <summary>
        /// Null-guarded: returns null when no friend guardian takes part.
        /// </summary>
        public ACZ_Guardian GetFriendGuardianData()
        {
            if(friend_guardian == null) { return null; }
            return friend_guardian.GetGuardianInfo();
        }

        public ABZ_CharacterData GetFriendPCData()
        {
            if (friend_pc == null) { return null; }
            return friend_pc.char_data;
        }

        private FieldMonster resurrect_monster;
        private FieldMonster rage_monster;

        public ACZ_Guardian[] GetDeckGuardians()
        {
            return current_deck_guardians;
        }
        

        public BD_BattleContext_V2 GetBattleContext()
        {
            return battle_context;
        }

        public OfflineGameMode GetBattleMode()
        {
            return battle_context.main_battle_mode;
        }

        public RefMap_Record GetRefMap()
        {
            return ref_map_data;
        }

        public int GetPreTrophyCout()
        {
            return pre_trophy_count;
        }

        public int GetCurrentPlayTrophyGetCount()
        {
            return current_trophy_count;
        }

        public ACD_ActionData GetActionData()
        {
            return action_data;
        }
        public int GetCurSequenceIndex()
        {
            return cur_sequence_index;
        }
        public ABX_BattleEnemySequence GetCurSequence()
        {
            return cur_sequence;
        }

        /// <summary>
        /// With five sequences and cur_sequence_index 2 this returns 3.
        /// </summary>
        public int GetRemainSequenceCount()
        {
            return battle_context.monster_sequense.Count - cur_sequence_index;
        }

        public int GetSequenceCount()
        {
            return battle_context.monster_sequense.Count;
        }
        public int GetBattleTurnCount()
        {
            return battle_turn_count;
        }
        public int GetRemainEventTurn()
        {
            return remain_event_turn;
        }
        public int GetBattleTurnAllCount()
        {
            return battle_turn_all_count;
        }

        public bool IsCoOpBattle()
        {
            return raid_monster;
        }

        public int GetBattleModeIndex()
        {
            return battle_mode_index;
        }
        #endregion


        #region 途中離脱特殊処理
        /// <summary>
        /// Waits 0.3 s, plays the battle-env UI sound if that UI exists, then starts music with a 0
        /// argument.
        /// </summary>
        public virtual IEnumerator _StartBGM()
        {
            yield return new WaitForSeconds(0.3f);

            if(UI_SelectBattleEnv.instance != null)
            {
                UI_SelectBattleEnv.instance.OnClickSE();
            }

            StartBGM(0f);
        }
        #endregion


        #region ゲームループ
        //--------------------------------------------------------------------------------------------------------------
        // ゲーム動作の開始処理
        // 1. プレイヤーチャーの表示開始を命令します。
        //--------------------------------------------------------------------------------------------------------------
        private void Start_PrepareField()
        {
            // Zeroing step_end_time keeps Process_PrepareField waiting until Do_PrepareField sets
            // a real time at its end.
            step = Step.PrepareField;
            step_end_time = 0f;

            Coroutine cb = StartCoroutine(Do_PrepareField());
        }



        /// <summary>
        /// Sends the filled bd with the map course id, battle id, both dice values set to NONE and
        /// the current battle mode; the caller has already parked the step in BattlePacket_Waiting.
        /// </summary>
        IEnumerator SendBattlePacketStep2()
        {
            ScStageExBattle param = new ScStageExBattle();
            param.setParameters(bd, ref_map_data.ribCourseId, battle_context.battle_id, (int)ScriptData.DiceShakingVersion.NONE, (int)ScriptData.DiceShakingContent.NONE, ACO_BattleSettings.inst.battle_mode.Value);
            ASX_WebService.stage_battle_channel.SendMessage(ASX_SandBoxPacketHandler.GetInstance(), param);

            yield return null;
        }
        IEnumerator SendBattlePacketStep2_PvP()
        {
            yield return null;
            yield return null;

            // Takes the next PvP gateway from the PvP UI; it replaces the battle mode argument
            // used by the stage packet.
            AVA_PVPGateway pvp_gateway = UI_PvP.instance.GetNextGateway();
            AVH_PVPResultFiled filed;

            // Live PvP reads sequence 0; other modes that reach here read sequence 1.
            if(GetBattleMode() == OfflineGameMode.PVP)
            {
                filed = battle_context.monster_sequense[0].GetBattleMonsterInfo(field_battle_object_manager) as AVH_PVPResultFiled;
            }
            else
            {
                // QuestBattle時もこのルートで通るけど特に弊害なし
                filed = battle_context.monster_sequense[1].GetBattleMonsterInfo(field_battle_object_manager) as AVH_PVPResultFiled;
            }

            ScStageExBattle param = new ScStageExBattle();
            param.setParameters(bd, ref_map_data.ribCourseId, battle_context.battle_id, (int)ScriptData.DiceShakingVersion.NONE, (int)ScriptData.DiceShakingContent.NONE, pvp_gateway);
            // The PvP reply is routed to the sandbox manager's PvP result handler rather than the
            // default handling.
            param.setResponseHandling(SMS_SandBoxManager.PvpBattleCaller.OnRecieveResultPvP);
            ASX_WebService.pvp_battle_channel.SendMessage(ASX_SandBoxPacketHandler.GetInstance(), param);

            // Quest-progress UI is hidden once the PvP packet is sent.
            UI_QuestProcess.instance.Hide(true);
        }

        /// <summary>
        /// Called by Unity every frame; each Process_ method polls its own condition and calls the
        /// next Start_ method when ready.
        /// </summary>
        public virtual void Update()
        {
            switch (step)
            {
                case Step.PrepareField: Process_PrepareField(); break;
                case Step.PresentPC: Process_PresentPC(); break;
                case Step.PrepareNextSequence: Process_PrepareNextSequence(); break;

                case Step.Seek: Process_Seek(); break;
                case Step.SelectSkill: Process_SelectSkill(); break;
                case Step.Critical: Process_Critical(); break;
                case Step.Attack: Process_Attack(); break;
                case Step.Defense: Process_Defense(); break;
                case Step.TurnEnd: Process_TurnEnd(); break;
                case Step.EndBattle: Process_EndBattle(); break;
                case Step.GDCEvent: Process_GDCEvent(); break;
                case Step.PCDead: Process_PCDead(); break;
                case Step.AttackGuardian: Process_AttackGuardian(); break;

                // モンスター特殊効果関係
                case Step.MonsterAppear: Process_MonsterAppear(); break;
                case Step.TurnOver: Process_TurnOver(); break;
                case Step.MonsterSpeech: Process_MonsterSpeech(); break;
                case Step.MonsterResurrect: Process_MonsterResurrect(); break;
                case Step.MonsterRage: Process_MonsterRage(); break;

                //  PVP対応
                case Step.AttackOpponentPC: Process_AttackOpponentPC(); break;
                case Step.AttackOpponentGuardian: Process_AttackOpponentGuardian(); break;
                case Step.WaitOpponentSelect: Process_WaitOpponentSelect(); break;
                case Step.RoundBegin: Process_RoundBegin(); break;
                case Step.RoundEnd: Process_RoundEnd(); break;
                case Step.EndBattlePVP: Process_EndBattlePVP(); break;

                // PVP用プレゼンテーション
                case Step.PresentPVP_My: Process_PresentPVP_My(); break;
                case Step.PresentPVP_Opponent: Process_PresentPVP_Opponent(); break;
                case Step.PresentPVP_Field: Process_PresentPVP_Field(); break;
                

                case Step.BattlePacket_Waiting:
                case Step.AllStop:
                case Step.QuestScript:
                default:
                    break;
            }
        }
        /// <summary>
        /// Marks entries 0 and 1 as boss and not raid and sets a single monster; the lists must
        /// have at least two entries.
        /// </summary>
        private void InitPVPData()
        {
            #region PVP: モンスターの初期化
            bd.is_boss_list[0] = (int)1;
            bd.is_boss_list[1] = (int)1;
            bd.is_raid_list[0] = (int)0;
            bd.is_raid_list[1] = (int)0;

            bd.monster_count = (int)1;
            #endregion
        }

        /// <summary>
        /// Waits a frame, runs PrepareBattle to completion, fills bd according to the mode,
        /// initialises the task and UI, and only at the very end sets step_end_time so
        /// Process_PrepareField can move on.
        /// </summary>
        IEnumerator Do_PrepareField()
        {
            yield return null;
            yield return StartCoroutine(PrepareBattle());
            // Reset after PrepareBattle so Process_PrepareField keeps waiting until this coroutine
            // finishes, whatever PrepareBattle left there.
            step_end_time = 0f;

            ACD_ActionData p_action_data = null;
            ABO_UpdateCondition cond = null;

            // An absent return state finds no quest series map. The key is
            // deleted afterwards, so the value is applied only once.
            if (GameUser.was_loaded_this_app_lifetime)
            {
                #region lose 判定のゲーム進行の開始
                // The stored value is a map id; a non-numeric string would make int.Parse throw a
                // FormatException.
                associate_data =  PlayerPrefs.GetString(UI_BattleFailed.RESULT_RETURN_STATE_NAME );
				AVJ_QuestSeriesMapData data = string.IsNullOrEmpty(associate_data) ? null : AVJ_QuestSeriesMapData.getQuestSeriesMapDataByMapId(int.Parse(associate_data) );
				if(data!=null){
					// first_time becomes the open level of the map found, or 0 when nothing is
					// stored or no map matches.
					ACX_GameUserManager.GetInstance().GetUser().first_time = data.GetOpenLevel();
				}else{
					ACX_GameUserManager.GetInstance().GetUser().first_time =0;
				}
				PlayerPrefs.DeleteKey(UI_BattleFailed.RESULT_RETURN_STATE_NAME );
                #endregion
            }

            #region キュー割り込みの検出と表示
            // A cue summon for the battle-start movie adds a 1.35 s wait before the battle begins.
            bool cue_summon = false;
            cue_summon = CheckCueSummon(CueSummonContentName.MOVIE_BATTLE_START);
            #endregion





            // PvP, PvP replay and friend battles take their defence values from the squads'
            // monster data instead of a replay record.
            if (battle_context.main_battle_mode == OfflineGameMode.PVP || battle_context.main_battle_mode == OfflineGameMode.Replay_PVP || battle_context.main_battle_mode == OfflineGameMode.FriendBattle)
            {
                #region PVPや友達対戦用の情報を抽出

                // All squads are counted, but only squads 0 and 1 write defence values below.
                bd.monster_count = monsters.Count;


                #region 防御
                for (int i = 0; i < monsters.Count; ++i)
                {
                    var squad = monsters[i];
                    // The first monster's info is cast with `as`; if it is not that type the
                    // result is null and the next member access throws.
                    var user_battle_mob = squad.monsters[0].GetBattleMonsterInfo();
                    var user_pvp_data = user_battle_mob as AVH_PVPResultFiled;

                    if (i == 0)
                    {
                        bd.attack_hit_rand_value_list_defence[0] = user_pvp_data.attack_hit_rate;
                        bd.defence_count_current_list_defence[0] = user_pvp_data.defence_count_current;
                        bd.defence_count_max_list_defence[0] = user_pvp_data.defence_count_max;


                        bd.server_rand_value_monster_defence[0] = user_pvp_data.server_rand_value.getByte();
                    }
                    if (i == 1)
                    {
                        bd.attack_hit_rand_value_list_defence[1] = user_pvp_data.attack_hit_rate;
                        bd.defence_count_current_list_defence[1] = user_pvp_data.defence_count_current;
                        bd.defence_count_max_list_defence[1] = user_pvp_data.defence_count_max;


                        bd.server_rand_value_monster_defence[1] = user_pvp_data.server_rand_value.getByte();
                    }
                }
                #endregion


                #endregion

                #region フィールドガーディアン
                // A slot that is not a guardian gets -1 so the packet marks it empty.
                for (int i = 0; i < battle_context.guardian_array.Length; ++i)
                {
                    OdinaryGuardian og = battle_context.guardian_array[i] as OdinaryGuardian;

                    if (og == null)
                    {
                        bd.attack_field_guardian_id[i] = -1;
                        continue;
                    }

                    bd.attack_field_guardian_id[i] = og.GetRefGuardian().FIELD_GUARDIAN_ID;
                }
                #endregion


                #region 防御
                // Defence adjustment for slot 0 comes from the opponent's current skill, which
                // must already be set.
                bd.defence_adj_list_defence[0] = cur_attack_opponent_skill.GetDefencePercent();
                #endregion

            }
            else if (battle_context.main_battle_mode == OfflineGameMode.Challenge)
            {
            }
            else if (battle_context.main_battle_mode == OfflineGameMode.Replay_Raid || battle_context.main_battle_mode == OfflineGameMode.Replay_Challenge || battle_context.main_battle_mode == OfflineGameMode.Replay_Default)
            {
                #region リプレイ
                // Replays rebuild the squad dictionary from the context and take the current squad
                // directly, before any sequence advance.
                monsters = battle_context.getMonsterSequenceWithSlot(field_battle_object_manager);
                cur_squad = monsters[cur_sequence_index];
                InitPVPData();

                yield return null;

                // Picks the friend attack type from the map kind: normal and deep-sea have their
                // own, time and flame share one, and stone, desert, ruins, temple and any unknown
                // kind fall to the desert type.
                switch (ref_map_data.ribMapKind)
                {
                    case RefMap_Record.MAP_KIND_NORMAL:
                        {
                            friend_attack_type = ScriptData.FriendAttackType.DEFAULT;
                        }
                        break;

                    case RefMap_Record.MAP_KIND_DEEP_SEA:
                        {
                            friend_attack_type = ScriptData.FriendAttackType.DEEP_SEA;
                        }
                        break;

                    case RefMap_Record.MAP_KIND_STONE:
                    case RefMap_Record.MAP_KIND_DESERT:
                    case RefMap_Record.MAP_KIND_GABRIEL_RUINS:
                    case RefMap_Record.MAP_KIND_SAND_TEMPLE:
                    default:
                        {
                            friend_attack_type = ScriptData.FriendAttackType.DESERT;
                        }
                        break;

                    case RefMap_Record.MAP_KIND_TIME:
                    case RefMap_Record.MAP_KIND_FLAME:
                        {
                            friend_attack_type = ScriptData.FriendAttackType.TIME;
                        }
                        break;

                    case RefMap_Record.MAP_KIND_MONTOWA:
                        {
                            friend_attack_type = ScriptData.FriendAttackType.MONTOWA;
                        }
                        break;
                    case RefMap_Record.MAP_KIND_GIGANTIC_DARKNESS:
                        {
                            friend_attack_type = ScriptData.FriendAttackType.GIGAN;
                        }
                        break;
                }
                yield return null;

                // Selects the replay seed for this sequence; the seed list must have an entry at
                // cur_sequence_index.
                SMS_SandBoxManager.current_replay_seed_id_index = SMS_SandBoxManager.current_replay_seed_ids[cur_sequence_index];
                current_replay_attack_data = battle_context.battle_record_array[cur_sequence_index].GetBattleMonsterInfo(field_battle_object_manager);

                yield return null;
                
                #region フィールドガーディアン
                for (int i = 0; i < battle_context.guardian_array.Length; ++i)
                {
                    OdinaryGuardian og = battle_context.guardian_array[i] as OdinaryGuardian;
                    if (og == null || og.isFriend)
                    {
                        bd.attack_field_guardian_id[i] = -1;
                        continue;
                    }

                    bd.attack_field_guardian_id[i] = og.GetRefGuardian().FIELD_GUARDIAN_ID;
                }
                #endregion


                #region 防御
                // Slot 0 defence values are copied field by field from the replay record so the
                // replayed battle reproduces the recorded random values.
                bd.seed_server_rand_value_monster_defence[0] = current_replay_attack_data.seed_server_rand_value;
                
                bd.server_rand_value_base_list_defence[0] = current_replay_attack_data.SYSTEM_RAND_VALUE;
                bd.server_rand_value_guardian_list_defence[0] = current_replay_attack_data.SYSTEM_RAND_VALUE_PRESENTATION;
                bd.server_rand_value_critical_list_defence[0] = current_replay_attack_data.SYSTEM_RAND_VALUE_FOR_CRITICAL;
                bd.server_rand_value_monster_defence[0] = current_replay_attack_data.SYSTEM_RAND_VALUE_FOR_MONSTER;

                bd.monster_attack_type_list_defence[0] = current_replay_attack_data.monster_attack_type;
                bd.monster_critical_list_defence[0] = current_replay_attack_data.monster_critical;
                bd.monster_attack_miss_index_list_defence[0] = current_replay_attack_data.miss_index;

                bd.defence_adj_list_defence[0] = current_replay_attack_data.defense_adj;
                
                bd.defence_index_list_defence[0] = current_replay_attack_data.defence_index;
                bd.defence_initiative_list_defence[0] = current_replay_attack_data.defense_initiative_flag;

                // Every squad slot gets the same hit rate and defence counts from the one replay
                // record.
                bd.monster_count = monsters.Count;
                for (int i = 0; i < monsters.Count; ++i)
                {
                    bd.attack_hit_rand_value_list_defence[i] = current_replay_attack_data.attack_hit_rate;

                    bd.defence_count_current_list_defence[i] = current_replay_attack_data.defence_count_current;
                    bd.defence_count_max_list_defence[i] = current_replay_attack_data.defence_count_max;
                }
                #endregion
                #endregion
            }
            else if (battle_context.main_battle_mode == OfflineGameMode.Default)
            {
                // Default battles repeat the return-state handling: read the saved map id, set
                // first_time from it or to 0, then delete the key.
                associate_data = PlayerPrefs.GetString(UI_BattleFailed.RESULT_RETURN_STATE_NAME);
				
				AVJ_QuestSeriesMapData data = string.IsNullOrEmpty(associate_data) ? null : AVJ_QuestSeriesMapData.getQuestSeriesMapDataByMapId(int.Parse(associate_data) );
				
				
				
				if(data!=null){
					ACX_GameUserManager.GetInstance().GetUser().first_time = data.GetOpenLevel();
				}else{
					ACX_GameUserManager.GetInstance().GetUser().first_time =0;
				}

				PlayerPrefs.DeleteKey(UI_BattleFailed.RESULT_RETURN_STATE_NAME);
            }


            // Holds the record's ID when a chapter post course exists for this map, otherwise
            // null.
            AEW_MapRecord b = AEW_MapRecord.sriChapterPostCour(ref_map_data, 0);
            retry_chapter_post_cour = null;
            if (b != null)
            {
                retry_chapter_post_cour = b.ID;
            }

            yield return null;

            // UI_SelectSkill receives the context and both PCs; the opponent PC is whatever
            // pvp_opponent_pc holds in this mode.
            UI_SelectSkill.instance.SetBattleContext(battle_context);
            UI_SelectSkill.instance.SetOpponentPC(pvp_opponent_pc);
            UI_SelectSkill.instance.SetPlayerPC(cur_pc);

            Task_PrepareNextSequence task_prepare_next_sequence = new Task_PrepareNextSequence(battle_context);
            // The task starts with a null action data, a null condition and 0, with the current
            // squad and packet.
            task.Init(cur_pc, false, cur_squad, bd, field_battle_object_manager, battle_context, p_action_data, cond, 0, task_prepare_next_sequence);

            if (cue_summon)
            {
                yield return new WaitForSeconds(1.35f);
            }

            // WarmUpUI runs 0.27 s later, by name, without blocking this coroutine.
            Invoke("WarmUpUI", 0.27f);

            OnBattleStart();

            // Setting the real time releases Process_PrepareField on the next frame.
            step_end_time = Time.time + 0f;
        }
        protected void Process_PrepareField()
        {
            // Still zero means Do_PrepareField has not finished.
            if (step_end_time == 0f) { return; }

            if (Time.time < step_end_time) { return; }


            // Live PvP parks in BattlePacket_Waiting and sends the PvP packet; PvP replays and
            // friend battles skip the packet and go straight to the PvP presentation; every other
            // mode presents the PC.
            if (battle_context.main_battle_mode == OfflineGameMode.PVP
                || battle_context.main_battle_mode == OfflineGameMode.Replay_PVP
                || battle_context.main_battle_mode == OfflineGameMode.FriendBattle
                )
            {
                if (GetBattleMode() == OfflineGameMode.PVP)
                {
                    step = Step.BattlePacket_Waiting;
                    StartCoroutine(SendBattlePacketStep2_PvP());
                }
                else
                {
                    Start_PresentPVP_My();
                }
                return;
            }

            Start_PresentPC();
        }



        //--------------------------------------------------------------------------------------------------------------
        // Process_PrepareField から呼び出されます。
        // 1. PC と 守護獣の表示をはじめます。
        //--------------------------------------------------------------------------------------------------------------
        protected void Start_PresentPC()
        {
            // Same pattern as PrepareField: zero blocks Process_PresentPC until the spawn
            // coroutine sets a time.
            step = Step.PresentPC;
            step_end_time = 0f;

            Coroutine c = StartCoroutine(_SpawnGuardianPresent());
        }

        /// <summary>
        /// Spawns the PC, then either the opponent PC and guardians or the own guardians and
        /// friends, yielding a frame between spawns, and sets step_end_time only after the last
        /// one.
        /// </summary>
        protected IEnumerator _SpawnGuardianPresent()
        {
            yield return null;

            
            // PC
            if (GetBattleMode() == OfflineGameMode.Replay_Challenge)
            {
                // Challenge replays spawn the PC without action data or asset tag and skip
                // SpawnJob.
                cur_pc.Spawn(pc_pos.position, null, EVENT_TYPE_DEFAULT, null);
            }
            else
            {
                ACD_ActionData param = ACX_GameUserManager.GetInstance().GetUser().getActionData();
                string res_tag = ACX_GameUserManager.GetAssetTag();
                cur_pc.Spawn(pc_pos.position, param.hang_point_111.ConvPosition(), EVENT_TYPE_DEFAULT, res_tag);
                cur_pc.SpawnJob();
            }


            yield return null;

            // PvP-style modes spawn the opponent side; the own guardian array is left untouched
            // there.
            if (battle_context.main_battle_mode == OfflineGameMode.PVP
                || battle_context.main_battle_mode == OfflineGameMode.Replay_PVP
                || battle_context.main_battle_mode == OfflineGameMode.FriendBattle
                )
            {
                #region PVP対応
                pvp_opponent_pc.Spawn(pc_pos_for_pvp_opponent.position);

                #region PVPガーディアン
                // Allocated on the first pass and reused; a slot is instantiated only when empty,
                // so a second run respawns the existing objects.
                if (pvp_opponent_guardians == null)
                {
                    pvp_opponent_guardians = new FieldGuardian[battle_context.opponent_guardian_array.Length];
                }

                for (int i = 0; i < battle_context.opponent_guardian_array.Length; i++)
                {
                    ACZ_Guardian g = battle_context.opponent_guardian_array[i];

                    yield return null;

                    if (pvp_opponent_guardians[i] == null)
                    {
                        GameObject go = Instantiate(field_root.pfb_guardian, guardian_poses_for_pvp_opponent[i].position, Quaternion.identity) as GameObject;
                        pvp_opponent_guardians[i] = go.GetComponent<FieldGuardian>();
                    }

                    pvp_opponent_guardians[i].Spawn(guardian_poses_for_pvp_opponent[i].position, g, pvp_opponent_guardian_diff_poses[i], EVENT_TYPE_DEFAULT);
                }
                #endregion
                #endregion
            }
            else
            {
                #region ガーディアン
                // Same reuse rule as the opponent guardians: allocate once, instantiate missing
                // slots, then Spawn each at its anchor with its precomputed offset.
                if (guardians == null)
                {
                    guardians = new FieldGuardian[battle_context.guardian_array.Length];
                }

                for (int i = 0; i < battle_context.guardian_array.Length; i++)
                {
                    ACZ_Guardian g = battle_context.guardian_array[i];

                    yield return null;

                    if (guardians[i] == null)
                    {
                        GameObject go = Instantiate(field_root.pfb_guardian, guardian_poses[i].position, Quaternion.identity) as GameObject;
                        guardians[i] = go.GetComponent<FieldGuardian>();
                    }

                    guardians[i].Spawn(guardian_poses[i].position, g, guardian_diff_poses[i], EVENT_TYPE_DEFAULT);
                }
                
                #endregion

                #region 友達
                // The friend guardian is placed at the first guardian anchor plus friend_diff, so
                // guardian_poses must not be empty.
                if (friend_guardian != null)
                {
                    friend_guardian.Spawn(guardian_poses[0].position + friend_diff, battle_context.friend_guardian, friend_diff, EVENT_TYPE_DEFAULT);
                }
                if (friend_pc != null)
                {
                    friend_pc.Spawn(pc_pos_for_friend.position, battle_context.friendPC, EVENT_TYPE_DEFAULT);
                }
                #endregion
            }
            yield return null;

            // Releases Process_PresentPC on the next frame.
            step_end_time = Time.time + 0f;
        }
        protected void Process_PresentPC()
        {
            if (step_end_time == 0f) { return; }

            if (Time.time < step_end_time) { return; }

            // Challenge replays send no packet: they show the skill and condition UI, enable
            // camera scroll and start the next sequence at once. Every other mode parks in
            // BattlePacket_Waiting and sends the stage packet.
            if (GetBattleMode() == OfflineGameMode.Replay_Challenge)
            {
                #region Replay_Challenge
                UI_SelectSkill.instance.Show(true);
                UI_FieldCondition.instance.Show();
                FieldCamera.instance.SetScrollEnable(true);
                Start_PrepareNextSequence();

                FieldUI_Tracker.UpdateNow(FieldCamera.instance.camera, FieldCamera.instance.transform);
                #endregion
            }
            else
            {
                step = Step.BattlePacket_Waiting;
                Coroutine c = StartCoroutine(SendBattlePacketStep2());
            }
        }

        //--------------------------------------------------------------------------------------------------------------
        // Process_PresentPC などから呼び出されます。
        // 1. 次のシーケンスに進み、ターゲットのmobを決めます。
        // 2. シーケンスのmobを配置して出現させます。
        //--------------------------------------------------------------------------------------------------------------
        protected void Start_PrepareNextSequence()
        {
            // Returns without changing the step when there is no context or no squad, so the
            // current step keeps running.
            if (battle_context == null) { return; }

            if (monsters.Count == 0) { return; }

            step = Step.PrepareNextSequence;

            step_end_time = Time.time + 1000f;  // 時間によって移行するから次の進行を抑止しておく

            battle_turn_count = 0;

            // The index is advanced before reading, so the squad used is the next key; if monsters
            // lacks that key the dictionary lookup throws KeyNotFoundException.
            ++cur_sequence_index;
            cur_sequence = battle_context.getMonsterSequenceIndex(cur_sequence_index);
            cur_squad = monsters[cur_sequence_index];

            #region W6-4立ち上がりチュートリアル
            if (_tutorial_guide != null)
            {
                _tutorial_guide.ChangeBattleStateCallback(Step.PrepareNextSequence, 1);
            }
            #endregion


            #region 選択したモンスターをターゲットにする
            // A saved slot of -1 means no choice and picks a random monster; a saved slot that
            // matches no monster in this squad also falls back to random.
            int select_slot = PlayerPrefs.GetInt("monster_target_slot", -1);
            if (select_slot == -1)
            {
                ChangeTargetMonster(TelteLor.Util.RandomSelect(cur_squad.monsters) as FieldMonster);
            }
            else
            {
                bool hit = false;
                foreach (FieldMonster m in cur_squad.monsters)
                {
                    if (m.GetFormSlotId() == select_slot)
                    {
                        ChangeTargetMonster(m);
                        hit = true;
                        break;
                    }
                }
                if (!hit)
                {
                    ChangeTargetMonster(TelteLor.Util.RandomSelect(cur_squad.monsters) as FieldMonster);
                }
            }
            #endregion


            #region 出没特殊演出
            // Challenge modes use formation 2 for multi-monster squads and 1 for single ones;
            // raids use 1; everything else uses 0.
            if ((GetBattleMode() == OfflineGameMode.Challenge) || GetBattleMode() == OfflineGameMode.Replay_Challenge)
            {
                
                #region 魔王城: 配置変更
                if (cur_squad.monsters.Length > 1)
                {
                    cur_squad.form = monster_formations[2];
                }
                else
                {
                    cur_squad.form = monster_formations[1];
                }
                #endregion

                // 魔王城　ターン算定
                remain_event_turn = game_user.GetCampaignData().GetRemainTurn();
            }
            else if (raid_monster)
            {
                cur_squad.form = monster_formations[1];
            }
            else
            {
                cur_squad.form = monster_formations[0];
            }
            #endregion


            #region モンスター情報への設定

            // For each monster, replay data or fresh random values are prepared before it is
            // spawned.
            for (int i = 0; i < cur_squad.monsters.Length; ++i)
            {
                var m = cur_squad.monsters[i];

                // A null replay record ends the replay and returns early, leaving the step in
                // PrepareNextSequence with its 1000 s hold.
                if(GetBattleMode() == OfflineGameMode.Replay_Challenge)
                {
                    // リプレイ
                    ReplayMonsterData rd = battle_context.replay_record.GetReplayMonsterData(field_battle_object_manager);

                    if (rd == null)
                    {
                        // 異常値を検出したのでリプレイを終わる
                        Quit_Replay();
                        return;
                    }

                    m.GetBattleMonsterInfo().SetReplayData(rd.weapon_summon_view_guardian_ID, rd.GetWeaponSummonSkillRelatedGuardianID());
                    
                }
                else
                {
                    // Live modes roll new randoms per monster; challenge mode also scores the
                    // monster's attack, reference score and HP when the ranking patch is applied.
                    m.GetBattleMonsterInfo().CreateNewRand();

                    if (instance.GetBattleMode() == OfflineGameMode.Challenge)
                    {
                        if (VersionConfig.IsPatchApplied("challenge_mode_ranking"))
                        {
                            ACU_MonsterObject mob = m.GetBattleMonsterInfo().GetREFMonster();
							ACX_GameUserManager.GetInstance().GetUser().GetChallengeData().ScoreChallengeMode(m.GetBattleMonsterInfo().GetBattleAtkPt(), mob.SCORE.GetValue(), m.GetBattleMonsterInfo().GetBattleHp());
                        }
                    }
                }



                // In the last squad with a boss, only the first monster triggers the warning
                // effect and boss music; boss squads spawn half again farther back.
                if (cur_squad.is_last)
                {
                    if (cur_squad.HasBossMob())
                    {
                        if (i == 0)
                        {
                            Coroutine s = GarriNex.Effect.Effect_BasicParam.Spawn("ui_warning", TelteLor.Scene.AssetType.ObdeVio, FieldCamera.instance.effect_ref_pos, FieldCamera.instance.effect_ref_pos);

                            TelteLor.Audio.BGMModule.Play(bgm_boss, true);
                        }
                        // With the PC at x=0 a boss squad member starts at x=-20 plus its
                        // formation offset, versus -15 for other squads.
                        m.Spawn(cur_pc.GetPos() + seek_diff + cur_squad.form.GetDiffPos(m.GetFormSlotId()) + (spawn_monster_diff * 1.5f));
                        continue;
                    }
                }
                m.Spawn(cur_pc.GetPos() + seek_diff + cur_squad.form.GetDiffPos(m.GetFormSlotId()) + spawn_monster_diff);
            }
            #endregion


            // Starts the per-sequence success count from zero.
            attack_seq_per_sequence = 0;

            // Sends the PvE status for this sequence except in challenge replays.
            if (GetBattleMode() != OfflineGameMode.Replay_Challenge)
            {
                MapSequenceRecord s = AEW_MapRecord.GetSequenceRecord(GetRefMap(), cur_sequence_index);
                Coroutine s2 = ACX_SerialWWWRequestManager.GetInstance().ReqSendPvE_Status(game_user, s);
            }

            // Replaces the 1000 s hold with a 0.2 s pause before Process_PrepareNextSequence
            // starts seeking.
            step_end_time = Time.time + 0.2f;
        }

        #region 特殊ステップ

        public void ChangeTargetMonster(FieldMonster m)
        {
            // A null target is stored but the skill UI is only refreshed for a real monster.
            cur_target_monster = m;
            if (cur_target_monster != null)
            {
                UI_SelectSkill.instance.RefreshSeriesState(cur_target_monster.GetBattleMonsterInfo());
            }
        }

        #endregion


        //--------------------------------------------------------------------------------------------------------------
        // Update から呼び出されます。
        // 1. 入場アニメーションが完了したら、攻撃できるmobを特定しボタンを出現させます。
        //--------------------------------------------------------------------------------------------------------------
        protected void Process_PrepareNextSequence()
        {
            // Waits out the 0.2 s pause set by Start_PrepareNextSequence.
            if (Time.time < step_end_time) { return; }

            Start_Seek();
        }


        //--------------------------------------------------------------------------------------------------------------
        // Process_PrepareNextSequence から呼び出されます。
        //--------------------------------------------------------------------------------------------------------------
        protected void Start_Seek()
        {
            // Moves the PC, friend PC, guardians and squad toward a shared destination;
            // Process_Seek then polls until they arrive.
            step = Step.Seek;

            float rate = 1f;


            // Only a boss in the last squad stretches the distance: seek_diff times 1.5 puts the
            // destination 7.5 units behind the PC instead of 5.
            if (cur_squad.is_last)
            {
                if (cur_squad.HasBossMob())
                {
                    rate = 1.5f;
                }
            }
            Vector3 dest_pos = cur_pc.GetPos() + seek_diff * rate;

            // 魔王城とレイドだけ違う
            if (battle_context.main_battle_mode == OfflineGameMode.Challenge
                || battle_context.main_battle_mode == OfflineGameMode.Replay_Challenge
                || raid_monster
                )
            {
                // Challenge and raid ignore the computed point and use the anchor's local
                // position.
                dest_pos = pc_pos.localPosition;
            }

            cur_pc.Start_Seek(dest_pos);

            if (friend_pc != null)
            {
                friend_pc.Start_Seek(dest_pos + friend_diff);
            }

            if (guardians != null)
            {
                
                foreach (FieldGuardian g in guardians)
                {
                    // Each guardian keeps its offset from the PC and starts after a random delay
                    // of IntRandom(0, 10) tenths of a second.
                    g.Start_Seek(dest_pos + g.diff_from_pc, TelteLor.Util.IntRandom(0, 10) * 0.1f);
                }
            }

            for (int i = 0; i < cur_squad.monsters.Length; ++i)
            {
                FieldMonster m = cur_squad.monsters[i];

                if (m == null) { continue; }

                // Monsters without an appear effect walk into formation; those with one are hidden
                // and placed directly, at the origin for challenge modes.
                if (m.HasAppearEffect() == false)
                {
                    m.Start_Seek(dest_pos + cur_squad.form.GetDiffPos(m.GetFormSlotId()), TelteLor.Util.IntRandom(0, 10) * 0.1f);
                }
                else
                {
                    m.gameObject.SetActive(false);

					if(GetBattleMode() == OfflineGameMode.Challenge || GetBattleMode() == OfflineGameMode.Replay_Challenge)
					{
                        m.MoveTo(Vector3.zero);
                    }
                    else
                    {
                        m.MoveTo(dest_pos + cur_squad.form.GetDiffPos(m.GetFormSlotId()));
                    }
                }
            }
        }

        /// <summary>
        /// Polled every frame while in Seek; it does nothing until the PC has arrived, then checks
        /// the monsters and guardians.
        /// </summary>
        protected void Process_Seek()
        {
            // Seeking ends when the PC, every monster without an appear effect and every guardian
            // have arrived; with no guardians, only the PC and the monsters.
            if(cur_pc.IsSeekEnd())
            {
                bool m_all_end = true;
                foreach (FieldMonster m in cur_squad.monsters)
                {
                    // モンスターの出現演出
                    if (m.HasAppearEffect() == false)
                    {
                        // Monsters with an appear effect are skipped, since they were hidden and
                        // placed rather than walked.
                        if (m.IsSeekEnd() == false)
                        {
                            m_all_end = false;
                            break;
                        }
                    }
                }

                bool g_all_end = true;
                // A null guardian array, as in PvP-style battles, counts as all arrived.
                if (guardians != null)
                foreach (FieldGuardian g in guardians)
                {
                    if (g.IsSeekEnd() == false)
                    {
                        g_all_end = false;
                        break;
                    }
                }

                // Once all have arrived, the first monster with an appear effect starts the appear
                // step; otherwise a quest speech may take over; otherwise the condition UIs appear
                // and skill selection starts.
                if (m_all_end && g_all_end)
                {
                    // モンスター群の出現演出
                    FieldMonster appear_monster = null;
                    foreach (FieldMonster m in cur_squad.monsters)
                    {
                        if (m.HasAppearEffect())
                        {
                            appear_monster = m;
                            break;
                        }
                    }
                    if (appear_monster != null)
                    {
                        Start_MonsterAppear(appear_monster);
                        return;
                    }

                    if (Check_n_Start_MonsterSpeech(0)) { return; }

                    UI_MonsterCondition.instance.Show();
                    UI_MultiMonsterCondition.instance.Show();

                    Start_SelectSkill();
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns true when it has taken over the flow (quest script or monster speech) and false
        /// when the caller should carry on. It only fires in the last squad, never in challenge,
        /// challenge replay or raid, and needs a current quest whose script has started and not
        /// ended.
        /// </summary>
        public virtual bool Check_n_Start_MonsterSpeech(int m_step)
        {
            if (cur_squad.is_last == false) { return false; }

            if (GetBattleMode() == OfflineGameMode.Challenge ||
                GetBattleMode() == OfflineGameMode.Replay_Challenge ||
                GetBattleMode() == OfflineGameMode.Raid)
            {
                return false;
            }


            ABR_QuestData quest_data = QuestDataManager.GetInstance().GetCurQuestData(1);
            if(quest_data == null) { return false; }
            if (!quest_data.isQuestScriptStarted()) { return false; }

            if (quest_data.isEnd()) { return false; }

            if(m_step == 0)
            {
                // At step 0 the script runs only once per quest: a saved id equal to the current
                // quest id blocks it.
                int quest_script_shoed = PlayerPrefs.GetInt("last_quest_script_shoed", 0);
                if(quest_script_shoed == quest_data.quest_ref_data.quest_ref_id)
                {
                    return false;
                }
            }



            // The speaker is the first squad monster with a nonzero quest id; without one nothing
            // happens.
            speech_monster = null;
            foreach (FieldMonster m in cur_squad.monsters)
            {
                if (m.GetBattleMonsterInfo().GetQuestId() != 0)
                {
                    speech_monster = m;
                    break;
                }
            }
            if (speech_monster == null)
            {
                return false;
            }


            // Sub data 101 for the battle mode is tried first; failing that, sub data 100 is
            // looked up for each monster's quest id until one matches.
            ABO_QuestSubData sub_data = quest_data.GetSubData(101, battle_context.battle_mode, 0);
            if (sub_data == null)
            {
                foreach (FieldMonster m in cur_squad.monsters)
                {
                    if (m.GetBattleMonsterInfo().GetQuestId() == 0)
                    {
                        continue;
                    }
                    sub_data = quest_data.GetSubData(100, battle_context.battle_mode, m.GetBattleMonsterInfo().GetQuestId());
                    if (sub_data != null)
                    {
                        break;
                    }
                }
            }
            if (sub_data == null)
            {
                return false;
            }


            // At step 0 the quest script is required: with none it returns false, and with some it
            // hides the battle UI, enters QuestScript, runs the script on AppControl's coroutine
            // host and saves the quest id so it will not repeat.
            if(m_step == 0)
            {
                if(quest_data.quest_ref_data._scripts.Length <= 0) { return false; }

                step = Step.QuestScript;

                UI_FieldCondition.instance.Hide();
                UI_SelectSkill.instance.Hide();
                UI_MultiMonsterCondition.instance.Hide();
                UI_MonsterCondition.instance.Hide();
                UI_SelectBattleEnv.instance.Hide();
                UI_QuestProcess.instance.Hide(false);

                Coroutine c = AppControl.instance.StartCoroutine(
                    UI_QuestScript.instance.ProcessQuestScript(quest_data, speech_monster));
                PlayerPrefs.SetInt("last_quest_script_shoed", quest_data.quest_ref_data.quest_ref_id);
                return true;
            }

            // Later steps fetch that step's lines; none means no speech.
            monster_speechs = sub_data.GetTalk(m_step);
            if (monster_speechs == null)
            {
                return false;
            }


            monster_speech_quest_sub_data = sub_data;

            if(m_step == 0)
            {
                step = Step.MonsterSpeech;
                UI_MultiMonsterCondition.instance.Hide();
            }

            // The speech UI receives the speaker, the lines and the step number.
            UI_MonsterSpeech.instance.Show(speech_monster, monster_speechs, m_step);

            PlayerPrefs.SetInt("quest_script_shoed", quest_data.quest_ref_data.quest_ref_id);
            return true;
        }

        /// <summary>
        /// Only step 0 resumes the battle: it restores the UI for the mode (opponent PC condition
        /// for PvP-style, monster conditions otherwise) and starts skill selection; other steps
        /// return without action.
        /// </summary>
        public void OnMonsterSpeechEnd(int m_step)
        {
            if (m_step == 0)
            {
                UI_SelectSkill.instance.Show(false);
                UI_FieldCondition.instance.Show();
                if (battle_context.main_battle_mode == OfflineGameMode.PVP
                    || battle_context.main_battle_mode == OfflineGameMode.Replay_PVP
                    || battle_context.main_battle_mode == OfflineGameMode.FriendBattle
                    )
                {
                    UI_FieldCondition_OpponentPC.instance_opponent_pc.Show();
                }
                else
                {
                    UI_MonsterCondition.instance.Show();
                    UI_MultiMonsterCondition.instance.Show();
                }

                Start_SelectSkill();
            }
        }
        /// <summary>
        /// Empty on purpose of the flow: while in MonsterSpeech the battle waits for
        /// OnMonsterSpeechEnd to move on.
        /// </summary>
        protected void Process_MonsterSpeech()
        {

        }

        /// <summary>
        /// Advances the turn and the monsters' attack cool time, refreshes the turn display for the
        /// qualifying character, then waits 0.2 s in TurnOver.
        /// </summary>
        protected void Start_TurnOver()
        {
            UpdateTurn();
            ProceedMobAttackCoolTime();

            // 特殊メッセージ更新
            if (cur_pc.char_data.GetCharInfo().IsMySthPCChar())
            {
                UI_SelectSkill.instance.UpdateTurns();
            }

            step = Step.TurnOver;
            step_end_time = Time.time + 0.2f;
        }

        /// <summary>
        /// After the 0.2 s pause the defense step begins.
        /// </summary>
        protected void Process_TurnOver()
        {
            if (Time.time < step_end_time) { return; }

            Start_Defense();
        }
    }
}
