using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using A;
using TelteLor.MiniJSON;
using TelteLor.Scene;
using GarriNex.Popup;

//======================================================================================================================
// FieldControl: the battle loop
//
// A turn: the user picks a skill (SelectSkill), the character or a guardian attacks (Critical, Attack or
// AttackGuardian), the turn passes (TurnOver), the monsters attack (Defense) and the turn ends (TurnEnd). A squad
// beaten moves to the next (PrepareNextSequence); the last beaten ends the battle (EndBattle); the character
// beaten shows the dead screen (PCDead).
//======================================================================================================================
namespace GarriNex.Field
{
    public partial class FieldControl : MonoBehaviour
    {
        public enum Step
        {
            PrepareField,
            PresentPC,
            BattlePacket_Waiting,
            PrepareNextSequence,
            Seek,
            SelectSkill,
            Critical,
            Attack,
            AttackGuardian,
            TurnOver,
            Defense,
            TurnEnd,
            EndBattle,
            GDCEvent,
            PCDead,
            MonsterAppear,
            MonsterSpeech,
            MonsterResurrect,
            MonsterRage,
            QuestScript,
            AttackOpponentPC,
            AttackOpponentGuardian,
            WaitOpponentSelect,
            RoundBegin,
            RoundEnd,
            EndBattlePVP,
            PresentPVP_My,
            PresentPVP_Opponent,
            PresentPVP_Field,
            AllStop,
        }

        /// <summary>
        /// Where the user goes after the battle: the town, the stage map, or the battle again.
        /// </summary>
        public enum EndBattleType
        {
            Town,
            Map,
            Replay,
        }

        public const int EVENT_TYPE_DEFAULT = 0;

        /// <summary>
        /// How long the critical chance (a blow that will finish a monster) is shown before the
        /// attack.
        /// </summary>
        public const float CRITICAL_SHOW_TIME = 0.5f;

        protected AttackResult cur_attack_result;
        protected Task_PrepareNextSequence task = new Task_PrepareNextSequence();
        protected string associate_data;
        protected string retry_chapter_post_cour;
        protected RaidData raid_data = new RaidData();
        protected bool battle_won
        {
            get { return battle_context.won; }
            set { battle_context.won = value; }
        }

        /// <summary>
        /// The raid monsters' HP and fever gauge when the battle started, and what the battle took
        /// off them.
        /// </summary>
        public class RaidData
        {
            public TelteLor.sec_int[] player_hp = new TelteLor.sec_int[3];
            public TelteLor.sec_int[] player_fever_gauge = new TelteLor.sec_int[3];
            public TelteLor.sec_int[] player_hp_diff = new TelteLor.sec_int[3];
            public TelteLor.sec_int[] player_fever_gauge_diff = new TelteLor.sec_int[3];
        }

        public virtual void OnBattleStart()
        {
            battle_won = false;
            raid_data.player_hp = bd.htt;
            raid_data.player_fever_gauge = bd.htu;
        }

        public virtual void StartBGM(float fade_time)
        {
            if (bgm_normal == null)
            {
                bgm_normal = Resources.Load("audio_bgm/bgm_battle_normal", typeof(AudioClip)) as AudioClip;
            }
            TelteLor.Audio.BGMModule.Play(bgm_normal, true);
        }

        /// <summary>
        /// A cue summon (a movie before the battle) is played once per content: true when it
        /// plays now.
        /// </summary>
        protected bool CheckCueSummon(string content_name)
        {
            string key = "cue_summon_" + content_name;
            if (PlayerPrefs.GetInt(key, 0) != 0) { return false; }
            PlayerPrefs.SetInt(key, 1);
            return false;
        }

        #region スキル選択
        public void Start_SelectSkill()
        {
            if (cur_pc.IsDead())
            {
                Start_PCDead();
                return;
            }

            step = Step.SelectSkill;
            cur_attack_result = null;

            if (_tutorial_guide != null)
            {
                _tutorial_guide.ChangeBattleStateCallback(Step.SelectSkill, 0);
            }

            UI_SelectSkill.instance.Start_SelectBegin();
        }

