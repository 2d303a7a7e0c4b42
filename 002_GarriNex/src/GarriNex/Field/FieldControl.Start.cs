/*
 * Starts a battle on the field. Start picks a raid context first, else the normal battle context,
 * checks that it can run, resets the sequence and turn counters and hands off to
 * Start_PrepareField. The other coroutines read the battle_context that Start sets, so they depend
 * on Start having run first. SendBattleStart and Start_PresentPVP report the battle start to the
 * game server and send start-of-battle log records. PrepareBattle builds the field objects for
 * each mode, SpawnBattleUnits plays the guardian spawn effects, and StartMonsterAttack runs
 * monster attacks one after another. Several coroutines end by setting step_end_time to Time.time
 * plus a delay, and in the editor LoginForDev loads a full session when no character exists.
 */
using UnityEngine;
using aga = A.OfflineGameMode;
using System.Collections;
using System.Collections.Generic;

using A;
using TelteLor;
using TelteLor.MiniJSON;

using GarriNex;
using GarriNex.Effect;
using GarriNex.Popup;
using GarriNex.SandBox;

namespace GarriNex.Field
{
    public partial class FieldControl : MonoBehaviour
    {
        /*----------------------------------------------------------------------------*/
        //!	FieldControl de initial setting
        /*----------------------------------------------------------------------------*/
        // 開始
        // 必要なものをすべて含める
        IEnumerator Start()
        {
            Debug.Log("fieldcontrol : start");

            // The setting is reloaded from local storage before its Value is copied into
            // friend_attack_type, so the copy holds the stored value as of field start.
            ACO_BattleSettings.inst.friend_attack_type.ReloadLocalStorage();
            friend_attack_type = ACO_BattleSettings.inst.friend_attack_type.Value;

            // The session's process tip is set to nothing at field start.
            A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(UIProcessTip.nothing);

            // Only in the editor, and only when GetCurrentCharacter() returns null, a dev login runs first so the
            // field can start without the normal game flow.
            if (UnityEngine.Application.isEditor == true)
            {
                if (this.game_user.GetCurrentCharacter() == null)
                {
                    // yield return on StartCoroutine makes the whole dev login finish before any
                    // context lookup below.
                    yield return StartCoroutine(this.LoginForDev());

                    // login_for_dev_result becomes true only on the last line of LoginForDev, so
                    // any failed load step leaves it false and Start stops here without building
                    // the field.
                    if (this.login_for_dev_result == false)
                    {
                        UI_Popup.Spawn_CommonAlert("fail to login for dev !");
                        yield break;
                    }
                }
            }

            // GetRaidContext() is tried first; a non-null result makes this a raid battle, otherwise GetBattleContext()
            // supplies the context below.
            this.battle_context = this.game_user.GetRaidContext();

            // Clears the raid-ready flag and schedules the first ready time one interval ahead;
            // for example, Time.time 10 with send_ready_interval_time 2 gives 12.
            this.send_ready_raid_monster = false;
            this.send_ready_next_time = Time.time + this.send_ready_interval_time;

            if (this.battle_context != null)
            {
				// raid_monster is what later selects battle_mode_index 3, ahead of any game_mode
				// check.
				this.raid_monster = true;

				// Copies three slots: slot n of htt and htu takes its values from GetRaidSlot(1, n + 1). A
				// slot whose GetRaidSlot result is null keeps its previous values.
				for (int setter = 0; setter < 3; ++setter)
				{
                    if (this.battle_context.GetRaidSlot(1, (setter + 1)) != null && this.battle_context.GetRaidSlot(1, (setter + 1)) != null)
                    {
                        this.bd.htt[setter] = (sec_int)this.battle_context.GetRaidSlot(1, (setter + 1)).GetCurHp();
                        this.bd.htu[setter] = (sec_int)this.battle_context.GetRaidSlot(1, (setter + 1)).get___n4a64a107f0cb32536e5bce6c();

					}
				}


				// The mode is forced to Raid here so later checks on game_mode, such as in
				// SendBattleStart, take the raid path.
				this.battle_context.game_mode = aga.Raid;
				// Cleared on every raid start.
				this.raid_sended_deal_damage = false;
            }
            else
            {
                this.raid_monster = false;
                // Reached only when GetRaidContext() returned null.
                this.battle_context = this.game_user.GetBattleContext();
            }

            // If both lookups return null, Start ends here and Start_PrepareField is never called.
            if (this.battle_context == null)
            {
                yield break;
            }


            // Only PVP, Replay_PVP and FriendBattle may run without map data; any other mode with
            // a null map stops here.
            if (this.battle_context.game_mode != aga.PVP
                && this.battle_context.game_mode != aga.Replay_PVP
                && this.battle_context.game_mode != aga.FriendBattle
                && this.battle_context.map == null)
            {
                yield break;
            }

            // For PVP, Replay_PVP and FriendBattle this may be null, because the check above lets
            // those modes through without a map.
            this.ref_map_data = this.battle_context.map;
            // The context restarts at sequence 0, which matches cur_sequence_index being reset to
            // 0 below.
            this.battle_context.StartFromSequence(0);

            // Raid takes precedence over mode: a raid gets 3, Challenge and Replay_Challenge get
            // 1, and every other mode, PVP included, gets 0. This method assigns no other value.
            if (this.raid_monster)
            {
                this.battle_mode_index = 3;
            }
            else if (this.battle_context.game_mode == aga.Challenge ||
                this.battle_context.game_mode == aga.Replay_Challenge)
            {
                this.battle_mode_index = 1;
            }
            else
            {
                this.battle_mode_index = 0;
            }

            // The sequence index and both turn counters start from zero on each Start.
            this.cur_sequence_index = 0;
            this.battle_turn_count = 0;
            this.battle_turn_all_count = 0;

            this.remain_event_turn = 0;

            // Start_PrepareField is called directly as the last step, and Start ends right after
            // it returns.
            this.Start_PrepareField();
        }


