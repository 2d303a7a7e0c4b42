/*
 * Runs the end of a field battle: it decides whether a finished sequence ends the stage, reports
 * raid damage and challenge results, handles giving up for each battle type, plays the victory and
 * result screen, leaves for a main scene, and spawns the player model. Most methods are coroutines
 * that wait on a GameApp network call, then queue a DB update built by SandBoxTableMaker through
 * NetworkAsyncRequestDispatcher. They share battle_context, step, cur_sequence_index and the raid
 * fields, and every scene exit passes first_pass_release_objects and battle_mode_index to
 * EnterToMain.Spawn. Both end paths run Start_EndBattle_PreWork before Start_EndBattle_AfterWin,
 * and only then show the result screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GarriNex;
using GarriNex.MainUI;
using UI_PvP2 = GarriNex.MainUI.UI_PvP;
using GarriNex.SandBox;
using static GarriNex.SandBox.RefMap;
using TelteLor;
using TelteLor.Audio;
using TelteLor.Scene;
using TelteLor.UI;
using TelteLor.MiniJSON;
using BattleType_Type = A.OfflineGameMode;
using CharData = A.PlayerCharacter;
using PCData = A.PlayerCharacter;
using MAT_Control = GarriNex.ADX_Control;
using ItemData = A.CharacterItems;
using ItemInfo = A.GameItem;
using Main_GameEvent = A.MainQuests;
using QuestInfo = A.MainQuest;

namespace GarriNex
{
	namespace Field
	{
		public partial class FieldControl : MonoBehaviour
		{
			/// <summary>
			/// Does work only outside PvP, replay PvP and friend battles. It computes the reward
			/// for the current sequence, then either reports the stage result and starts the battle
			/// end, or prepares the next sequence. It never yields a value, so the whole body runs
			/// on the first step of the iterator.
			/// </summary>
			private IEnumerator Start_EndSequence()
			{
				if (GetBattleMode() != BattleType_Type.PVP && GetBattleMode() != BattleType_Type.Replay_PVP && GetBattleMode() != BattleType_Type.FriendBattle)
				{
					step = Step.TurnEnd;
					// An index equal to the monster count still passes: with 3 monsters, index 3
					// goes on and index 4 stops here.
					if (cur_sequence_index > monsters.Count) yield break;
					battle_context.CalcStageReward(cur_sequence_index);
					if (battle_context.IsStageReward())
					{
						Main_GameEvent.ResultStage(101, battle_context.get_gold, 0);
						// Start_EndBattle runs as its own coroutine and this method does not wait
						// for it.
						StartCoroutine(Start_EndBattle());
					}
					else
					{
						Start_PrepareNextSequence();
					}
				}
			}

			/// <summary>
			/// Reports how much HP and fever gauge each of the three squad slots lost against the
			/// values stored in raid_data. It does nothing unless a raid monster is set and damage
			/// has not yet been sent.
			/// </summary>
			private IEnumerator Do_EndBattle_Raid()
			{
				if (raid_monster && !raid_sended_deal_damage)
				{
					// The flag is set before the network yield, so a second call while the first
					// is still waiting returns at once.
					raid_sended_deal_damage = true;

					bool already_played = false;
					for (int i = 0; i < 3; ++i)
					{
						// Squad slots are numbered from 1, so slot i + 1 maps to index i of the
						// diff arrays.
						FieldMonster player = GetMonsterAtCurSquad(i + 1);
						if (player != null)
						{
							int monster_hp_diff = (int)raid_data.player_hp[i] - player.GetBattleMonsterInfo().GetMonsterHP();
							// A loss is clamped at zero. For example, a stored HP of 500 and a
							// current HP of 320 give 180, while a current HP of 600 gives -100,
							// which is stored as 0.
							raid_data.player_hp_diff[i] = (sec_int)(monster_hp_diff > 0 ? monster_hp_diff : 0);
							int monster_fever_gauge_diff = (int)raid_data.player_fever_gauge[i] - player.GetBattleMonsterInfo().GetMonsterFeverGauge();
							raid_data.player_fever_gauge_diff[i] = (sec_int)(monster_fever_gauge_diff > 0 ? monster_fever_gauge_diff : 0);
						}
						else
						{
							// An empty slot counts as no loss at all.
							raid_data.player_hp_diff[i] = (sec_int)0;
							raid_data.player_fever_gauge_diff[i] = (sec_int)0;
						}
					}

					for (int i = 0; i < 3; ++i)
					{
						// Only a slot that lost HP or gauge marks the raid as played. If no slot
						// lost anything, no request and no DB update are sent.
						if ((int)raid_data.player_hp_diff[i] > 0 || (int)raid_data.player_fever_gauge_diff[i] > 0)
						{
							already_played = true;
							break;
						}
					}

					if (already_played)
					{
						JsonDic request_data = new JsonDic();
						yield return GameApp.instance.network.CsEndRaidDealDamage((int)raid_data.player_hp_diff[0], (int)raid_data.player_fever_gauge_diff[0], (int)raid_data.player_hp_diff[1], (int)raid_data.player_fever_gauge_diff[1], (int)raid_data.player_hp_diff[2], (int)raid_data.player_fever_gauge_diff[2], request_data);

						// The gold argument is the win/lose gold sum minus the lose gold sum. The
						// trophy argument is 0.
						SandBoxTable req_table = SandBoxTableMaker.UpdatePurchasableData(GetRefMap(), UI_SelectBattleEnv.instance.IsAutoSelect, "win", cur_sequence_index, GetBattleTurnAllCount(), (int)(battle_context.GetGoldSumWinLose() - battle_context.GetGoldSumLose()), (int)battle_context.GetGold(), 0, UI_SelectSkill.instance.GetPlayedGuardian(), battle_context.GetRewardItemList());
						NetworkAsyncRequestDispatcher.Instance().RequestUpdateDB(game_user, req_table);
					}
				}
			}

			/// <summary>
			/// Sends the challenge score and the monster level, then fills the challenge result
			/// panel and queues a win record. It runs only for the Challenge type. Any early exit
			/// leaves the panel unset and skips the DB update: no challenge monster, a result other
			/// than "ok", or missing user or item data.
			/// </summary>
			private IEnumerator Do_EndBattle_Challenge()
			{
				if (battle_context.CurrentBattleType != BattleType_Type.Challenge)
					yield break;

				int challenge_id = UI_NewChallenge.instance.GetCurChallengeID();
				int mission_target_value = GameApp.instance.network.GetUserData().GetChallengeData().GetMission(challenge_id).mission_target_value;
				int next_floor = GameApp.instance.network.GetUserData().GetChallengeData().GetMission(challenge_id).next_floor;
				// The mission count is read before ScChallengeEnd so the count after the call can
				// be turned into a difference.
				int current_mission_count = GameApp.instance.network.GetUserData().GetMissionData().GetMissionCount();

				JsonDic resultData = new JsonDic();
				ChallengeMonsterInfo challenge_monster = GetChallengeMonsterInfo();
				if (challenge_monster == null)
					yield break;

				yield return GameApp.instance.network.ScChallengeEnd(battle_context.GetCurrentScore(), challenge_monster.GetLevel(), resultData);
				if (resultData.GetString("result") != "ok")
					yield break;

				CharData my_data = GameApp.instance.network.GetUserData().GetMyData();
				if (my_data == null)
					yield break;
				ItemData item_data = my_data.GetItemData();
				if (item_data == null)
					yield break;

				// reward_xp, reward_cash and reward_items are not changed below, so they reach the
				// result panel as zero and empty.
				int score = resultData.GetInt("score");
				int best_score = resultData.GetInt("best_score");
				int gold = resultData.GetInt("gold");
				int reward_xp = 0;
				int reward_cash = 0;

				// The difference between the mission count after ScChallengeEnd and the count read
				// before it.
				current_mission_count = GameApp.instance.network.GetUserData().GetMissionData().GetMissionCount() - current_mission_count;

				int best_score_gold = 0;
				int best_score_cash = 0;
				int best_score_friendship = 0;
				List<ItemInfo> reward_items = new List<ItemInfo>();
				List<ItemInfo> best_score_reward_items = new List<ItemInfo>();

				// Best-score rewards are read only when the grade changed. Otherwise they stay
				// zero and an empty list.
				if (resultData.GetBool("grade_updated"))
				{
					List<object> reward_item_list = resultData.GetArray("reward_item_count_to_best_score");
					best_score_gold = resultData.GetInt("gold_to_best_score");
					best_score_cash = resultData.GetInt("cash_to_best_score");
					best_score_friendship = resultData.GetInt("friendship_point_to_best_score");
					// Each entry is cast to JsonDic. An item uid that is not in the player's item
					// data is logged and skipped, so the list can be shorter than the response
					// array.
					foreach (JsonDic item_count in reward_item_list)
					{
						long uid = item_count.GetLong("item_uid");
						ItemInfo item_info = item_data.GetItemInfo(uid);
						if (item_info == null)
						{
							Debug.LogError("item not found.");
							continue;
						}
						int count = item_count.GetInt("count");
						// A new ItemInfo is built from the owned item plus the rewarded count.
						ItemInfo reward_item_info = new ItemInfo();
						reward_item_info.Set(item_info, count);
						best_score_reward_items.Add(reward_item_info);
					}
				}

				// The same dictionary is emptied and reused for the mission reward request.
				resultData.Clear();
				yield return GameApp.instance.network.ScStageRewardByMission(resultData);

				// The panel gets the monster level minus one; a level 5 monster shows 4.
				int challenge_level = challenge_monster.GetLevel() - 1;
				UI_BattleResult.instance.result_challenge.SetRewardInfo(challenge_id, mission_target_value, score, best_score, next_floor, challenge_level, gold, reward_xp, reward_cash,
					best_score_gold, best_score_cash, best_score_friendship, reward_items.ToArray(), best_score_reward_items.ToArray(), current_mission_count);

				// This overload takes the challenge id first, then "win", the auto flag, turns,
				// monster level, score, raw gold, gold as int and lose gold.
				SandBoxTable req_table = SandBoxTableMaker.UpdatePurchasableData(challenge_id, "win", UI_SelectBattleEnv.instance.IsAutoSelect, GetBattleTurnAllCount(), challenge_monster.GetLevel(), score,
					battle_context.GetGold(), (int)battle_context.GetGold(), (int)battle_context.GetGoldLose(), UI_SelectSkill.instance.GetPlayedGuardian(), battle_context.GetRewardItemList());
				NetworkAsyncRequestDispatcher.Instance().RequestUpdateDB(game_user, req_table);
			}

			/// <summary>
			/// Runs the give-up exit and branches on the battle type; it does nothing unless bLeave
			/// is true. It puts the time scale back to 1 so that later waits and UI run at normal
			/// speed, and stops the music before the give-up sound.
			/// </summary>
			private IEnumerator Start_EndBattle_GiveUp(bool bLeave)
			{
				if (!bLeave)
					yield break;

				Time.timeScale = 1f;
				BGMModule.Stop(0.1f);
				SoundEffectModule.PlayFromResources("audio_common/effect_battle_area_field_give_up", 0f);

				// Challenge and raid go through the same end sequence as a win: after it a raid
				// returns to town and a challenge shows the result screen with 0.
				if (battle_context.CurrentBattleType == BattleType_Type.Challenge || battle_context.CurrentBattleType == BattleType_Type.Raid)
				{
					step = Step.EndBattle;
					UI_FieldCondition.instance.Hide();
					UI_SelectSkill.instance.Hide();
					UI_MultiMonsterCondition.instance.Hide();
					UI_MonsterCondition.instance.Hide();

					SetEndBattleView(true);
					yield return StartCoroutine(Start_EndBattle_PreWork());
					yield return StartCoroutine(Start_EndBattle_AfterWin());

					if (battle_context.CurrentBattleType == BattleType_Type.Raid)
						yield return End_EndBattle(EndBattleType.Town);
					else
						UI_BattleResult.instance.Show(0);
				}
				else if (battle_context.CurrentBattleType == BattleType_Type.Replay_Challenge)
				{
					step = Step.EndBattle;
					UI_FieldCondition.instance.Hide();
					UI_SelectSkill.instance.Hide();
					UI_MultiMonsterCondition.instance.Hide();
					UI_MonsterCondition.instance.Hide();

					// A replayed challenge skips any result and goes straight back to the
					// challenge scene.
					EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Challenge);
				}
				else if (battle_context.CurrentBattleType == BattleType_Type.PVP || battle_context.CurrentBattleType == BattleType_Type.Replay_PVP || battle_context.CurrentBattleType == BattleType_Type.FriendBattle)
				{
					step = Step.EndBattle;
					UI_FieldCondition.instance.Hide();
					UI_SelectSkill.instance.Hide();
					UI_MultiMonsterCondition.instance.Hide();
					UI_MonsterCondition.instance.Hide();

					if (battle_context.CurrentBattleType == BattleType_Type.PVP || battle_context.CurrentBattleType == BattleType_Type.Replay_PVP || battle_context.CurrentBattleType == BattleType_Type.FriendBattle)
						UI_FieldCondition_OpponentPC.instance_opponent_pc.Hide();

					// A friend battle, or a PvP replay started outside PvP (ReplayInPvp false),
					// goes to the square. Any other PvP replay goes to the pub with no server
					// call.
					if (battle_context.CurrentBattleType == BattleType_Type.FriendBattle || (battle_context.CurrentBattleType == BattleType_Type.Replay_PVP && UI_PvP2.ReplayInPvp == false))
					{
						EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Square);
					}
					else if (battle_context.CurrentBattleType == BattleType_Type.Replay_PVP)
					{
						EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Pub);
					}
					else
					{
						// A live PvP sends its battle result first, then leaves for the pub and
						// records an abandon.
						JsonDic resultData = new JsonDic();
						yield return GameApp.instance.network.ScPVPSendBattleResult(resultData);

						EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Pub);
						// 포기
						string game_mode = "new_pvp";
						// The HP value passed is the sum of full-HP and not-full-HP monster
						// totals.
						SandBoxTable req_table_abandon = SandBoxTableMaker.UpdatePurchasableData(game_mode, "abandon", UI_SelectBattleEnv.instance.IsAutoSelect, GetBattleTurnAllCount(), battle_context.monsters_hp_full_sum + battle_context.monsters_hp_not_full_sum, 0, 0, UI_SelectSkill.instance.GetPlayedGuardian(), null);
						NetworkAsyncRequestDispatcher.Instance().RequestUpdateDB(game_user, req_table_abandon);
					}
				}
				else
				{
					// All other types (normal, event and so on) call CsStageEnd. An event battle
					// returns to the event scene.
					step = Step.EndBattle;

					// The ref map is read before the network wait and used later for the abandon
					// record.
					RefMap_Record current_refmap = GetRefMap();
					JsonDic resultData = new JsonDic();
					if (battle_context.CurrentBattleType == BattleType_Type.Event)
					{
						yield return GameApp.instance.network.CsStageEnd(resultData);

						EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Event);
					}
					else
					{
						yield return GameApp.instance.network.CsStageEnd(resultData);

						QuestInfo quest_info = Main_GameEvent.GetInstance().GetQuest(1);
						// When quest 1 is ready, the tip becomes open_quest only if the current
						// tip is nothing or open_shop, so any other pending tip is kept, and the
						// player goes to the square. Otherwise they go to the map.
						if (quest_info != null && quest_info.IsReady())
						{
							UIProcessTip process_tip = GameApp.instance.network.GetUserData().GetUIProcessTip();
							if (process_tip == UIProcessTip.nothing || process_tip == UIProcessTip.open_shop)
								GameApp.instance.network.GetUserData().SetUIProcessTip(UIProcessTip.open_quest);

							EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Square);
						}
						else
						{
							EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Map);
						}
					}

					SandBoxTable req_table = SandBoxTableMaker.UpdatePurchasableData(current_refmap, UI_SelectBattleEnv.instance.IsAutoSelect, "abandon", cur_sequence_index, GetBattleTurnAllCount(), 0, 0, 0, UI_SelectSkill.instance.GetPlayedGuardian(), null);
					NetworkAsyncRequestDispatcher.Instance().RequestUpdateDB(game_user, req_table);
				}
			}

			/// <summary>
			/// Hides the battle UI and gets a win result: raid and challenge set "ok" locally,
			/// other types ask CsStageWin. On "ok" it plays the victory, runs the end sequence and
			/// shows the result screen. On any other result it shows an error popup. Both paths set
			/// step to EndBattle at the end.
			/// </summary>
			private IEnumerator Do_EndBattle_Win()
			{
				UI_FieldCondition.instance.Hide();
				UI_SelectSkill.instance.Hide();
				UI_MultiMonsterCondition.instance.Hide();
				UI_MonsterCondition.instance.Hide();

				if (battle_context.CurrentBattleType == BattleType_Type.PVP || battle_context.CurrentBattleType == BattleType_Type.Replay_PVP || battle_context.CurrentBattleType == BattleType_Type.FriendBattle)
					UI_FieldCondition_OpponentPC.instance_opponent_pc.Hide();

				CharData mainPC_char_data = FieldControl.instance.GetMainPC().char_data;
				// The open_shop tip is set only if a new shop exists and is open.
				if (mainPC_char_data.GetShopData().GetNewShop() != null)
				{
					if (mainPC_char_data.GetShopData().GetNewShop().isOpend())
						GameApp.instance.network.GetUserData().SetUIProcessTip(UIProcessTip.open_shop);
				}

				JsonDic resultData = new JsonDic();
				// Raid and challenge skip CsStageWin here; they report to the server in
				// Do_EndBattle_Raid and Do_EndBattle_Challenge.
				if (raid_monster || battle_context.CurrentBattleType == BattleType_Type.Challenge)
				{
					resultData.Add("result", "ok");
				}
				else
				{
					MAT_Control.instance.WriteEvent_StageClear(GetRefMap());
					// The shop revision is saved before the win call. If it differs afterward, the
					// result screen gets the new package id; otherwise it gets 0.
					int shop_revision = game_user.GetShopInfo().revision;
					yield return GameApp.instance.network.CsStageWin(GetBattleTurnAllCount(), 0, resultData);

					if (resultData.GetString("result") == "ok")
					{
						// Only map types 2 and 3 take the trophy count from the response. Other
						// types keep whatever current_trophy_count already holds.
						if (GetRefMap().map_type == 2 || GetRefMap().map_type == 3)
						{
							current_trophy_count = resultData.GetInt("stage_trophy_count");
							FieldControl.instance.battle_context.SetTrophyCount(current_trophy_count);
						}

						SandBoxTable req_table = SandBoxTableMaker.UpdatePurchasableData(GetRefMap(), UI_SelectBattleEnv.instance.IsAutoSelect, "win", cur_sequence_index, GetBattleTurnAllCount(), (int)(battle_context.GetGoldSumWinLose() - battle_context.GetGoldSumLose()), (int)battle_context.GetGold(), current_trophy_count, UI_SelectSkill.instance.GetPlayedGuardian(), battle_context.GetRewardItemList());
						NetworkAsyncRequestDispatcher.Instance().RequestUpdateDB(game_user, req_table);

						// The expedition flag is 1 when the response has the expedition array,
						// else 0.
						List<object> expedition_mission = resultData.GetArray("user_guardian_expedition_mission");
						if (expedition_mission != null)
							UI_BattleResult.instance.SetExpeditionInfo(1);
						else
							UI_BattleResult.instance.SetExpeditionInfo(0);

						if (shop_revision != game_user.GetShopInfo().revision)
							UI_BattleResult.instance.SetNewPackageShop((int)game_user.GetShopInfo().new_package_id);
						else
							UI_BattleResult.instance.SetNewPackageShop(0);
					}
				}

				if (resultData.GetString("result") == "ok")
				{
					GarriNexEvent.OnStageFinished(battle_context.CurrentBattleType, GetRefMap(), "Clear");
					// The format gives a label like "S000012.A3.stg07" for season 12, floor 3,
					// stage 7.
					GarriNexEvent.OnGoldChanged(ContentsType.Battle, string.Format("S{0:000000}.A{1:0}.stg{2:00}", GetRefMap().season_id, GetRefMap().floor, GetRefMap().stage), (int)battle_context.GetGold());

					cur_pc.Start_Victory();
					// Guardians past the number of victory poses are left out. Each posed guardian
					// gets a delay of IntRandom(0, 10) tenths of a second.
					for (int i = 0; i < guardians.Length; ++i)
					{
						if (i < cur_pc.victory_guardian_poses.Length)
						{
							FieldGuardian guardian = guardians[i];
							guardian.Start_Victory(cur_pc.victory_guardian_poses[i], TelteLor.Util.IntRandom(0, 10) * 0.1f);
						}
					}

					yield return StartCoroutine(Start_EndBattle_PreWork());
					yield return StartCoroutine(Start_EndBattle_AfterWin());

					// An extra 0.7 s wait happens while the quest button is visible.
					if (UI_QuestProcess.instance.btn_open.gameObject.activeSelf)
						yield return new WaitForSeconds(0.7f);

					// Only Normal battles pass the server's "intruded" value to the result screen;
					// all others pass 0.
					if (battle_context.CurrentBattleType == BattleType_Type.Normal)
					{
						int intruded = resultData.GetInt("intruded");
						UI_BattleResult.instance.Show(intruded);
					}
					else
					{
						UI_BattleResult.instance.Show(0);
					}

					object image_url = string.Empty;
					// The reward image shows only when the response has the key, and its value is
					// cast to string.
					if (resultData.TryGetValue("image_url_for_new_user_event", out image_url))
						UI_HSPCGP_RewardImage.instance.Show((string)image_url);
				}
				else
				{
					Popup.UI_Popup.Spawn_InternalError(resultData.GetString("result"));
				}

				step = Step.EndBattle;
			}

			/// <summary>
			/// Hides the chat window, then leaves for a scene or starts a replay according to type.
			/// A Map exit picks the challenge, event or map scene by battle type and then sets the
			/// open_map tip. Replay waits until _StartReplay finishes. Any other type only hides
			/// the chat.
			/// </summary>
			public IEnumerator End_EndBattle(EndBattleType type)
			{
				UI_Chat.instance.HideChatWnd();
				switch (type)
				{
					case EndBattleType.Town:
						EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Square);
						break;
					case EndBattleType.Map:
						if (battle_context.CurrentBattleType == BattleType_Type.Challenge || battle_context.CurrentBattleType == BattleType_Type.Replay_Challenge)
							EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Challenge);
						else if (battle_context.CurrentBattleType == BattleType_Type.Event)
							EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Event);
						else
							EnterToMain.Spawn(first_pass_release_objects, battle_mode_index, SceneChangeHint.MoveToMain_Map);

						GameApp.instance.network.GetUserData().SetUIProcessTip(UIProcessTip.open_map);
						break;
					case EndBattleType.Replay:
						yield return StartCoroutine(_StartReplay());
						break;
				}
			}

			/// <summary>
			/// Loads the player model at pc_pos, after showing the localized loading text if
			/// EnterToField exists. If loading returns no object it exits and leaves cur_pc
			/// unchanged. On success cur_pc and main_pc both point to the new FieldPC, which is
			/// linked to the character data and the camera, and one frame passes before the method
			/// ends.
			/// </summary>
			private IEnumerator Start_CreatePC(string text_id)
			{
				if (EnterToField.instance != null)
					EnterToField.instance.SetText(TelteLor.UI.MultiLangTable.GetString(text_id));

				PCData pc_info = battle_context.pc_info.GetPCData();
				CharData pc_data = pc_info.GetCharData();
				// The character data's own ToArray output is passed back into SetData with index 1
				// before the model is built.
				pc_data.SetData(1, pc_info.GetCharData().ToArray());

				AssetLoadResult load_result = new AssetLoadResult();
				yield return StartCoroutine(FieldPC.CreateModel(pc_data, pc_pos, Vector3.zero, load_result, 1));

				if (load_result.obj_result == null)
					yield break;

				GameObject pc_object = (GameObject)load_result.obj_result;
				cur_pc = pc_object.GetComponent<FieldPC>();
				main_pc = cur_pc;
				pc_data.SetFieldPC(cur_pc);
				FieldCamera.instance.SetPC(cur_pc);
				yield return null;
			}
		}
	}
}