        /// <summary>
        /// The step waits for the skill select screen, which calls End_SelectSkill.
        /// </summary>
        protected void Process_SelectSkill()
        {
        }

        public void End_SelectSkill()
        {
            if (step != Step.SelectSkill) { return; }

            attack_skill_index = 0;
            if (UI_SelectSkill.instance.GetSelectedGuardian() != null)
            {
                Start_AttackGuardian();
            }
            else
            {
                CheckCritical_n_Attack();
            }

            Check_n_Show_MonsterCondition(UI_SelectSkill.instance.GetSelectedSkill());
        }

        /// <summary>
        /// The monsters' conditions show while a skill that hits them is used.
        /// </summary>
        protected void Check_n_Show_MonsterCondition(Skill skill)
        {
            if (skill == null) { return; }
            if (GetBattleMode() == OfflineGameMode.PVP || GetBattleMode() == OfflineGameMode.Replay_PVP || GetBattleMode() == OfflineGameMode.FriendBattle) { return; }

            UI_MultiMonsterCondition.instance.Show();
        }
        #endregion

        #region ダメージ
        /// <summary>
        /// An attack's hits land (the attack presentations call this on their hit events).
        /// </summary>
        public void InsertQ_ShowDamage(int start_time, int max_time, float rate, AttackResult result)
        {
            bzq(start_time, max_time, rate, result);
        }

        public void OnEvent_AddToActFieldMonView(int start_time, int max_time, float rate, AttackResult result)
        {
            bzq(start_time, max_time, rate, result);
        }
        #endregion

        #region 攻撃
        /// <summary>
        /// The character's attack on the target. When the blow will finish a monster, the critical
        /// chance shows first.
        /// </summary>
        protected void CheckCritical_n_Attack()
        {
            Skill skill = UI_SelectSkill.instance.GetSelectedSkill();
            BattleObject target = GetAttackTarget();

            if (GetBattleMode() == OfflineGameMode.Replay_PVP || GetBattleMode() == OfflineGameMode.Replay_Challenge)
            {
                cur_attack_result = current_replay_attack_data.ify;
            }
            else
            {
                cur_attack_result = cur_pc.Prepare_Attack(skill, target, battle_turn_count);
            }

            List<FieldMonster> dying = new List<FieldMonster>();
            if (cur_squad != null && pvp_opponent_pc == null)
            {
                foreach (FieldMonster m in cur_squad.monsters)
                {
                    if (m != null && m.IsDead() == false && Test_MonsterWillDead(cur_attack_result, m))
                    {
                        dying.Add(m);
                    }
                }
            }
            cur_attack_monsters = dying.ToArray();

            if (cur_attack_monsters.Length > 0)
            {
                step = Step.Critical;
                step_end_time = Time.time + CRITICAL_SHOW_TIME;
                return;
            }

            Start_Attack();
        }

        protected void Process_Critical()
        {
            if (Time.time < step_end_time) { return; }

            Start_Attack();
        }

        protected void Start_Attack()
        {
            // Taken before the attack plays: a class whose effect has no hit events lands the hit
            // at once, and it may beat the last monster.
            BattleObject target = GetAttackTarget();
            step = Step.Attack;
            if (_tutorial_guide != null)
            {
                _tutorial_guide.ChangeBattleStateCallback(Step.Attack, 0);
            }

            if (GetBattleMode() == OfflineGameMode.Replay_PVP || GetBattleMode() == OfflineGameMode.Replay_Challenge)
            {
                step_end_time = Time.time + cur_pc.Start_Attack(current_replay_attack_data);
            }
            else
            {
                step_end_time = Time.time + cur_pc.Start_Attack(cur_attack_result);
            }

            if (UI_BattleSkillInfo.IsCreated())
            {
                UI_BattleSkillInfo.instance.ShowCharSkillInfo(cur_pc, target, UI_SelectSkill.instance.GetSelectedSkill(), cur_attack_result);
            }
        }