        //--------------------------------------------------
        //	戦闘開始をサーバーへ通知
        //--------------------------------------------------
        IEnumerator SendBattleStart()
        {
            // The server request fills this dictionary, and only its "result" entry is checked
            // below.
            JsonDic result = new JsonDic();
            // battle_info always comes from GetBattleContext(), even in a raid where battle_context came from
            // GetRaidContext().
            A.BattleEntry battle_info = this.game_user.GetBattleContext().battle_entry;

            // Challenge uses its own step request and counts mission event 600. Raid sends the
            // raid request. Every other mode sends the stage request keyed by map_ref_id.
            switch (this.battle_context.game_mode)
            {
                case aga.Challenge:
                    yield return A.GameServerClient.GetInstance().StartChallengeStep2V1(result);
                    A.MainQuests.CountMissionEvent(600, 0, 0);
                    break;
                case aga.Raid:
                    yield return A.GameServerClient.GetInstance().start_raid_battle_req(aga.Raid, battle_info.team_type, battle_info.account_id, battle_info.account_type, battle_info.pc_uid, result);
                    break;
                default:
                    yield return A.GameServerClient.GetInstance().start_stage_battle_req(battle_info.map_ref_id, battle_info.team_type, battle_info.account_id, battle_info.account_type, battle_info.pc_uid, result);
                    break;
            }

            // Any reply other than "ok" is shown as is in an alert. The method then stops before
            // any UI is shown or any log record is sent.
            if (result.GetString("result") != "ok")
            {
                UI_Popup.Spawn_CommonAlert(result.GetString("result"));
                yield break;
            }

            // Battle UI and camera scrolling are enabled only after the server accepted the start.
            UI_SelectSkill.instance.Show(true);
            UI_FieldCondition.instance.Show();
            FieldCamera.instance.SetScrollEnable(true);

            // PVP opens a round for cur_pc and also shows the opponent's condition panel. All
            // other modes move on to the next sequence.
            if (this.battle_context.game_mode == aga.PVP)
            {
                UI_FieldCondition_OpponentPC.instance_opponent_pc.Show();
                this.Start_RoundBegin(this.cur_pc);
            }
            else
            {
                this.Start_PrepareNextSequence();
            }

            // The tracker is updated with the camera right after the UI panels were shown.
            FieldUI_Tracker.UpdateNow(FieldCamera.instance.camera, FieldCamera.instance.transform);

            // The array has three entries: guardians beyond the third are ignored, and with fewer
            // guardians the remaining entries stay null.
            A.Guardian[] guardian_infos = new A.Guardian[3];
            for (int i = 0; i < this.guardians.Length; i++)
            {
                if (i < guardian_infos.Length)
                {
                    guardian_infos[i] = this.guardians[i].GetGuardianInfo();
                }
            }

            // Six slots filled from GetEquippedInSlot with 1, 2, 3, 5, 8 and 9, in that order; the record gets
            // them in this order.
            A.GameItem[] islands = new A.GameItem[6];
            A.PlayerCharacter user = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
            islands[0] = user.GetEquippedItems().GetEquippedInSlot(1);
            islands[1] = user.GetEquippedItems().GetEquippedInSlot(2);
            islands[2] = user.GetEquippedItems().GetEquippedInSlot(3);
            islands[3] = user.GetEquippedItems().GetEquippedInSlot(5);
            islands[4] = user.GetEquippedItems().GetEquippedInSlot(8);
            islands[5] = user.GetEquippedItems().GetEquippedInSlot(9);

            // Two entries; if fewer skills are equipped, the rest stay null.
            A.Skill[] active_skills = new A.Skill[2];
            A.Skill[] equipped_skills = user.__n2f0fd1e89b8de1d57292742e();
            for (int i = 0; i < equipped_skills.Length; i++)
            {
                active_skills[i] = equipped_skills[i];
            }

            // Monster records are flattened squad by squad, in the order the monsters collection
            // yields its values and then the order of each squad's list.
            List<A.BattleLogRecords.MonsterRecord> monster_infos = new List<A.BattleLogRecords.MonsterRecord>();
            foreach (Squad squad in this.monsters.Values)
            {
                foreach (FieldMonster monster in squad.monsters)
                {
                    monster_infos.Add(monster.GetBattleMonsterInfo().GetLogRecord());
                }
            }

            // Challenge records use challenge.GetMap() in place of the map and carry no monster list;
            // other modes pass GetRefMap() and monster_infos.
            if (this.battle_context.game_mode == aga.Challenge)
            {
                A.ChallengeMode challenge = A.GameServerClient.GetInstance().GetSession().GetChallengeMode();
                A.BattleLogEntry record = A.BattleLogEntries.BattleStarted(challenge.GetMap(), guardian_infos, islands, active_skills);
                A.BattleLogSender.GetInstance().Send(this.game_user, record);
            }
            else
            {
                A.BattleLogEntry record = A.BattleLogEntries.BattleStartedWithMonsters(this.GetRefMap(), guardian_infos, islands, active_skills, monster_infos);
                A.BattleLogSender.GetInstance().Send(this.game_user, record);
            }
        }


