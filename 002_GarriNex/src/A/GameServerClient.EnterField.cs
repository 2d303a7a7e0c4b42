/*
 * Coroutines that enter a raid, a stage or a challenge battle. Each one blocks input with LayerUp,
 * records the entry in the session, sends the enter request and waits for it. On an "ok" result it
 * pops the input layer and spawns the battle's field scene; on any other result it pops the layer
 * and reports the error. A friend character is sent as flag 1 with its account values, and no
 * friend is sent as flag 0. EnterStage with keep_map_ui true loads no scene; it follows the entry
 * with a start request and a won result, then counts quests and adds the features it found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GarriNex.SandBox;
using GarriNex.MainUI;
using GarriNex.Popup;
using aga = A.OfflineGameMode;
using axq = A.SubQuestMissionProgress;

namespace A
{
    public sealed partial class GameServerClient : MonoBehaviour
    {
        /// <summary>
        /// pc is the friend character, or null for none. The current character, taken from the main
        /// screen or the field, only gates the entry: when neither controller gives one, nothing is
        /// sent and no input layer is pushed.
        /// </summary>
        public IEnumerator EnterRaid(PlayerCharacter pc, FriendGuardians.FriendGuardian battle_info, GarriNex.SandBox.RefMap.RefMap_Record rec)
        {
            TelteLor.MiniJSON.JsonDic res = new TelteLor.MiniJSON.JsonDic();
            PlayerCharacter current_pc = null;
            if (GarriNex.MainUI.MainControl.instance != null)
            {
                current_pc = GarriNex.MainUI.MainControl.instance.GetCharModel().char_data;
            }
            else if (GarriNex.Field.FieldControl.instance != null)
            {
                current_pc = GarriNex.Field.FieldControl.instance.GetPC().char_data;
            }

            if (current_pc != null)
            {
                // Blocks input while the request runs; both result branches below pop this layer
                // with LayerDown before anything else.
                TelteLor.InputModule.LayerUp();
                GameSession session = GetInstance().GetSession();
                res.Clear();
                // The flag sent is 1 with the pc's values, or 0 with empty strings and zero. The
                // local record in Set and the request always carry the same values.
                if (pc != null)
                {
                    BattleGuardians.rxb.SetFriendGuardian(battle_info);
                    session.GetBattleContext().battle_entry.Set(0, 1, pc.account_id, pc.GetAccountType(), pc.GetUserUid());
                    yield return GetInstance().enter_raid_req(aga.Raid, 1, pc.account_id, pc.GetAccountType(), pc.GetUserUid(), res);
                }
                else
                {
                    BattleGuardians.rxb.SetFriendGuardian((FriendGuardians.FriendGuardian)null);
                    session.GetBattleContext().battle_entry.Set(0, 0, string.Empty, string.Empty, 0);
                    yield return GetInstance().enter_raid_req(aga.Raid, 0, string.Empty, string.Empty, 0, res);
                }

                // Both raid context fields are set to pc before the result is checked, so they
                // hold the friend, or null, even when the server refuses the entry.
                GetInstance().GetSession().GetRaidContext().friend_character = pc;
                GetInstance().GetSession().GetRaidContext().user_character = pc;
                if (res.GetString("result") != "ok")
                {
                    TelteLor.InputModule.LayerDown();
                    ReportError(res.GetString("result"));
                }
                else
                {
                    TelteLor.InputModule.LayerDown();
                    GarriNex.MainUI.UI_RaidBattle.instance.Hide();
                    int scene_id = 3;
                    // Loads the field named by rec.res_obj as scene id 3 with the raid hint.
                    GarriNex.EnterToField.Spawn(rec.res_obj, scene_id, null, GarriNex.SceneChangeHint.MoveToField_Raid);
                }
            }
            yield break;
        }
        /// <summary>
        /// param_pc is the friend character or null, and rec is the stage's map. keep_map_ui
        /// chooses between loading the field scene and resolving the battle in place.
        /// </summary>
        public IEnumerator EnterStage(FriendGuardians.FriendGuardian battle_info, PlayerCharacter param_pc, GarriNex.SandBox.RefMap.RefMap_Record rec, bool keep_map_ui)
        {
            GameSession session = GetInstance().GetSession();
            // Clears the session's user game and the battle friend before the new entry. The
            // friend guardian comes from battle_info.
            session.SetUserGame(null);
            session.GetBattleContext().friend_character = null;
            BattleGuardians.rxb.SetFriendGuardian(battle_info);
            TelteLor.InputModule.LayerUp();
            TelteLor.MiniJSON.JsonDic json = new TelteLor.MiniJSON.JsonDic();

            if (param_pc != null)
            {
                // battle_entry records the stage ref id together with the same flag and friend
                // values that the request carries.
                session.GetBattleContext().battle_entry.Set(rec.ref_id, 1, param_pc.account_id, param_pc.GetAccountType(), param_pc.GetUserUid());
                yield return GetInstance().enter_stage_req(rec.ref_id, 1, param_pc.account_id, param_pc.GetAccountType(), param_pc.GetUserUid(), json);
            }
            else
            {
                session.GetBattleContext().battle_entry.Set(rec.ref_id, 0, string.Empty, string.Empty, 0);
                yield return GetInstance().enter_stage_req(rec.ref_id, 0, string.Empty, string.Empty, 0, json);
            }

            if (json.GetString("result") != "ok")
            {
                TelteLor.InputModule.LayerDown();
                GarriNex.Field.FieldControl fc = GarriNex.Field.FieldControl.instance;
                // With no field controller, the stage screen is shown again through Show(false)
                // before the error is reported.
                if (fc == null)
                {
                    GarriNex.MainUI.UI_Stage_Normal.instance.Show(false);
                }
                ReportError(json.GetString("result"));
                yield break;
            }
            else
            {
                // mvp is read once here and used for both rare shop reads, the one before
                // StageBattleWon and the one after it.
                PlayerCharacter mvp = GetInstance().GetSession().GetCurrentCharacter();
                if (rec.map_type == 2 || rec.map_type == 3) // 스테이지 모드
                {
                    // Map types 2 and 3 count mission event 500 and save their season and floor to
                    // PlayerPrefs as the last played stage.
                    MainQuests.CountMissionEvent(500, 0, 0);
                    PlayerPrefs.SetInt("last_played_season", rec.season_id);
                    PlayerPrefs.SetInt("last_played_floor", rec.floor);
                }
                else if (rec.map_type == 12) // 이벤트 모드
                {
                    if (GarriNex.SandBox.RefEventScheduledWeek.GetInstance().IsWeekMap(rec.ref_id) == true)
                    {
                        // Event 453 is counted only when RefEventScheduledWeek lists this map as a
                        // week map.
                        MainQuests.CountMissionEvent(453, 0, 0);
                    }
                }
                else if (rec.map_type == 21) // 훈련소
                {
                    PlayerPrefs.SetInt("last_played_event_train_floor", rec.floor);
                }

                // Every map type outside 2 to 5 stores its last dungeon, including types 12 and 21
                // handled above. For example, season_id 3 and floor 7 store "3:7". Types 4 and 5
                // get neither this entry nor any branch above.
                if (rec.map_type != 2
                    && rec.map_type != 3
                    && rec.map_type != 4
                    && rec.map_type != 5)
                {
                    string eventDungeonInfo = string.Format("{0}:{1}", rec.season_id, rec.floor);
                    PlayerPrefs.SetString("last_played_event_dungeon", eventDungeonInfo);
                }
                // Unlike EnterRaid, user_character is set only after the server accepted the stage.
                GetInstance().GetSession().GetBattleContext().user_character = param_pc; // 이번에 사용한 PC
                // Input is released here, and the keep_map_ui path pushes a new layer for its
                // second request.
                TelteLor.InputModule.LayerDown();
                // With keep_map_ui true, no scene is loaded. The stage is resolved on the spot
                // through start_stage_battle_req and StageBattleWon, and the map UI stays up.
                if (keep_map_ui == false)
                {
                    GarriNex.MainUI.UI_Stage_Normal.instance.Hide();
                    if (GarriNex.Field.UI_BattleResult.IsCreated())
                    {
                        GarriNex.Field.UI_BattleResult.instance.Hide();
                    }
                }

                // The release objects come from whichever controller exists and stay null when
                // there is none.
                UnityEngine.GameObject[] first_pass_release_objects = null;
                if (GarriNex.MainUI.MainControl.instance != null) //메인화면
                {
                    first_pass_release_objects = GarriNex.MainUI.MainControl.instance.first_pass_release_objects;
                }
                else if (GarriNex.Field.FieldControl.instance != null) // 필드
                {
                    first_pass_release_objects = GarriNex.Field.FieldControl.instance.first_pass_release_objects;
                }

                // 다음 씬으로 넘어가야 한다.
                if (keep_map_ui == false)
                {
                    // Spawns scene id 0 with no hint, unlike the raid (3) and the challenge (1).
                    GarriNex.EnterToField.Spawn(rec.res_obj, 0, first_pass_release_objects, GarriNex.SceneChangeHint.None);
                }
                else
                {
                    //입력정지 UI를 새로 삽입한다.
                    TelteLor.InputModule.LayerUp();
                    // json is reused for each request. Clearing it drops the enter answer's keys,
                    // so the reads below see only the start answer.
                    json.Clear();

                    if (param_pc == null)
                    {
                        // Uses the same flag convention as the enter request: 0 with empty values,
                        // or 1 with the friend's values.
                        yield return GetInstance().start_stage_battle_req(rec.ref_id, 0, string.Empty, string.Empty, 0, json);
                    }
                    else
                    {
                        yield return GetInstance().start_stage_battle_req(rec.ref_id, 1, param_pc.account_id, param_pc.GetAccountType(), param_pc.GetUserUid(), json);
                    }

                    if (json.GetString("result") != "ok")
                    {
                        TelteLor.InputModule.LayerDown();
                        // This failure uses a common alert rather than ReportError.
                        GarriNex.Popup.UI_Popup.Spawn_CommonAlert(json.GetString("result"));
                        yield break;
                    }
                    else
                    {
                        MainQuestGoal pc_info;
                        // Each goal of main quest 1 counts events 100, 102 and 103 with this map
                        // and the goal's target, so two goals make six counts.
                        MainQuest pc_list = MainQuests.GetUserQuests().FindQuest((byte)1);
                        // Entries are read from index 1 until GetGoal returns null, so a gap ends the
                        // loop and index 0 is never read.
                        for (int i = 1; pc_list.GetGoal(i) != null; i++)
                        {
                            pc_info = pc_list.GetGoal(i);
                            MainQuests.CountMissionEvent(100, rec.ref_id, pc_info.goal_record.target_ref_id);
                            MainQuests.CountMissionEvent(102, rec.ref_id, pc_info.goal_record.target_ref_id);
                            MainQuests.CountMissionEvent(103, rec.ref_id, pc_info.goal_record.target_ref_id);
                        }

                        // 서브 퀘스트 클리어 체크
                        if (VersionConfig.IsPatchApplied("sub_quest_v2"))
                        {
                            // With the sub_quest_v2 patch, sld runs for each entry of slb.
                            // Otherwise the older tracker's CountBattleResult runs for each slot.
                            // Both get this map and the slot's target.
                            axq sqm2 = GetInstance().GetSession().GetSubMissionQuest();
                            foreach (KeyValuePair<short, SubMissionQuest> kvp in sqm2.slb)
                            {
                                sqm2.sld(rec.ref_id, kvp.Value.target_ref_id);
                            }
                        }
                        else
                        {
                            SubQuestMissionProgress flowQuestManager = GetInstance().GetSession().GetSubQuestMission();
                            foreach (KeyValuePair<short, SubQuestMission> kvp in flowQuestManager.slot)
                            {
                                flowQuestManager.CountBattleResult(rec.ref_id, kvp.Value.target_ref_id);
                            }
                        }

                        // The shop's open state is read before the StageBattleWon request, so only a shop
                        // that opens because of this result is announced as RareShop. A shop that
                        // was already open is not announced again.
                        bool cur_goblinshop_opened = false;
                        GoblinShop a2_GoblinShop = mvp.GetGoblinShops().GetRareShop();
                        if (a2_GoblinShop != null)
                        {
                            if (a2_GoblinShop.isOpend())
                            {
                                cur_goblinshop_opened = true;
                            }
                        }

                        // The map progress is read before the win request, so trophy_count is the
                        // count from before this battle.
                        StageProgress.MapProgress map_progress = GetInstance().GetSession().GetStageProgress().GetMapProgress(rec.ref_id);

                        // Stays 100 for other map types or when no trophy row exists. For types 2
                        // and 3 it becomes the condition_turn of the row for this map and the
                        // current trophy_count.
                        int trophy_turn_value = 100;
                        if (rec.map_type == 2 || rec.map_type == 3)
                        {
                            GarriNex.SandBox.RefStageTrophy.RefStageTrophy_Record trophyInfo = GarriNex.SandBox.RefStageTrophy.GetInstance().GetTrophyInfo(rec.ref_id, map_progress.trophy_count);
                            if (trophyInfo != null)
                            {
                                trophy_turn_value = trophyInfo.condition_turn;
                            }
                        }

                        json.Clear();
                        // Reports the win with the trophy turn value and 1.
                        yield return GetInstance().StageBattleWon(trophy_turn_value, 1, json);
                        if (json.GetString("result") == "ok")
                        {
                            // The deck select screen gets 0 on success and -1 on failure.
                            GarriNex.MainUI.UI_Stage_Deck_Select.instance.SetResultValue(0);

                            if (cur_goblinshop_opened == false)
                            {
                                a2_GoblinShop = mvp.GetGoblinShops().GetRareShop();
                                if (a2_GoblinShop != null)
                                {
                                    if (a2_GoblinShop.isOpend())
                                    {
                                        UI_Popup_FindFeature.instance.AddFeature(UI_Popup_FindFeature.FeatureType.RareShop, 0, string.Empty);
                                    }
                                }
                            }

                            // Only the presence of the array matters: any non-null array, even an
                            // empty one, adds the Expedition feature.
                            List<object> exp = json.GetArray("user_guardian_expedition_mission"); // 원정 오브젝트 가져옴
                            if (exp != null)
                            {
                                UI_Popup_FindFeature.instance.AddFeature(UI_Popup_FindFeature.FeatureType.Expedition, 0, string.Empty);
                            }

                            // intruded 1 together with a session intruder adds UniqueMonster with
                            // its monster ref id and name; any other value adds nothing.
                            int intru_res = json.GetInt("intruded");
                            if (intru_res == 1)
                            {
                                StageIntruder intrude_info = GetInstance().GetSession().GetStageIntruder();
                                if (intrude_info.intruder != null)
                                {
                                    UI_Popup_FindFeature.instance.AddFeature(UI_Popup_FindFeature.FeatureType.UniqueMonster,
                                        (int)intrude_info.intruder.monster_ref_id,
                                        intrude_info.intruder.name);
                                }
                            }
                            TelteLor.InputModule.LayerDown();
                        }
                        else
                        {
                            GarriNex.MainUI.UI_Stage_Deck_Select.instance.SetResultValue(-1);
                            TelteLor.InputModule.LayerDown();
                            UI_Popup.Spawn_CommonSendReqError(json.GetString("result"));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Enters with no friend guardian. The map and its res_obj come from the session's
        /// challenge mode, and the key is taken before the request.
        /// </summary>
        public IEnumerator EnterChallenge()
        {
            GetInstance().GetSession().SetUserGame(null);
            BattleGuardians.rxb.SetFriendGuardian((FriendGuardians.FriendGuardian)null);
            string stage_ctrl_key = null;
            TelteLor.InputModule.LayerUp();
            TelteLor.MiniJSON.JsonDic json = new TelteLor.MiniJSON.JsonDic();
            ChallengeMode challenge = GetInstance().GetSession().GetChallengeMode();
            stage_ctrl_key = challenge.GetMap().res_obj;
            // Sends the challenge's first step; on "ok" it makes the battle context the challenge
            // on this map against the server's boss.
            yield return GetInstance().EnterChallengeMap(challenge.GetMap(), json);

            if (json.GetString("result") != "ok")
            {
                TelteLor.InputModule.LayerDown();
                // On failure the challenge screen reloads its mode info before the error is
                // reported.
                GarriNex.MainUI.UI_NewChallenge.instance.LoadChallengeModInfo();
                ReportError(json.GetString("result"));
                yield break;
            }
            else
            {
                TelteLor.InputModule.LayerDown();
                UnityEngine.GameObject[] first_pass_release_objects = null;
                if (GarriNex.MainUI.MainControl.instance != null) //메인화면
                {
                    // From the main screen the challenge screen and the main HUD are hidden; from
                    // the field only the release objects are collected.
                    GarriNex.MainUI.UI_NewChallenge.instance.Hide();
                    first_pass_release_objects = GarriNex.MainUI.MainControl.instance.first_pass_release_objects;

                    GarriNex.MainUI.BgManager.HideMainHud();
                }
                else if (GarriNex.Field.FieldControl.instance != null) // 필드
                {
                    first_pass_release_objects = GarriNex.Field.FieldControl.instance.first_pass_release_objects;
                }
                // Loads the challenge map's field as scene id 1 with the challenge hint.
                int scene_id = 1;
                GarriNex.EnterToField.Spawn(stage_ctrl_key, scene_id, first_pass_release_objects, GarriNex.SceneChangeHint.MoveToField_Challenge);
            }
            yield break;
        }
    }
}