        protected void Process_Attack()
        {
            if (cur_pc.IsAttackEnd() == false) { return; }

            End_Attack();
        }

        /// <summary>
        /// The guardian picked on the skill select screen attacks with its skill.
        /// </summary>
        protected void Start_AttackGuardian()
        {
            Guardian info = UI_SelectSkill.instance.GetSelectedGuardian();
            cur_attack_guardian = null;
            foreach (FieldGuardian g in guardians)
            {
                if (g != null && g.GetGuardianInfo() == info)
                {
                    cur_attack_guardian = g;
                    break;
                }
            }
            if (cur_attack_guardian == null)
            {
                CheckCritical_n_Attack();
                return;
            }

            step = Step.AttackGuardian;
            if (_tutorial_guide != null)
            {
                _tutorial_guide.ChangeBattleStateCallback(Step.AttackGuardian, 0);
            }

            Skill skill = UI_SelectSkill.instance.GetSelectedSkill();
            if (GetBattleMode() == OfflineGameMode.Replay_PVP || GetBattleMode() == OfflineGameMode.Replay_Challenge)
            {
                step_end_time = Time.time + cur_attack_guardian.Start_Attack(current_replay_attack_data);
            }
            else
            {
                step_end_time = Time.time + cur_attack_guardian.Start_Attack(skill, GetAttackTarget());
            }
            cur_attack_result = cur_attack_guardian.GetCurrentAttackResult();

            if (UI_BattleSkillInfo.IsCreated())
            {
                UI_BattleSkillInfo.instance.ShowGuardianSkillInfo(info, GetAttackTarget(), skill, cur_attack_result);
            }
        }

        protected void Process_AttackGuardian()
        {
            if (cur_attack_guardian.IsAttackEnd() == false) { return; }

            End_Attack();
        }

        /// <summary>
        /// What the player's side attacks: the opponent's character in a PVP battle, else the
        /// target monster.
        /// </summary>
        protected BattleObject GetAttackTarget()
        {
            if (pvp_opponent_pc != null)
            {
                return pvp_opponent_pc.char_data;
            }
            if (cur_target_monster == null || cur_target_monster.IsDead())
            {
                ChangeTargetMonster(FindAliveMonster());
            }
            return cur_target_monster.GetBattleMonsterInfo();
        }