        //--------------------------------------------------
        //	PVP開始をサーバーへ通知
        //--------------------------------------------------
        IEnumerator Start_PresentPVP()
        {
            JsonDic result = new JsonDic();
            A.BattleEntry battle_info = this.game_user.GetBattleContext().battle_entry;
            // The mode is read once and drives both branches and the result check.
            aga mode = this.battle_context.game_mode;

            // For PVP, the guardian, equipment-slot and skill arrays are built the same way as in
            // SendBattleStart.
            if (mode == aga.PVP)
            {
                A.Guardian[] guardian_infos = new A.Guardian[3];
                for (int i = 0; i < this.guardians.Length; i++)
                {
                    if (i < guardian_infos.Length)
                    {
                        guardian_infos[i] = this.guardians[i].GetGuardianInfo();
                    }
                }

                A.GameItem[] islands = new A.GameItem[6];
                A.PlayerCharacter user = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
                islands[0] = user.GetEquippedItems().GetEquippedInSlot(1);
                islands[1] = user.GetEquippedItems().GetEquippedInSlot(2);
                islands[2] = user.GetEquippedItems().GetEquippedInSlot(3);
                islands[3] = user.GetEquippedItems().GetEquippedInSlot(5);
                islands[4] = user.GetEquippedItems().GetEquippedInSlot(8);
                islands[5] = user.GetEquippedItems().GetEquippedInSlot(9);

                A.Skill[] active_skills = new A.Skill[2];
                A.Skill[] equipped_skills = user.__n2f0fd1e89b8de1d57292742e();
                for (int i = 0; i < equipped_skills.Length; i++)
                {
                    active_skills[i] = equipped_skills[i];
                }

                // The PVP start request is keyed by the opponent's account_id and account_type
                // from battle_entry.
                yield return A.GameServerClient.GetInstance().StartPvpBattle(battle_info.account_id, battle_info.account_type, result);

                // defense_team is used when present; opponent_team only when defense_team is null. If both are null no record
                // is written.
                if (battle_info.defense_team != null)
                {
                    A.BattleLogEntry record = A.BattleLogEntries.PvpStarted(guardian_infos, islands, active_skills, battle_info.defense_team.list_guardian.ToArray());
                    A.BattleLogSender.GetInstance().Send(this.game_user, record);
                }
                else if (battle_info.opponent_team != null)
                {
                    A.BattleLogEntry record = A.BattleLogEntries.PvpStarted(guardian_infos, islands, active_skills, battle_info.opponent_team.sec.ToArray());
                    A.BattleLogSender.GetInstance().Send(this.game_user, record);
                }

                // These events fire before the result check below, whatever StartPvpBattle reported.
                GarriNexEvent.OnPvpStarted_GuardianUsage((int)(A.PvpSeason.GetInstance().season), guardian_infos);
                GarriNexEvent.OnPvpStarted_ActiveSkillUsage((int)(A.PvpSeason.GetInstance().season), active_skills);
                // Mission event 700 is counted for every PVP start reaching this line.
                A.MainQuests.CountMissionEvent(700, 0, 0);
            }
            else if (mode == aga.FriendBattle)
            {
                // FriendBattle makes no server call; writing "ok" here lets it pass the check
                // below.
                result.Add("result", "ok");
            }

            // For a mode other than PVP or FriendBattle nothing was added to result before this
            // check.
            if (result.GetString("result") != "ok")
            {
                UI_Popup.Spawn_CommonAlert(result.GetString("result"));
                yield break;
            }

            // The player's PVP presentation starts only after an "ok" result.
            this.Start_PresentPVP_My();
        }


