/*
 * Runs the battle field as a step machine: each Start_ method sets step and often step_end_time,
 * and the matching Process_ method is polled until the time has passed or an object reports it is
 * ready, then starts the next step. The steps cover a monster's entrance, applying an attack
 * result tick by tick, friend attacks run as coroutines, resurrection and rage, the PvP turn loop
 * with its opening presentation, and replay playback from a battle record. The steps pass work
 * along through shared fields: step, step_end_time, double_turned, wait_friend_attack, the turn
 * counters and current_replay_attack_data, which a replay action reads after
 * Start_ReplaySelectSkill stores it.
 */
using TelteLor;
using TelteLor.Scene;
using TelteLor.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using A;
using aga = A.OfflineGameMode;
using GarriNex.Effect;
using GarriNex.MainUI;
using UI_PvP2 = GarriNex.MainUI.UI_PvP;
using GarriNex.SandBox;

namespace GarriNex.Field
    {
    public partial class FieldControl : MonoBehaviour
        {
        #region Monster Appear

        /// <summary>
        /// Hides the skill and condition panels while the monster plays its entrance. step_end_time
        /// is the current time plus the duration Start_Appear returns. For example, Time.time 12.0
        /// and a duration of 1.5 make Process_MonsterAppear wait until 13.5.
        /// </summary>
        public void Start_MonsterAppear(FieldMonster appear_effect_monster)
            {
            UI_FieldCondition.instance.Hide();
            UI_SelectSkill.instance.Hide();
            // The opponent PC panel is only touched in PVP and FriendBattle. Other modes leave it
            // as it is, and Process_MonsterAppear uses the same test when it shows the panels
            // again.
            if(battle_context.game_mode == aga.PVP || battle_context.game_mode == aga.FriendBattle)
                UI_FieldCondition_OpponentPC.instance_opponent_pc.Hide();

            appear_effect_monster.gameObject.SetActive(true);
            step = Step.MonsterAppear;
            step_end_time = Time.time + appear_effect_monster.Start_Appear();
            }

        /// <summary>
        /// Polled while step is MonsterAppear. Nothing happens until step_end_time has passed.
        /// </summary>
        public void Process_MonsterAppear()
            {
            if(Time.time >= step_end_time)
                {
                // A monster speech gets the first chance once the entrance ends. When
                // Check_n_Start_MonsterSpeech(0) returns true, this method returns without showing
                // the panels or starting skill selection.
                if(Check_n_Start_MonsterSpeech(0))
                    return;

                UI_SelectSkill.instance.Show(false);
                UI_FieldCondition.instance.Show();
                // The same mode test as in Start_MonsterAppear decides which panels come back. PvP
                // modes show the opponent PC panel; all other modes show the single and multi
                // monster condition panels.
                if(battle_context.game_mode == aga.PVP || battle_context.game_mode == aga.FriendBattle)
                    UI_FieldCondition_OpponentPC.instance_opponent_pc.Show();
                else
                    {
                    UI_MonsterCondition.instance.Show();
                    UI_MultiMonsterCondition.instance.Show();
                    }

                // Skill selection only starts after the panels are visible again.
                Start_SelectSkill();
                }
            }

        #endregion Monster Appear

        #region Attack Common Bullshit

        /// <summary>
        /// For each key both lists are applied, hit first, then effect.
        /// </summary>
        public void bzq(int start_time, int max_time, float rate, AttackResult result)
            {
            // Each key in target_results is resolved again through GetTargetResult rather than
            // read from kv.Value. The same start_time, max_time and rate go to every event, so all
            // targets advance through the same tick together.
            foreach(KeyValuePair<string, AttackOnTarget> kv in result.target_results)
                {
                AttackOnTarget r = result.GetTargetResult(kv.Key);
                if(r.hit != null)
                    ApplyAttackEvent(start_time, max_time, rate, r.hit, result.attacker);
                if(r.effect != null)
                    ApplyAttackEvent(start_time, max_time, rate, r.effect, result.attacker);
                }

            // The final tick is the one where start_time has reached max_time. For attackers with
            // code "p" or "g" (the codes ApplyAttackEvent pairs with the PlayerCharacter and
            // Guardian casts), this clears the wait_friend_attack flag that Start_FriendAttack
            // sets before a friend attack starts.
            if(start_time >= max_time)
                if(result.attacker.get___n4bf5122f344554c53bde2ebb() == "p" || result.attacker.get___n4bf5122f344554c53bde2ebb() == "g")
                    wait_friend_attack = false;
            }

        /// <summary>
        /// Applies one attack event for one tick. double_turn sets double_turned before either early
        /// return, so a double turn is still recorded for a missed or short-circuited event.
        /// </summary>
        void ApplyAttackEvent(int start_time, int max_time, float rate, AttackHit attack_event, BattleObject attacker_data)
            {
            if(attack_event.double_turn == true)
                {
                double_turned = true;
                }
            if(attack_event.missed == true)
                {
                // The miss popup is only spawned for start_time 0 or 1, so later ticks of the same
                // missed event show nothing. No damage is applied to a miss on any tick.
                if(start_time <= 1)
                    UI_Damage.Spawn_Miss(attack_event.target.__n01ba4719c80b6fe911b091a7());
                return;
                }
            // A blocked event calls the target's method and returns, so no damage, status icons or
            // damage UI follow.
            if(attack_event.blocked == true)
                {
                attack_event.target.__nd4ea3fc5537ce615543ea44f();
                return;
                }

            // The event is handed to the target and passive skill marks are spawned only on tick
            // 1, so a multi-tick attack does this once and not on every tick.
            if(start_time == 1)
                {
                attack_event.target.__n68aa2e2ee5dff96e3355e6c7(attack_event);

                // 패시브 스킬 마크 처리
                if(UI_SelectSkill.instance != null)
                    UI_SelectSkill.instance.SpawnEffect_AffectedPassiveSkills(attack_event.affected_passive_skills);
                }
            // A pierced block calls the same target method as a full block but goes on to apply
            // damage.
            if(attack_event.block_pierced == true)
                {
                attack_event.target.__nd4ea3fc5537ce615543ea44f();
                }

            // 전체 데미지 계산
            int total_damage = (int)Mathf.Floor(attack_event.GetDamage() * rate);
            // Each total is the event's full amount scaled by this tick's rate. Plain damage and
            // absorb round down, and crit amounts round up. For example, damage 7 and crit 5 at
            // rate 0.5 give 3 (3.5 floored) and 3 (2.5 ceiled).
            int total_crit_damage = (int)Mathf.Ceil(attack_event.GetCritDamage() * rate);
            int total_absorb = (int)Mathf.Floor(attack_event.GetAbsorb() * rate);
            int total_crit_absorb = (int)Mathf.Ceil(attack_event.GetCritAbsorb() * rate);

            // 치명타가 발생하고 HP가 없으면 치명타 데미지는 처리하지 않음
            if(attack_event.GetCritDamage() > 0 && attack_event.target.get___n4a64a107f0cb32536e5bce6c() == 0)
                total_crit_damage = 0;

            // 스탯 이미지 추가해주기
            foreach(StatusEffect stat in attack_event.status_effects)
                {
                // Status entries with no remaining turns, no value and no stack add no icon.
                if(stat.GetRemainTurn() <= 0 && stat.GetValue() <= 0 && stat.GetStack() <= 0)
                    continue;

                // The attacker's type code picks which class supplies the effect names. A code
                // other than "p", "g" or "m" leaves re null, so no custom effect is added. When
                // names are found, the array must hold at least two entries, because re[0] and
                // re[1] are both read.
                string[] re = null;
                if(attacker_data.get___n4bf5122f344554c53bde2ebb() == "p") // 파티원
                    {
                    re = ((PlayerCharacter)attacker_data).GetStatusEffectNames();
                    }
                else if(attacker_data.get___n4bf5122f344554c53bde2ebb() == "g") // 파트너
                    {
                    re = ((Guardian)attacker_data).GetStatusEffectNames();
                    }
                else if(attacker_data.get___n4bf5122f344554c53bde2ebb() == "m") // 몬스터
                    {
                    re = ((BattleMonster)attacker_data).GetStatusEffectNames();
                    }
                if(re != null)
                    attack_event.target.__nc555eab45d08845ae9f10d45().AddCustomEffect(attacker_data.__ndc0e9c3658a1a3ed1ec94274(), stat.GetEffectType(), re[0], re[1]);
                }

            // Applies the totals after any crit zeroing. The last argument is true only on the
            // final tick (start_time >= max_time).
            attack_event.target.__n58f7b0780592032e4d8602a3(total_damage, total_crit_damage, attack_event, start_time >= max_time);

            //------------------------------------
            // Monster Dying
            if(attack_event.target.get___n4bf5122f344554c53bde2ebb() == "m")
                {
                // The Dying check comes after damage has been applied, so it sees the state this
                // tick's damage produced. The kill is only logged when the battle env UI exists,
                // and the entry uses cur_sequence_index and the UI's auto-select flag.
                if(((BattleMonster)attack_event.target).GetFieldMonster().GetStep() == FieldMonster.Step.Dying)
                    {
                    if(UI_SelectBattleEnv.IsCreated())
                        {
                        BattleLogEntry result = BattleLogEntries.MonsterKilled(GetRefMap(),
                            cur_sequence_index, ((BattleMonster)attack_event.target).GetLogRecord(), UI_SelectBattleEnv.instance.IsAutoSelect);
                        // The send runs as a coroutine started here. This method does not wait for
                        // it to finish.
                        Coroutine nothing = BattleLogSender.GetInstance().Send(
                            GameServerClient.GetInstance().GetSession(), result);
                        }
                    }
                }
            // Monster Dying
            //------------------------------------
            if(attack_event.GetCritDamage() > 0 && total_crit_damage == 0)
                attack_event.target.__n50cff72c8e550546d661ec23();

            // Damage UI
            if(total_damage + total_crit_damage > 0)
                {
                // Damage type comes from damage minus absorb. For example, damage 10 with absorb 9
                // gives 1, so Buff; absorb 10 gives 0, so Default; absorb 12 gives -2, so Debuff.
                byte type = (byte)GarriNex.Effect.UI.Damage.DamageType.Default;
                // Both sums are added as int and then widened to long for the comparison that
                // chooses the popup type.
                long compared_value = total_damage + total_crit_damage - (total_absorb + total_crit_absorb);

                if(compared_value == 0)
                    type = (byte)GarriNex.Effect.UI.Damage.DamageType.Default;
                else if(compared_value > 0)
                    type = (byte)GarriNex.Effect.UI.Damage.DamageType.Buff;
                else if(compared_value < 0)
                    type = (byte)GarriNex.Effect.UI.Damage.DamageType.Debuff;

                // An event flagged no_damage whose tick total is 0 or 1 goes to the target's
                // no-damage display instead of a number. For example, a total of 1 takes this
                // branch, while a total of 2 is shown as physical or as the other damage kind,
                // with start_time, max_time and the chosen type.
                if(attack_event.no_damage == true && total_damage + total_crit_damage <= 1)
                    attack_event.target.__nf94d7226f46fe9ddfec9f135();
                else if(attack_event.physical == true) // 물리 데미지
                    attack_event.target.__n7c2f2290b282a9630f38a244(total_damage + total_crit_damage, start_time, max_time, type);
                else // 기력 데미지
                    attack_event.target.__nb7586d310e5efb1b7d10a917(total_damage + total_crit_damage, start_time, max_time, type);
                }
            else
                {
                // With no damage this tick, only a no_damage event shows anything.
                if(attack_event.no_damage == true)
                    attack_event.target.__nf94d7226f46fe9ddfec9f135();
                }
            }

        /// <summary>
        /// Only hit's GetDamage() is compared against GetCurHp(), so effects in effect never predict death. Equal
        /// values count as dead; a missing entry or missing hit gives false.
        /// </summary>
        public bool Test_MonsterWillDead(AttackResult attack_result, FieldMonster m)
            {
            BattleMonster monster = m.GetBattleMonsterInfo();
            // Looks up the attack result by the battle monster's key. A monster the attack did not
            // touch has no entry.
            AttackOnTarget effect_list = attack_result.GetTargetResult(monster.GetKey());
            if(effect_list == null)
                return false;
            if(effect_list.hit == null)
                return false;
            // For example, hit damage 30 against 30 current HP returns true, and 29 returns false.
            return effect_list.hit.GetDamage() >= monster.GetCurHp();
            }

        #endregion

        #region Friend Attack

        /// <summary>
        /// Coroutine that runs a friend's part of an attack. The friend character is checked first,
        /// so if both the friend character key and the friend guardian key appear in effects or
        /// hits, the PC path wins. Type -1 means no friend acts; the coroutine then ends at once
        /// and Check_FriendAttackEnd returns true.
        /// </summary>
        public IEnumerator Start_FriendAttack(AttackResult attack_result)
            {
            // 아군 공격 타입 정립.
            if(attack_result.effects.ContainsKey(battle_context.GetFriendCharacterKey()) == true
                || attack_result.hits.ContainsKey(battle_context.GetFriendCharacterKey()) == true)  // PC
                friend_attack_type = 0;
            else if(attack_result.effects.ContainsKey(battle_context.GetFriendGuardianKey()) == true
                || attack_result.hits.ContainsKey(battle_context.GetFriendGuardianKey()) == true) // Guardian
                friend_attack_type = 1;
            else
                friend_attack_type = -1;

            if(friend_attack_type == 0)
                {
                UI_SelectSkill.instance.UpdateFriendSkillTurn(attack_result.friend_character_skill);
                // The affinity result is optional. When it is null, no affinity animations play
                // and the attack starts without the display delay.
                Affinity_Result affinityResult = attack_result.affinity.get_affinity_result();

                if (affinityResult != null)
                {
                    bool bFriendHp = affinityResult.check_friend_hp;
                    int friend_hp_damage = attack_result.friend_damage;
                    System.String partner_type = attack_result.affinity.get_partner_type();

                    // Both characters play the affinity result. The current PC gets the inverted
                    // friend-HP flag and whether each of the two characters is present.
                    this.friend_pc.play_affinity_result(friend_hp_damage, partner_type, bFriendHp);
                    this.cur_pc.play_affinity_result(!bFriendHp, friend_hp_damage, partner_type, cur_pc != null, friend_pc != null);
                }

                // The affinity delay comes before wait_friend_attack is set and the friend PC
                // starts attacking, so the affinity display plays first.
                if (affinityResult != null)
                    yield return new WaitForSeconds(affinityResult.delay_display_damage);

                // The flag is raised just before Start_Attack and is cleared by bzq on the final
                // tick of a "p" or "g" attacker.
                wait_friend_attack = true;
                this.friend_pc.Start_Attack(attack_result);

                // The coroutine ends only after PC_SUMMON_DELAY, so anything waiting on it waits
                // for that delay too.
                yield return new WaitForSeconds(FieldPC.PC_SUMMON_DELAY);
                }
            else if(friend_attack_type == 1)
                {
                UI_SelectSkill.instance.UpdateFriendSkillTurn(attack_result.friend_guardian_skill);
                // 간격을 몇 프레임 띄워줘야 일반공격 (ML)무시 문제가 해결됩니다.
                for(int i = 0; i < 3; ++i)
                    {
                    // Three end-of-frame yields happen before the guardian attack starts.
                    yield return new WaitForEndOfFrame();
                    }

                wait_friend_attack = true;
                this.friend_guardian.Start_Attack(attack_result);
                // As in the PC path, the flag is set before Start_Attack, and the coroutine then
                // holds for GUARDIAN_SUMMON_DELAY.
                yield return new WaitForSeconds(FieldGuardian.GUARDIAN_SUMMON_DELAY);
                }
            yield break;
            }

        // 아군몬스터가 공격이 종료된 후 처리를 한다.
        public bool Check_FriendAttackEnd()
            {
            // Returns true to mean the friend part is done: when no friend acts, when the acting
            // friend object is null (an error is logged), or when that object reports its attack
            // has ended. Any type other than -1 and 1 is checked through friend_pc.
            if(friend_attack_type == -1)
                return true;

            else if(friend_attack_type == 1)
                {
                if(friend_guardian == null)
                    {
                    Debug.LogError(" Friend Guardian is NULL !!");
                    return true;
                    }

                // The reserved friend skill is ended in the UI only once the guardian reports its
                // attack has ended. Until then the method falls through to false.
                if(friend_guardian.IsAttackEnd())
                    {
                    // finalize guardian
                    UI_SelectSkill.instance.EndUseReserved_FriendSkill();

                    return true;
                    }
                }
            else
                {
                if(friend_pc == null)
                    {
                    Debug.LogError(" Friend PC is NULL !!");
                    return true;
                    }

                // The PC branch mirrors the guardian branch: the reservation ends only after
                // friend_pc reports its attack has ended.
                if(friend_pc.IsAttackEnd())
                    {
                    UI_SelectSkill.instance.EndUseReserved_FriendSkill();

                    return true;
                    }
                }

            return false;
            }

        #endregion Friend Attack

        #region Resurrect

        /// <summary>
        /// Switches the monster to its Resurrect event and yields one frame at a time until
        /// UpdateMonster returns true.
        /// </summary>
        IEnumerator _StartResurrectEffect(FieldMonster m)
            {
            m.ChangeEvent((byte)FieldMonster.Event.Resurrect);
            while(m.UpdateMonster() == false)
                yield return null;
            yield break;
            }

        /// <summary>
        /// A squad of one resurrects the caster itself. A larger squad resurrects only when no
        /// monster is alive, and then every monster in the squad gets the effect, including m. A
        /// larger squad with living monsters starts nothing and leaves step unchanged.
        /// </summary>
        public void Start_MonsterResurrect(FieldMonster m)
            {
            bool event_started = false;

            // 시전자째로 부활
            if(cur_squad.monsters.Length == 1)
                {
                StartCoroutine(_StartResurrectEffect(m));
                event_started = true;
                }
            // 시전자는 포함이 아니라 명령만 내림
            else if(cur_squad.monsters.Length > 1 && cur_squad.GetAliveMonsterCount() == 0)
                {
                foreach(FieldMonster _m in this.cur_squad.monsters)
                    {
                    Coroutine async_work = StartCoroutine(_StartResurrectEffect(_m));
                    }
                event_started = true;
                }

            if(event_started == true)
                {
                // Only m is tracked, so Process_MonsterResurrect waits for m alone to reach
                // BattleReady, not for the other monsters started above.
                resurrect_monster = m;
                step = Step.MonsterResurrect;
                }
            }

        public void Process_MonsterResurrect()
            {
            // Waits for the tracked monster to reach BattleReady. Then battle_turn_count restarts
            // at 0 and remain_event_turn is reloaded from the challenge mode's turns.
            if(resurrect_monster.GetStep() == FieldMonster.Step.BattleReady)
                {
                RenderBase.ForceMarkGarbageCollect(0.1f);

                battle_turn_count = 0;
                remain_event_turn = game_user.GetChallengeMode().GetTurns();

                // Re-spawned monster
                if(GetBattleMode() == aga.Replay_Challenge)
                    {
                    // In a challenge replay the monster's next skill and turn count come from the
                    // next recorded resurrection. A null record ends the replay, and skill
                    // selection is not started.
                    MonsterResurrection r = battle_context.battle_record.NextResurrection(field_battle_object_manager);
                    if(r == null)
                        {
                        Quit_Replay();
                        return;
                        }
                    resurrect_monster.GetBattleMonsterInfo().SetNextSkill(r.skill_ref_id, r.GetTurns());
                    }
                else
                    {
                    // Outside replay the next skill is reset. In Challenge mode, with the
                    // challenge_mode_ranking patch applied, the resurrection is recorded in the
                    // session's challenge data with the monster's key, the next skill's thw()
                    // value and its level.
                    resurrect_monster.ResetNextSkill();
                    
                    if ( GetBattleMode() == aga.Challenge)
                        {
                        if (VersionConfig.IsPatchApplied("challenge_mode_ranking"))
                            {
                            MonsterNextSkill skill_info = resurrect_monster.GetBattleMonsterInfo().GetNextSkill();
                            GameServerClient.GetInstance().GetSession().GetChallengeData().RecordResurrection(((BattleObject)resurrect_monster.GetBattleMonsterInfo()).GetKey(), skill_info.skill.thw(), resurrect_monster.GetBattleMonsterInfo().GetLevel());
                            }
                        }
                    }

                Start_SelectSkill();
                }
            }

        #endregion Resurrect

        #region Rage

        /// <summary>
        /// Same pattern as the resurrect coroutine, using the Rage event: one frame per yield until
        /// UpdateMonster returns true.
        /// </summary>
        IEnumerator _StartRageEffect(FieldMonster m)
            {
            m.ChangeEvent((byte)FieldMonster.Event.Rage);
            while(m.UpdateMonster() == false)
                yield return null;
            yield break;
            }

        /// <summary>
        /// The rage effect starts as a coroutine. rage_monster is the object Process_MonsterRage
        /// polls.
        /// </summary>
        public void Start_MonsterRage(FieldMonster m)
            {
            Coroutine async_work = StartCoroutine(_StartRageEffect(m));
            rage_monster = m;
            step = Step.MonsterRage;
            }

        public void Process_MonsterRage()
            {
            // Skill selection resumes once the raging monster reaches BattleReady.
            if(rage_monster.GetStep() == FieldMonster.Step.BattleReady)
                {
                Start_SelectSkill();
                }
            }

        #endregion Rage

        #region PVP
        /// <summary>
        /// In PvP-style modes, both turn counters go up here when the opponent attacked first in
        /// this round. End_OpponentAttack's double-turn branch does the same when cur_pc attacked
        /// first.
        /// </summary>
        public virtual void Start_WaitOpponentSelect()
            {
            if(GetBattleMode() == aga.PVP || GetBattleMode() == aga.Replay_PVP || GetBattleMode() == aga.FriendBattle)
            {
                if (pvp_round_first_attacker == pvp_opponent_pc)
                {
                    battle_turn_count++;
                    battle_turn_all_count++;
                }
            }

            // A frozen opponent skips its selection: the turn is advanced and control goes
            // straight back to skill selection. This happens after the turn counters were already
            // increased above.
            if (((BattleObject)this.pvp_opponent_pc.char_data).GetBattleStatus().IsFrozen())
            {
                UpdateTurn();
                Start_SelectSkill();
                return;
            }

            // In a PvP replay the next recorded action is played instead of waiting for input.
            if(GetBattleMode() == aga.Replay_PVP)
                {
                Start_ReplaySelectSkill();
                return;
                }

            // Process_WaitOpponentSelect does nothing, so this step only ends when
            // End_WaitOppoentSelect is called with the opponent's skill.
            step = Step.WaitOpponentSelect;
            UI_SelectSkill.instance.Start_WaitOpponentSelect();
            }

        public virtual void Process_WaitOpponentSelect()
            {
            }

        /// <summary>
        /// The skill is kept in cur_attack_opponent_skill so End_OpponentAttack can update its turn
        /// and clear its reservation. A guardian owner sends the attack to the guardian path; any
        /// other owner goes to the PC path.
        /// </summary>
        public virtual void End_WaitOppoentSelect(Skill op_skill)
            {
            cur_attack_opponent_skill = op_skill;
            if(op_skill.GetOwnerObject() is Guardian)
                Start_AttackOpponentGuardian(op_skill);
            else
                Start_AttackOpponentPC(op_skill);
            }

        public virtual void Start_AttackOpponentPC(Skill op_skill)
            {
            // In replay the result comes from the recording. The double turn flag is read from the
            // opponent's own hit entry.
            if(GetBattleMode() == aga.Replay_PVP)
                {
                AttackResult attack_result = current_replay_attack_data.ify;

                AttackOnTarget effect_list = null;
                double_turned = false;
                effect_list = attack_result.GetTargetResult(((BattleObject)this.pvp_opponent_pc.char_data).GetKey());
                if(effect_list != null && effect_list.hit != null && effect_list.hit.double_turn == true)
                {
                double_turned = true;
                }

                step = Step.AttackOpponentPC;
                step_end_time = Time.time + pvp_opponent_pc.Start_Attack(current_replay_attack_data);
                if(UI_BattleSkillInfo.IsCreated())
                    UI_BattleSkillInfo.instance.ShowCharSkillInfo(pvp_opponent_pc, cur_pc.char_data, op_skill, attack_result);
                }
            else
                {
                // Outside replay the result is prepared from the skill, the current PC as target
                // and battle_turn_count.
                AttackResult attack_result = pvp_opponent_pc.Prepare_Attack(op_skill, cur_pc.char_data, battle_turn_count);
                AttackOnTarget effect_list = null;
                double_turned = false;
                // The double-turn lookup only happens in PVP and FriendBattle. In other modes
                // effect_list stays null and double_turned stays false.
                if(GetBattleMode() == aga.PVP || GetBattleMode() == aga.FriendBattle)
                    effect_list = attack_result.GetTargetResult(((BattleObject)this.pvp_opponent_pc.char_data).GetKey());
                if(effect_list != null && effect_list.hit != null && effect_list.hit.double_turn == true)
                    {
                    double_turned = true;
                    }

                step = Step.AttackOpponentPC;
                // step_end_time is the current time plus the duration Start_Attack returns. The
                // skill info panel is filled from the result prepared above.
                step_end_time = Time.time + pvp_opponent_pc.Start_Attack(op_skill, (BattleObject)cur_pc.char_data);
                if(UI_BattleSkillInfo.IsCreated())
                    UI_BattleSkillInfo.instance.ShowCharSkillInfo(pvp_opponent_pc, cur_pc.char_data, op_skill, attack_result);
                }
            }

        /// <summary>
        /// Completion is judged by the opponent PC's IsAttackEnd, not by step_end_time.
        /// </summary>
        public virtual void Process_AttackOpponentPC()
            {
            if(pvp_opponent_pc.IsAttackEnd() == false)
                return;

            End_OpponentAttack();
            }

        /// <summary>
        /// op_skill.GetOwnerObject() must match one of pvp_opponent_guardians. If none matches, the field
        /// stays null and is dereferenced below.
        /// </summary>
        public virtual void Start_AttackOpponentGuardian(Skill op_skill)
            {
            // 수호환수 검색.
            cur_attack_opponent_guardian = null;
            foreach(FieldGuardian g in this.pvp_opponent_guardians)
                {
                // Guardian info is compared with the skill's owner object, and the first match
                // wins.
                if(g.GetGuardianInfo() == op_skill.GetOwnerObject())
                    {
                    cur_attack_opponent_guardian = g;
                    break;
                    }
                }

            step = Step.AttackOpponentGuardian;
            // Both variants set step_end_time from the guardian's Start_Attack duration. The skill
            // info panel reads GetCurrentAttackResult after Start_Attack has run. Replay takes the
            // skill from the record's ifx field; live play uses op_skill.
            if(GetBattleMode() == aga.Replay_PVP)
                {
                step_end_time = Time.time + cur_attack_opponent_guardian.Start_Attack(current_replay_attack_data);
                if(UI_BattleSkillInfo.IsCreated())
                    UI_BattleSkillInfo.instance.ShowGuardianSkillInfo(cur_attack_opponent_guardian.GetGuardianInfo(), cur_pc.char_data,
                        current_replay_attack_data.ifx, cur_attack_opponent_guardian.GetCurrentAttackResult());
                }
            else
                {
                step_end_time = Time.time + cur_attack_opponent_guardian.Start_Attack(op_skill, (BattleObject)cur_pc.char_data);
                if(UI_BattleSkillInfo.IsCreated())
                    UI_BattleSkillInfo.instance.ShowGuardianSkillInfo(cur_attack_opponent_guardian.GetGuardianInfo(), cur_pc.char_data, op_skill, cur_attack_opponent_guardian.GetCurrentAttackResult());
                }
            }

        /// <summary>
        /// As in the PC path, the guardian's IsAttackEnd decides completion.
        /// </summary>
        public virtual void Process_AttackOpponentGuardian()
            {
            if(cur_attack_opponent_guardian.IsAttackEnd() == false)
                return;

            End_OpponentAttack();
            }

        /// <summary>
        /// Updates the opponent's skill turn, clears its reservation and advances the turn before
        /// deciding what comes next. A dead cur_pc is checked before a dead opponent. Either death
        /// clears double_turned and starts round end with that PC.
        /// </summary>
        public virtual void End_OpponentAttack()
            {
            UI_SelectSkill.instance.UpdateOpponentSkillTurn(cur_attack_opponent_skill);
            cur_attack_opponent_skill.SetReserved(false);

            UpdateTurn();

            if(this.cur_pc.IsDead())
                {
                double_turned = false;
                Start_RoundEnd(this.cur_pc);
                }
            else if(pvp_opponent_pc.IsDead())
                {
                double_turned = false;
                Start_RoundEnd(pvp_opponent_pc);
                }
            else if(this.double_turned == true)
                {
                // A double turn advances the turn a second time, shows the effect and lets the
                // opponent select again. For example, an opponent hit with double_turn where
                // nobody dies calls UpdateTurn twice and returns to Start_WaitOpponentSelect.
                UpdateTurn();
                SpawnEffect_DoubleTurn();
                this.double_turned = false;

                if(GetBattleMode() == aga.PVP || GetBattleMode() == aga.Replay_PVP || GetBattleMode() == aga.FriendBattle)
                {
                if (pvp_round_first_attacker == cur_pc)
                {
                battle_turn_count++;
                battle_turn_all_count++;
                }
                }

                this.Start_WaitOpponentSelect();
                }
            else
                {
                // The normal case hands the turn to the player's skill selection.
                Start_SelectSkill();
                }
            }

        /// <summary>
        /// step_end_time is reset to 0 and the coroutine does the work. Process_RoundBegin is
        /// empty, so the next step comes from that coroutine, not from polling.
        /// </summary>
        public virtual void Start_RoundBegin(FieldPC attacker)
            {
            this.step = Step.RoundBegin;
            this.step_end_time = 0f;
            Coroutine async_work = StartCoroutine(_Start_RoundBegin(attacker));
            }

        public virtual void Process_RoundBegin()
            {
            }

        /// <summary>
        /// step_end_time 0 marks round end as not yet scheduled. Process_RoundEnd does nothing
        /// until it becomes nonzero.
        /// </summary>
        public virtual void Start_RoundEnd(FieldPC dead_pc)
            {
            this.step = Step.RoundEnd;
            this.step_end_time = 0f;
            Coroutine async_work = StartCoroutine(_Start_RoundEnd(dead_pc));
            }

        public virtual void Process_RoundEnd()
            {
            // Returns while no end time is set. Once one is set and reached, the next round begins
            // with pvp_dead_pc as the attacker.
            if(step_end_time == 0f)
                return;

            if(Time.time >= step_end_time)
                {
                Start_RoundBegin(this.pvp_dead_pc);
                }
            }

        public virtual void Process_EndBattlePVP()
            {
            }

        /// <summary>
        /// Shows only the player's PC, at the origin with no rotation, for the duration
        /// Start_PresentPVP returns. The field entrance opens if one exists.
        /// </summary>
        public virtual void Start_PresentPVP_My()
            {
            pvp_opponent_pc.gameObject.SetActive(false);
            cur_pc.gameObject.SetActive(true);

            cur_pc.transform.position = Vector3.zero;
            cur_pc.transform.rotation = Quaternion.identity;
            this.step = Step.PresentPVP_My;
            this.step_end_time = Time.time + cur_pc.Start_PresentPVP();

            if(EnterToField.instance != null)
                EnterToField.instance.Start_Open();
            }

        /// <summary>
        /// When the player's presentation time ends, the opponent's presentation starts.
        /// </summary>
        public virtual void Process_PresentPVP_My()
            {
            if(Time.time >= this.step_end_time)
                {
                Start_PresentPVP_Opponent();
                }
            }

        /// <summary>
        /// The weapon slot of the player's PC is turned back on here, before that PC is hidden. The
        /// player's guardians are hidden while the opponent is presented.
        /// </summary>
        public virtual void Start_PresentPVP_Opponent()
            {
            this.cur_pc.SetActiveEquipSlot("weapon", true);
            pvp_opponent_pc.gameObject.SetActive(true);
            cur_pc.gameObject.SetActive(false);

            pvp_opponent_pc.transform.position = Vector3.zero;
            pvp_opponent_pc.transform.rotation = Quaternion.identity;
            this.step = Step.PresentPVP_Opponent;
            this.step_end_time = Time.time + pvp_opponent_pc.Start_PresentPVP();

            foreach(FieldGuardian g in guardians)
                {
                g.gameObject.SetActive(false);
                }
            }

        public virtual void Process_PresentPVP_Opponent()
            {
            if(Time.time >= step_end_time)
                {
                Start_PresentPVP_Field();
                }
            }

        /// <summary>
        /// The fade lasts fade_duration, and Process_PresentPVP_Field waits that long before
        /// placing both sides.
        /// </summary>
        public virtual void Start_PresentPVP_Field()
            {
            step = Step.PresentPVP_Field;
            step_end_time = Time.time + UI_PVPScreenFader.instance.fade_duration;
            UI_PVPScreenFader.instance.Show();
            }

        /// <summary>
        /// Only starts the spawn coroutine for the given PC.
        /// </summary>
        public virtual void OnEvent_PVP_SpawnGuardians(FieldPC pc)
            {
            Coroutine async_work = StartCoroutine(_PVP_SpawnGuardians(pc));
            }
        /// <summary>
        /// After the fade, both PCs are attached to their field positions, shown and set standing.
        /// Each side's guardians are placed at their owner's position plus their own diff_from_pc
        /// offset.
        /// </summary>
        public virtual void Process_PresentPVP_Field()
            {
            if(Time.time >= step_end_time)
                {
                UI_PVPScreenFader.instance.Hide();
                cur_pc.AttachToField(pc_pos, Vector3.zero);
                pvp_opponent_pc.AttachToField(pc_pos_for_pvp_opponent, Vector3.zero);

                cur_pc.gameObject.SetActive(true);
                pvp_opponent_pc.gameObject.SetActive(true);
                pvp_opponent_pc.SetActiveEquipSlot("weapon", true);
                cur_pc.Start_Stand();
                pvp_opponent_pc.Start_Stand();

                foreach (FieldGuardian g in guardians)
                {
                    g.gameObject.SetActive(true);
                    g.transform.position = cur_pc.transform.position + g.diff_from_pc;
                }
                foreach (FieldGuardian g in pvp_opponent_guardians)
                {
                    g.gameObject.SetActive(true);
                    g.transform.position = pvp_opponent_pc.transform.position + g.diff_from_pc;
                }

                // BattlePacket_Waiting is set, but Start_RoundBegin below replaces it with
                // RoundBegin in both branches.
                step = Step.BattlePacket_Waiting;
                if(GetBattleMode() == aga.Replay_PVP)
                    {
                    UI_SelectSkill.instance.Show(true);
                    UI_FieldCondition.instance.Show();
                    FieldCamera.instance.SetScrollEnable(true);
                    UI_FieldCondition_OpponentPC.instance_opponent_pc.Show();
                    Start_RoundBegin(this.pvp_opponent_pc);
                    }
                else
                    {
                    UI_SelectSkill.instance.Show(true);
                    UI_FieldCondition.instance.Show();
                    FieldCamera.instance.SetScrollEnable(true);
                    UI_FieldCondition_OpponentPC.instance_opponent_pc.Show();
                    // In live play an arena sgb value of 1 lets the player's PC begin the round;
                    // any other value lets the opponent begin. In replay the opponent always
                    // begins.
                    if(GameServerClient.GetInstance().GetSession().GetArenaInfo().sgb == 1)
                        Start_RoundBegin(cur_pc);
                    else
                        Start_RoundBegin(pvp_opponent_pc);
                    }
                }
            }

        /// <summary>
        /// Uses the same arena sgb == 1 test that Process_PresentPVP_Field uses to pick the first
        /// attacker.
        /// </summary>
        public bool IsPvPFirstAttack()
            {
            return GameServerClient.GetInstance().GetSession().GetArenaInfo().sgb == 1;
            }
        #endregion PVP

        #region Misc
        /// <summary>
        /// Loads the double-turn prefab from Resources on each call and spawns it at the camera's
        /// effect reference position.
        /// </summary>
        public virtual void SpawnEffect_DoubleTurn()
            {
            Effect_BasicParam param = Effect_BasicParam.Spawn((GameObject)Resources.Load("etc/ui/ui_doubleturn", typeof(GameObject)),
                FieldCamera.instance.effect_ref_pos, FieldCamera.instance.effect_ref_pos, null);
            }

        /// <summary>
        /// Restores the battle panels after a quest script and resumes with skill selection.
        /// </summary>
        public virtual void End_QuestScript()
            {
            UI_SelectBattleEnv.instance.Show();
            UI_FieldCondition.instance.Show();
            UI_MultiMonsterCondition.instance.Show();
            UI_MonsterCondition.instance.Show();
            UI_SelectSkill.instance.Show(false);
            UI_QuestProcess.instance.Check_n_Show();
            Start_SelectSkill();
            }
        #endregion Misc

        #region Events

        /// <summary>
        /// A null record means the recording is exhausted, so the replay quits. When skipped_turn is set the
        /// method returns with the step unchanged. The recorded attacker must be a monster in
        /// cur_squad, or the replay quits.
        /// </summary>
        public void PerformEventSkill_Replay()
            {
            // Reads the next record through src, so each call moves through the battle record.
            AttackRecord event_attack_data = battle_context.battle_record.src(field_battle_object_manager);
            if(event_attack_data == null)
                {
                Quit_Replay();
                return;
                }

            if(event_attack_data.skipped_turn)
                {
                return;
                }

            BattleMonster r = event_attack_data.actor as BattleMonster;
            if(r == null)
                {
                Debug.LogError("replayer is not monster");
                Quit_Replay();
                return;
                }
            FieldMonster m = cur_squad.GetMonster(r);
            if(m == null)
                {
                Debug.LogError("can't find replay monster");
                Quit_Replay();
                return;
                }

            // The recorded attack result (ify) is played on the field monster, and the flow then
            // moves to the Rage step. Process_MonsterRage therefore waits for that monster to
            // reach BattleReady before skill selection resumes.
            m.PerformEventSkill_Replay(event_attack_data.ify);

            Start_MonsterRage(m);
            }

        /// <summary>
        /// Ends the battle step and hides the panels. The scene change depends on the replay kind:
        /// a PvP replay returns to the pub when ReplayInPvp is set and to the square otherwise, and
        /// a challenge replay returns to the challenge screen. Other modes only change step and
        /// hide the panels.
        /// </summary>
        public void Quit_Replay()
            {
            Debug.Log("quit replay");
            step = Step.EndBattle;
            UI_FieldCondition.instance.Hide();
            UI_SelectSkill.instance.Hide();
            UI_MultiMonsterCondition.instance.Hide();
            UI_MonsterCondition.instance.Hide();

            if(GetBattleMode() == aga.Replay_PVP)
                {
                if(UI_PvP2.ReplayInPvp == true)
                    EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Pub);
                else
                    EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Square);
                }
            else if(GetBattleMode() == aga.Replay_Challenge)
                {
                EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Challenge);
                }
            }

        public virtual void Start_ReplaySelectSkill()
            {
            // A null record means the recording is exhausted, and the replay quits.
            AttackRecord enemy_attack_data = battle_context.battle_record.src(field_battle_object_manager);
            if(enemy_attack_data == null)
                {
                Quit_Replay();
                return;
                }
            // The record is stored before routing, because Start_AttackOpponentPC and
            // Start_AttackOpponentGuardian read current_replay_attack_data in replay.
            current_replay_attack_data = enemy_attack_data;

            if(GetBattleMode() == aga.Replay_PVP)
                {
                // Player-side actions are fed into the skill UI as if selected, with
                // attack_skill_index reset to 0. A selected guardian attacks through
                // Start_AttackGuardian, otherwise CheckCritical_n_Attack runs. Afterwards the
                // monster condition for the selected skill is shown.
                if(battle_context.battle_record.IsPlayerSide(enemy_attack_data.actor) == true)
                    {
                    UI_SelectSkill.instance.SetReplaySkill(enemy_attack_data.ifx);

                    attack_skill_index = 0;
                    if(UI_SelectSkill.instance.GetSelectedGuardian() != null)
                        {
                        Start_AttackGuardian();
                        }
                    else
                        {
                        CheckCritical_n_Attack();
                        }


                    Skill rskill = UI_SelectSkill.instance.GetSelectedSkill();

                    Check_n_Show_MonsterCondition(rskill);
                    }
                else
                    {
                    // Opponent actions are routed as End_WaitOppoentSelect routes them, but take
                    // the skill from the record's ifx.
                    cur_attack_opponent_skill = enemy_attack_data.ifx;
                    if(cur_attack_opponent_skill.GetOwnerObject() is Guardian)
                        {
                        Start_AttackOpponentGuardian(enemy_attack_data.ifx);
                        }
                    else
                        {
                        Start_AttackOpponentPC(enemy_attack_data.ifx);
                        }
                    }
                }
            else if(GetBattleMode() == aga.Replay_Challenge)
                {
                // Challenge replays only handle player-side actors. Any other actor logs an error
                // and leaves step unchanged.
                if(battle_context.battle_record.IsPlayerSide(enemy_attack_data.actor) == true)
                    {
                    UI_SelectSkill.instance.SetReplaySkill(enemy_attack_data.ifx);

                    attack_skill_index = 0;
                    if(UI_SelectSkill.instance.GetSelectedGuardian() != null)
                        {
                        Start_AttackGuardian();
                        }
                    else
                        {
                        CheckCritical_n_Attack();
                        }


                    // 보스몹의 condition 출력은 여기에서 ...
                    Skill rskill = UI_SelectSkill.instance.GetSelectedSkill();
                    Check_n_Show_MonsterCondition(rskill);
                    }
                else
                    {
                    Debug.LogError("replay attacker is not player and guardian");
                    }
                }
            }
        #endregion Replay
        }
    }