        protected FieldMonster FindAliveMonster()
        {
            foreach (FieldMonster m in cur_squad.monsters)
            {
                if (m != null && m.IsDead() == false)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// After the player's attack: the opponent beaten ends the round, a squad beaten moves to
        /// the next or ends the battle, a double turn gives the player another pick, else the turn
        /// passes to the monsters.
        /// </summary>
        protected virtual void End_Attack()
        {
            UI_SelectSkill.instance.SetUseSkill(false, false);

            if (pvp_opponent_pc != null)
            {
                UpdateTurn();
                if (pvp_opponent_pc.IsDead())
                {
                    double_turned = false;
                    Start_RoundEnd(pvp_opponent_pc);
                }
                else if (double_turned)
                {
                    double_turned = false;
                    SpawnEffect_DoubleTurn();
                    Start_SelectSkill();
                }
                else
                {
                    Start_WaitOpponentSelect();
                }
                return;
            }

            if (cur_squad.GetAliveMonsterCount() == 0)
            {
                FieldMonster resurrect = null;
                foreach (FieldMonster m in cur_squad.monsters)
                {
                    if (m.GetBattleMonsterInfo().CanResurrect())
                    {
                        resurrect = m;
                        break;
                    }
                }
                if (resurrect != null)
                {
                    Start_MonsterResurrect(resurrect);
                    return;
                }

                UpdateTurn();
                StartCoroutine(Start_EndSequence());
                return;
            }

            if (double_turned)
            {
                double_turned = false;
                SpawnEffect_DoubleTurn();
                UpdateTurn();
                Start_SelectSkill();
                return;
            }

            Start_TurnOver();
        }
        #endregion

        #region 防御
        /// <summary>
        /// The living monsters of the squad attack the character one after another.
        /// </summary>
        protected void Start_Defense()
        {
            step = Step.Defense;
            step_end_time = 0f;

            List<FieldMonster> attackers = new List<FieldMonster>();
            foreach (FieldMonster m in cur_squad.monsters)
            {
                if (m != null && m.IsDead() == false && m.GetBattleMonsterInfo().IsAttackTurn())
                {
                    attackers.Add(m);
                }
            }
            cur_attack_monsters = attackers.ToArray();
            StartCoroutine(StartMonsterAttack(cur_attack_monsters));
        }

        protected void Process_Defense()
        {
            // Zero means the monsters are still starting their attacks.
            if (step_end_time == 0f) { return; }
            if (Time.time < step_end_time) { return; }

            foreach (FieldMonster m in cur_attack_monsters)
            {
                if (m.GetStep() == FieldMonster.Step.Attack) { return; }
            }

            if (cur_pc.IsDead())
            {
                Start_PCDead();
                return;
            }

            Start_TurnEnd();
        }

        /// <summary>
        /// The monsters' skills cool down by a turn.
        /// </summary>
        protected void ProceedMobAttackCoolTime()
        {
            foreach (FieldMonster m in cur_squad.monsters)
            {
                if (m != null && m.IsDead() == false)
                {
                    m.GetBattleMonsterInfo().PassCoolTurn();
                }
            }
        }

        /// <summary>
        /// A turn has passed: the counts go up, the event turns go down and the skills cool down.
        /// </summary>
        protected void UpdateTurn()
        {
            ++battle_turn_count;
            ++battle_turn_all_count;
            if (remain_event_turn > 0)
            {
                --remain_event_turn;
            }
            foreach (BattleObject obj in field_battle_object_manager.GetObjects())
            {
                obj.GetBattleStatus().PassTurn();
            }
        }
        #endregion

        #region ターン終了
        protected void Start_TurnEnd()
        {
            step = Step.TurnEnd;
            step_end_time = Time.time + 0.2f;
        }

        protected void Process_TurnEnd()
        {
            if (Time.time < step_end_time) { return; }

            Start_SelectSkill();
        }
        #endregion

        #region 死亡
        /// <summary>
        /// The character is beaten: the dead screen asks whether to fight on; it answers with
        /// OnEnd_UIDead.
        /// </summary>
        protected void Start_PCDead()
        {
            step = Step.PCDead;
            UI_SelectSkill.instance.Hide();
            UI_FieldCondition.instance.Hide();
            UI_MonsterCondition.instance.Hide();
            UI_MultiMonsterCondition.instance.Hide();

            UI_DeadV2.instance.Show();
        }

        protected void Process_PCDead()
        {
        }

        /// <summary>
        /// The dead screen's answer: true fights on with the character revived, false gives the
        /// battle up (a challenge ends with its result).
        /// </summary>
        public void OnEnd_UIDead(bool revive)
        {
            if (step != Step.PCDead) { return; }

            if (revive)
            {
                cur_pc.char_data.Revive();
                UI_SelectSkill.instance.Show(false);
                UI_FieldCondition.instance.Show();
                UI_MonsterCondition.instance.Show();
                UI_MultiMonsterCondition.instance.Show();
                Start_SelectSkill();
                return;
            }

            // A challenge ends as given up: its score goes to the server and its result shows.
            StartCoroutine(GetBattleMode() == OfflineGameMode.Challenge ? Start_EndBattle_GiveUp(true) : Do_EndBattle_Lose());
        }

        protected IEnumerator Do_EndBattle_Lose()
        {
            step = Step.EndBattle;
            battle_won = false;

            JsonDic result = new JsonDic();
            if (raid_monster)
            {
                yield return StartCoroutine(Do_EndBattle_Raid());
                result.Add("result", "ok");
            }
            else
            {
                yield return GameServerClient.GetInstance().StageBattleLost(result);
            }
            if (result.GetString("result") != "ok")
            {
                UI_Popup.Spawn_InternalError(result.GetString("result"));
            }

            SetEndBattleView(true);
            // The raid's exit says 마을로 (UI_DeadV2): back to the town.
            yield return StartCoroutine(End_EndBattle(raid_monster ? EndBattleType.Town : EndBattleType.Map));
        }

        /// <summary>
        /// The raid's damage is sent once, when the dead screen gives the battle up.
        /// </summary>
        public IEnumerator method_2()
        {
            yield return StartCoroutine(Do_EndBattle_Raid());
        }
        #endregion

        #region バトル終了
        protected void Process_EndBattle()
        {
        }

        protected void Process_GDCEvent()
        {
        }

        /// <summary>
        /// The last squad is beaten: the battle is won.
        /// </summary>
        protected IEnumerator Start_EndBattle()
        {
            step = Step.EndBattle;
            battle_won = true;
            SetEndBattleView(true);
            yield return StartCoroutine(Do_EndBattle_Win());
        }

        /// <summary>
        /// The battle's screens go and the field stops scrolling (true), or come back (false).
        /// </summary>
        protected void SetEndBattleView(bool end)
        {
            FieldCamera.instance.SetScrollEnable(!end);
            if (end)
            {
                UI_SelectSkill.instance.Hide();
                UI_SelectBattleEnv.instance.Hide();
                Time.timeScale = 1f;
            }
        }

        protected IEnumerator Start_EndBattle_PreWork()
        {
            TelteLor.Audio.BGMModule.Stop(0.5f);
            yield return new WaitForSeconds(0.5f);
        }

        protected IEnumerator Start_EndBattle_AfterWin()
        {
            if (battle_won)
            {
                if (bgm_battle_win == null)
                {
                    bgm_battle_win = Resources.Load("audio_bgm/bgm_battle_win", typeof(AudioClip)) as AudioClip;
                }
                TelteLor.Audio.BGMModule.Play(bgm_battle_win, false);
            }
            yield return new WaitForSeconds(1f);
            // A challenge's end goes to the server and fills the challenge's result.
            yield return StartCoroutine(Do_EndBattle_Challenge());
        }

        /// <summary>
        /// The result screen's buttons: back to the town, to the map, or the battle again.
        /// </summary>
        public IEnumerator _End_EndBattle(EndBattleType type)
        {
            return End_EndBattle(type);
        }

        /// <summary>
        /// The rival result screen's answer: 0 back to the Pub, where the rivals are; else the town.
        /// </summary>
        public IEnumerator End_EndBattleRival(int type)
        {
            if (type != 0)
            {
                yield return End_EndBattle(EndBattleType.Town);
                yield break;
            }
            GarriNex.MainUI.UI_Chat.instance.HideChatWnd();
            EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Pub);
        }

        /// <summary>
        /// The same battle again: the map is entered anew (a challenge takes a new try). An entry
        /// taken releases this field, which ends this; a refused one shows the server's alert
        /// (GameServerClient.ReportError): the result's retry keeps the result, the dead screen's replay (gone) leaves
        /// by the field's exit once the alert is closed.
        /// </summary>
        protected IEnumerator _StartReplay()
        {
            if (GetBattleMode() == OfflineGameMode.Challenge)
            {
                yield return StartCoroutine(GameServerClient.GetInstance().EnterChallenge());
            }
            else
            {
                yield return StartCoroutine(GameServerClient.GetInstance().EnterStage(null, game_user.GetBattleContext().user_character, ref_map_data, false));
            }
            if (step != Step.PCDead) { yield break; }
            while (UI_Popup.instance.gameObject.activeSelf) { yield return null; }
            yield return StartCoroutine(End_EndBattle(EndBattleType.Map));
        }

        /// <summary>
        /// The leave-field popup's answer: yes gives the battle up.
        /// </summary>
        public void OnLeaveField(bool leave)
        {
            StartCoroutine(Start_EndBattle_GiveUp(leave));
        }

        public ChallengeMonsterInfo GetChallengeMonsterInfo()
        {
            if (cur_squad == null || cur_squad.monsters.Length == 0) { return null; }
            return new ChallengeMonsterInfo(cur_squad.monsters[0].GetBattleMonsterInfo());
        }
        #endregion

        #region PVP
        /// <summary>
        /// The stage battle's packet went: the battle starts on the server (SendBattleStart), then
        /// on the field.
        /// </summary>
        public IEnumerator StartBattleOnServer()
        {
            return SendBattleStart();
        }

        /// <summary>
        /// The PVP battle's packet was answered: the opponent is presented.
        /// </summary>
        public void OnRecieveResultPvP()
        {
            StartCoroutine(Start_PresentPVP());
        }

        protected IEnumerator _Start_RoundBegin(FieldPC attacker)
        {
            pvp_round_first_attacker = attacker;
            yield return new WaitForSeconds(0.5f);

            if (attacker == cur_pc)
            {
                Start_SelectSkill();
            }
            else
            {
                Start_WaitOpponentSelect();
            }
        }

        protected IEnumerator _Start_RoundEnd(FieldPC dead_pc)
        {
            pvp_dead_pc = dead_pc;
            if (dead_pc == cur_pc || dead_pc == pvp_opponent_pc)
            {
                step = Step.EndBattlePVP;
                battle_won = dead_pc == pvp_opponent_pc;
                yield return new WaitForSeconds(1f);
                if (GetBattleMode() == OfflineGameMode.PVP)
                {
                    yield return StartCoroutine(Do_EndBattle_PVP());
                }
                else if (battle_won)
                {
                    yield return StartCoroutine(Do_EndBattle_Win());
                }
                else
                {
                    yield return StartCoroutine(End_EndBattle(EndBattleType.Town));
                }
                yield break;
            }
            step_end_time = Time.time + 1f;
        }

        /// <summary>
        /// A PVP battle's end goes to the server: a rival's pays its reward and shows the rival
        /// result (its buttons lead on); the arena's gives the points and rank, which the lobby
        /// shows back at the Pub.
        /// </summary>
        protected IEnumerator Do_EndBattle_PVP()
        {
            UI_FieldCondition.instance.Hide();
            UI_SelectSkill.instance.Hide();
            UI_FieldCondition_OpponentPC.instance_opponent_pc.Hide();
            SetEndBattleView(true);

            JsonDic result = new JsonDic();
            if (battle_context.battle_entry.mercenary_opponent != null)
            {
                yield return GameServerClient.GetInstance().EndRivalBattle(battle_won, result);
            }
            else
            {
                yield return GameServerClient.GetInstance().EndPvpBattle(battle_won, result);
            }
            if (result.GetString("result") != "ok")
            {
                UI_Popup.Spawn_InternalError(result.GetString("result"));
                yield break;
            }

            if (battle_context.battle_entry.mercenary_opponent != null)
            {
                UI_BattleResult.instance.ShowRival();
            }
            else
            {
                GarriNex.MainUI.UI_Chat.instance.HideChatWnd();
                EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Pub);
            }
        }