        //--------------------------------------------------
        //	エディタ実行時の開発用ログイン
        //--------------------------------------------------
        IEnumerator LoginForDev()
        {
            // Starts false; only the final line sets it true, so an early yield break reports
            // failure to Start.
            this.login_for_dev_result = false;

            // One dictionary is reused for every request. It is cleared before each request so an
            // earlier "ok" cannot satisfy a later check.
            JsonDic result = new JsonDic();

            // In the editor the client is pointed at a fixed server address before the login
            // request.
            if (UnityEngine.Application.isEditor == true)
            {
                A.GameServerClient.GetInstance().SetServerAddress("10.0.1.51:8080");
            }

            // The uid is built from the editor prefix and the device's unique identifier, so each
            // editor machine logs in with its own id.
            string uid = "UnityEditor:" + SystemInfo.deviceUniqueIdentifier;
            string platform = "unityeditor";

            // Each load below runs only after the previous one replied with an accepted result.
            yield return A.GameServerClient.GetInstance().login_req(uid, platform, "RENRELIA_UID", 0, result);
            if (result.GetString("result") != "ok")
            {
                yield break;
            }

            // A null callback is passed to the loads that take one.
            A.GameServerClient.ResponseCallback no_callback = null;

            result.Clear();
            yield return A.GameServerClient.GetInstance().load_server_info_req(result, no_callback, false, false);
            if (result.GetString("result") != "ok")
            {
                yield break;
            }

            result.Clear();
            yield return A.GameServerClient.GetInstance().load_user_req(result);
            // The user, in-game friend and pc loads accept "created" as well as "ok"; the vip load
            // accepts "no data".
            if (result.GetString("result") != "ok" && result.GetString("result") != "created")
            {
                yield break;
            }

            result.Clear();
            yield return A.GameServerClient.GetInstance().load_user_achievement_req(result);
            if (result.GetString("result") != "ok")
            {
                yield break;
            }

            result.Clear();
            // The reply of load_user_new_challenge_mode_req is not checked.
            yield return A.GameServerClient.GetInstance().load_user_new_challenge_mode_req(result);

            result.Clear();
            yield return A.GameServerClient.GetInstance().load_user_ingame_friend_req(result);
            if (result.GetString("result") != "ok" && result.GetString("result") != "created")
            {
                yield break;
            }

            result.Clear();
            yield return A.GameServerClient.GetInstance().load_user_vip_req(result);
            if (result.GetString("result") != "ok" && result.GetString("result") != "no data")
            {
                yield break;
            }

            result.Clear();
            yield return A.GameServerClient.GetInstance().load_user_sub_quest_req(result);
            if (result.GetString("result") != "ok")
            {
                yield break;
            }

            result.Clear();
            yield return A.GameServerClient.GetInstance().load_user_pc_req(result);
            if (result.GetString("result") != "ok" && result.GetString("result") != "created")
            {
                yield break;
            }

            A.GameSession user_data = A.GameServerClient.GetInstance().GetSession();
            // After the pc load, a session with no characters logs an error and stops, leaving
            // login_for_dev_result false.
            if (user_data.pcs.Count == 0)
            {
                Debug.LogError("you don't have any character");
                yield break;
            }

            result.Clear();
            // The reply of load_user_guardian_req is not checked.
            yield return A.GameServerClient.GetInstance().load_user_guardian_req(result, no_callback);

            result.Clear();
            yield return A.GameServerClient.GetInstance().load_user_last_pc_req(result);

            // The guardian is built from guardian_level and guardian_enchanted_level and
            // registered before load_user_last_pc_req's reply is checked, so it stays even if that reply fails.
            A.FriendGuardians.FriendGuardian guardian = new A.FriendGuardians.FriendGuardian();
            // Built with reference id 800001 and the guardian_level and guardian_enchanted_level
            // fields, then handed to SetFriendGuardian.
            guardian.SetRefLevelEnchant(800001, this.guardian_level, this.guardian_enchanted_level);
            A.BattleGuardians.rxb.SetFriendGuardian(guardian);

            if (result.GetString("result") != "ok")
            {
                yield break;
            }
            // Cleared after the final check, as after every other step.
            result.Clear();

            // Reached only when every checked step returned an accepted result.
            this.login_for_dev_result = true;
        }