        protected IEnumerator _PVP_SpawnGuardians(FieldPC pc)
        {
            FieldGuardian[] list = pc == cur_pc ? guardians : pvp_opponent_guardians;
            if (list == null) { yield break; }
            foreach (FieldGuardian g in list)
            {
                g.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.2f);
            }
        }
        #endregion

        #region セットアップ
        /// <summary>
        /// The squads of the battle: the map's monsters (as the server gave them on entering),
        /// one squad per battle group, the last holding the boss.
        /// </summary>
        private IEnumerator SetupMonsters(string text_id)
        {
            if (EnterToField.instance != null) { EnterToField.instance.SetText(TelteLor.UI.MultiLangTable.GetString(text_id)); }

            monsters.Clear();
            List<BattleMonster> infos = battle_context.GetMonsters(game_user.field_monster_info);
            int serial = 301;
            int index = 1;
            foreach (List<BattleMonster> group in battle_context.GroupMonsters(infos))
            {
                Squad squad = new Squad();
                List<FieldMonster> list = new List<FieldMonster>();
                for (int i = 0; i < group.Count; ++i)
                {
                    BattleMonster info = group[i];
                    AssetLoadResult load_result = new AssetLoadResult();
                    yield return StartCoroutine(FieldMonster.CreateMonster(info, load_result));
                    FieldMonster m = ((GameObject)load_result.obj_result).GetComponent<FieldMonster>();
                    m.Setup(info, i + 1);
                    info.SetSide("B");
                    info.SetGroup(3);
                    info.SetSerial(serial++);
                    field_battle_object_manager.Add(info.GetKey(), info);
                    m.gameObject.SetActive(false);
                    list.Add(m);
                }
                squad.monsters = list.ToArray();
                monsters.Add(index++, squad);
            }
            foreach (Squad s in monsters.Values)
            {
                s.is_last = monsters.Count > 0 && s == monsters[monsters.Count];
            }
            bd.monster_count = monsters.Count;
        }

        private IEnumerator SetupFriendPC(string text_id)
        {
            yield return StartCoroutine(SetupFriend(text_id));
        }

        /// <summary>
        /// The opponent's character; in a live PVP battle also each side's record as a monster
        /// sequence, and the opponent's defence until its first attack: its default skill.
        /// </summary>
        private IEnumerator SetupOpponent_PC(string text_id)
        {
            if (battle_context.opponent_character != null)
            {
                yield return StartCoroutine(SetupPVPFriendPC(text_id));
                battle_context.BeginPvpRecords();
                PlayerCharacter opponent = battle_context.opponent_character;
                cur_attack_opponent_skill = opponent.GetSkills().Get(GarriNex.SandBox.SkillConst.GetDefaultSkills()[opponent.GetPCType() - 1]);
            }
            else
            {
                yield return StartCoroutine(SetupPVPOpponentPC(text_id));
            }
        }

        private IEnumerator SetupOpponent_Guardians(string text_id)
        {
            yield return StartCoroutine(SetupPVPOpponentGuardians(text_id));
        }

        private IEnumerator SetupPC_Replay(string text_id)
        {
            yield return StartCoroutine(SetupPC(text_id));
        }

        private IEnumerator SetupGuardians_Replay(string text_id)
        {
            yield return StartCoroutine(SetupGuardians(text_id));
        }

        private IEnumerator SetupOpponent_PC_Replay(string text_id)
        {
            yield return StartCoroutine(SetupPVPOpponentPC(text_id));
        }

        private IEnumerator SetupOpponent_Guardians_Replay(string text_id)
        {
            yield return StartCoroutine(SetupPVPOpponentGuardians(text_id));
        }

        /// <summary>
        /// The field's guide NPC has nothing to set up outside the tutorial.
        /// </summary>
        private IEnumerator SetupNpc()
        {
            yield break;
        }

        /// <summary>
        /// After the units: the battle context learns them, the stats are refreshed and the
        /// camera follows the character.
        /// </summary>
        private IEnumerator PostSetup()
        {
            battle_context.guardian_array = current_deck_guardians != null ? current_deck_guardians : new Guardian[0];
            yield return StartCoroutine(RefreshCharacterData());
            FieldCamera.instance.SetPC(cur_pc);
            yield return null;
        }
        #endregion
    }
}