        //----------------------------------------------------------------------
        //!	戦闘開始前のため
        //----------------------------------------------------------------------
        IEnumerator PrepareBattle()
        {
            // The current object manager is cleared first, before a replay may swap in the
            // context's manager below.
            this.field_battle_object_manager.Clear();

            // BeginBattle on the challenge data runs for every mode, not only Challenge.
            this.game_user.GetChallengeData().BeginBattle();

            //スクロールの初期位置を一つ前の地点に
            if (this.battle_context.game_mode == aga.Replay_PVP || this.battle_context.game_mode == aga.Replay_Challenge)
            {
                // Replays swap in the object manager stored in the context, after Clear() has
                // already run on the current one.
                this.field_battle_object_manager = this.battle_context.battle_object_manager;
            }

            // PVP-type modes initialise their data before any unit setup below.
            if (this.battle_context.game_mode == aga.PVP || this.battle_context.game_mode == aga.Replay_PVP || this.battle_context.game_mode == aga.FriendBattle)
            {
                this.InitPVPData();
            }

            // UI and damage displays are warmed up before units are set up.
            this.WarmUpUI();

            UI_Damage.WarmUp();

            // In both PVP branches SetupNpc is started without waiting, so it runs alongside the
            // four setup steps. Those four steps each finish before the next one starts.
            if (this.GetBattleMode() == aga.Replay_PVP)
            {
                StartCoroutine(this.SetupNpc());
                yield return StartCoroutine(this.SetupPC_Replay("PREPARE_BATTLE_PVP_STEP_1"));
                yield return StartCoroutine(this.SetupGuardians_Replay("PREPARE_BATTLE_PVP_STEP_2"));
                yield return StartCoroutine(this.SetupOpponent_PC_Replay("PREPARE_BATTLE_PVP_STEP_3"));
                yield return StartCoroutine(this.SetupOpponent_Guardians_Replay("PREPARE_BATTLE_PVP_STEP_4"));
            }
            else if (this.GetBattleMode() == aga.PVP || this.GetBattleMode() == aga.FriendBattle)
            {
                StartCoroutine(this.SetupNpc());
                yield return StartCoroutine(this.SetupPC("PREPARE_BATTLE_PVP_STEP_1"));
                yield return StartCoroutine(this.SetupGuardians("PREPARE_BATTLE_PVP_STEP_2"));
                yield return StartCoroutine(this.SetupOpponent_PC("PREPARE_BATTLE_PVP_STEP_3"));
                yield return StartCoroutine(this.SetupOpponent_Guardians("PREPARE_BATTLE_PVP_STEP_4"));
            }
            else
            {
                // The Replay_Challenge path has no friend PC step and reuses the STEP_4 key for
                // monsters, the same key the normal path uses.
                if (this.GetBattleMode() == aga.Replay_Challenge)
                {
                    yield return StartCoroutine(this.SetupPC_Replay("PREPARE_BATTLE_NORMAL_STEP_1"));
                    yield return StartCoroutine(this.SetupGuardians_Replay("PREPARE_BATTLE_NORMAL_STEP_2"));
                    yield return StartCoroutine(this.SetupMonsters("PREPARE_BATTLE_NORMAL_STEP_4"));
                }
                else
                {
                    // Normal order: player, friend PC, guardians, then monsters.
                    yield return StartCoroutine(this.SetupPC("PREPARE_BATTLE_NORMAL_STEP_1"));
                    yield return StartCoroutine(this.SetupFriendPC("PREPARE_BATTLE_NORMAL_STEP_2"));
                    yield return StartCoroutine(this.SetupGuardians("PREPARE_BATTLE_NORMAL_STEP_3"));
                    yield return StartCoroutine(this.SetupMonsters("PREPARE_BATTLE_NORMAL_STEP_4"));
                }
            }

            // PostSetup runs once every setup step in the chosen branch has finished.
            yield return StartCoroutine(this.PostSetup());

            // Unused assets are unloaded only after all units have been set up.
            yield return Resources.UnloadUnusedAssets();

            // Mission event 802 is counted when either a friend PC or a friend guardian was set
            // up.
            if (this.friend_pc != null || this.friend_guardian != null)
            {
                A.MainQuests.CountMissionEvent(802, 0, 0);
            }

            // PVP-type modes have no opening delay. Other modes wait for the value returned by
            // EnterToField's Start_Open; for example, Time.time 20 plus 1.5 gives 21.5. Without an
            // EnterToField instance the wait is 0.1 seconds.
            if (this.battle_context.game_mode == aga.PVP || this.battle_context.game_mode == aga.Replay_PVP || this.battle_context.game_mode == aga.FriendBattle)
            {
                this.step_end_time = Time.time;
            }
            else
            {
                if (EnterToField.instance != null)
                {
                    this.step_end_time = Time.time + EnterToField.instance.Start_Open();
                }
                else
                {
                    this.step_end_time = Time.time + 0.1f;
                }
            }



            UI_BattleSkillInfo.instance.Show();
            UI_SelectBattleEnv.instance.Show();

            // Yields one frame after the skill-info and battle-environment panels are shown.
            yield return null;
        }


        //--------------------------------------------------
        //	戦場のスポーン演出するためのやつ
        //--------------------------------------------------
        IEnumerator SpawnBattleUnits()
        {
            // The player's guardian spawn starts before any guardian object is activated.
            this.cur_pc.Start_SpawnGuardian();

            switch (battle_context.game_mode)
            {
                case aga.PVP:
                case aga.Replay_PVP:
                case aga.FriendBattle:
                    // The opponent's spawn is started right after the player's.
                    pvp_opponent_pc.Start_SpawnGuardian();
                    // Each index spawns the player's and the opponent's guardian at that index
                    // together, then waits 0.4 seconds. So all three indices take 1.2 seconds even
                    // when one side has fewer guardians, whose missing entries are skipped.
                    for (int unit_i = 0; unit_i < 3; unit_i++)
                    {
                        FieldGuardian source = null;
                        FieldGuardian target = null;

                        if (unit_i < guardians.Length)
                        {
                            source = guardians[unit_i];
                        }
                        if (unit_i < pvp_opponent_guardians.Length)
                        {
                            target = pvp_opponent_guardians[unit_i];
                        }

                        if (source != null)
                        {	//対象が生きてたら誕生さぁせたるねい
                            source.gameObject.SetActive(true);

                            // Each spawn clones the guardian_spawn_effect template, places it at
                            // the guardian turned -90 degrees about Y, and sets its destroy time
                            // to now plus its animation length.
                            var effect_object = (GameObject)GameObject.Instantiate(this.guardian_spawn_effect.gameObject);

                            effect_object.gameObject.SetActive(true);
                            effect_object.transform.position = source.transform.position;
                            effect_object.transform.rotation = Quaternion.Euler(0, -90, 0);

                            Effect_BasicParam effect_basic_param = effect_object.GetComponent<Effect_BasicParam>();
                            effect_basic_param.SetDestroyTime(Time.time + effect_basic_param.animation_length);
                        }
                        if (target != null)
                        {	//対象が生きてたら誕生さぁせたるねい
                            target.gameObject.SetActive(true);

                            var effect_object = (GameObject)GameObject.Instantiate(this.guardian_spawn_effect.gameObject);

                            effect_object.gameObject.SetActive(true);
                            effect_object.transform.position = target.transform.position;
                            effect_object.transform.rotation = Quaternion.Euler(0, -90, 0);

                            Effect_BasicParam effect_basic_param = effect_object.GetComponent<Effect_BasicParam>();
                            effect_basic_param.SetDestroyTime(Time.time + effect_basic_param.animation_length);
                        }
                        yield return new WaitForSeconds(0.4f);
                    }
                    break;
                default:
                    // Outside PVP-type modes, the player's guardians spawn one at a time, 0.4
                    // seconds apart; three guardians take 1.2 seconds.
                    foreach (var unit in guardians)
                    {
                        unit.gameObject.SetActive(true);

                        var effect_object = (GameObject)GameObject.Instantiate(this.guardian_spawn_effect.gameObject);

                        effect_object.gameObject.SetActive(true);
                        effect_object.transform.position = unit.transform.position;
                        effect_object.transform.rotation = Quaternion.Euler(0, -90, 0);

                        Effect_BasicParam effect_basic_param = effect_object.GetComponent<Effect_BasicParam>();
                        effect_basic_param.SetDestroyTime(Time.time + effect_basic_param.animation_length);

                        yield return new WaitForSeconds(0.4f);
                    }
                    break;
            }

            // step_end_time is set one second after the last spawn wait.
            this.step_end_time = Time.time + 1.0f;
        }

        //--------------------------------------------------
        //	キャラクターの行動開始　you guys move ->
        //--------------------------------------------------
        IEnumerator StartMonsterAttack(FieldMonster[] ms)
        {
            // Each monster attacks cur_pc with the current battle_turn_count, 0.5 seconds apart;
            // for example, four monsters take 2 seconds.
            foreach (var item in ms)
            {
                item.Start_Attack(this.cur_pc, battle_turn_count);
                // The skill panel is used only if it has been created.
                if (UI_BattleSkillInfo.IsCreated())
                {
                    // Skill info is shown only when GetNextSkill() is non-null.
                    if (item.GetBattleMonsterInfo().GetNextSkill() != null)
                    {
                        UI_BattleSkillInfo.instance.ShowMonsterSkillInfo(item, FieldControl.instance.GetPC(), item.GetBattleMonsterInfo().GetNextSkill().skill, item.GetCurrentAttackResult());
                    }
                }

                yield return new WaitForSeconds(0.5f);
            }

            // step_end_time is set 0.1 seconds after the last monster's wait ends.
            this.step_end_time = Time.time + 0.1f;
        }
    }
}



// End of File
