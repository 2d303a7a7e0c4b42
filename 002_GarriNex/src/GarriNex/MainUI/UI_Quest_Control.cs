/*
 * Drives the single action button on a quest detail item: each Setup overload labels and shows the
 * button from the quest's state, and OnBtnClick carries out that action when pressed. Three kinds
 * of quest reach it: a main quest, a SubQuestMission or a SubMissionQuest. The click handler
 * checks sqm first, then sub_mission_quest, and otherwise treats the item as a main quest through
 * qmd. Depending on state, a click sends an accept request, claims rewards through one or two
 * server calls, or hides the quest window and sends the player to the target map or town section.
 * Server calls run inside TelteLor.InputModule LayerUp/LayerDown pairs, and most paths end with
 * UI_Quest.instance.Hide.
 */
using UnityEngine;
using System.Collections;
using GarriNex.Field;

namespace GarriNex.MainUI
{
	public class UI_Quest_Control : UI_Quest_ItemBase
	{
		public TelteLor.UI.ButtonControl btn;
		public TelteLor.UI.TextLabel btn_text;
		public TelteLor.UI.MeshSprite quest_icon;

		/// <summary>
		/// Set through SetTutorialCallback. It is invoked with 1 and then cleared only after a main
		/// quest is cleared outside confirm mode, so it fires at most once per assignment.
		/// </summary>
		UI_Tutorial_Actor tutorial_callback;

		public void Awake()
		{
			// Links the button to OnBtnClick by its name as a string, so renaming that method
			// needs this string changed too.
			btn.SetCallback(gameObject, "OnBtnClick");
		}

		/// <summary>
		/// The label is picked from three states: IsAccepted() false gives accept, AreGoalsReached() true gives
		/// reward, and anything else gives go-to-target with the icon hidden. It returns true
		/// whatever the base setup returned.
		/// </summary>
		public override bool Setup(GarriNex.SandBox.RefQuestMain.RefQuestMain_Record ref_quest, A.MainQuest quest_data)
		{
			bool ret = base.Setup(ref_quest, quest_data);

			// Reset to visible on every Setup because the go-to-target branch hides it, and a
			// reused item would otherwise keep a hidden icon.
			quest_icon.gameObject.SetActive(true);

			if(!quest_data.IsAccepted())
			{
				btn.gameObject.SetActive(true);
				btn_text.SetText(TelteLor.UI.MultiLangTable.GetString("TOWN_QUEST_ACCEPT"));
			}
			else if(quest_data.AreGoalsReached())
			{
				btn.gameObject.SetActive(true);
				btn_text.SetText(TelteLor.UI.MultiLangTable.GetString("TOWN_QUEST_REWARD"));
			}
			else
			{
				if(quest_data.IsAccepted() && !quest_data.AreGoalsReached())
				{
					btn.gameObject.SetActive(true);
					quest_icon.gameObject.SetActive(false);
					btn_text.SetText(TelteLor.UI.MultiLangTable.GetString("SUB_QEUST_GO_TARGET"));
				}
				else
				{
					btn.gameObject.SetActive(false);
				}
			}

			return true;
		}

		/// <summary>
		/// Reads the same three states from raw fields. accepted equal to 0 asks to accept.
		/// current_count at or above goal_count offers the reward, for example 5 of 5. Anything
		/// else, such as 3 of 5, shows go-to-target with the icon hidden. Always returns true.
		/// </summary>
		public override bool Setup(GarriNex.SandBox.SubQuestMission sqm)
		{
			base.Setup(sqm);

			quest_icon.gameObject.SetActive(true);

			if(sqm.accepted == 0)
			{
				btn.gameObject.SetActive(true);
				btn_text.SetText(TelteLor.UI.MultiLangTable.GetString("TOWN_QUEST_ACCEPT"));
			}
			else if(sqm.current_count >= sqm.goal_count)
			{
				btn.gameObject.SetActive(true);
				btn_text.SetText(TelteLor.UI.MultiLangTable.GetString("TOWN_QUEST_REWARD"));
			}
			else
			{
				btn.gameObject.SetActive(true);
				quest_icon.gameObject.SetActive(false);
				btn_text.SetText(TelteLor.UI.MultiLangTable.GetString("SUB_QEUST_GO_TARGET"));
			}

			return true;
		}
	    
		/// <summary>
		/// Same decision as the SubQuestMission overload, applied to a SubMissionQuest.
		/// </summary>
		public override bool Setup(GarriNex.SandBox.SubMissionQuest sub_mission_quest)
		{
		    bool ret = base.Setup(sub_mission_quest);

			quest_icon.gameObject.SetActive(true);

			if(sub_mission_quest.accepted == 0)
			{
				btn.gameObject.SetActive(true);
				btn_text.SetText(TelteLor.UI.MultiLangTable.GetString("TOWN_QUEST_ACCEPT"));
			}
			else if(sub_mission_quest.current_count >= sub_mission_quest.goal_count)
			{
				btn.gameObject.SetActive(true);
				btn_text.SetText(TelteLor.UI.MultiLangTable.GetString("TOWN_QUEST_REWARD"));
			}
			else
			{
				btn.gameObject.SetActive(true);
				quest_icon.gameObject.SetActive(false);
				btn_text.SetText(TelteLor.UI.MultiLangTable.GetString("SUB_QEUST_GO_TARGET"));
			}

			return true;
		}

		/// <summary>
		/// Only stores the actor. OnBtnClick calls it after a main quest clear, and only when
		/// confirm mode is off.
		/// </summary>
		public void SetTutorialCallback(UI_Tutorial_Actor tc)
		{
			tutorial_callback = tc;
		}

		//--------------------------------------------------------------
		// 버튼 콜백
		//--------------------------------------------------------------
		IEnumerator OnBtnClick(TelteLor.UI.ButtonControl b)
		{
			// Hiding the button first keeps another tap from starting a second run while requests
			// are pending. Only the missing-reward-selection path shows it again.
			btn.gameObject.SetActive(false);

			// sqm takes precedence over sub_mission_quest, and qmd is used only when both are
			// null.
			if(sqm != null)
			{
				// Only an accepted value of exactly 1 leads to reward or travel. Every other value
				// takes the accept-request branch.
				if(sqm.accepted == 1)
				{
					if(sqm.current_count >= sqm.goal_count)
					{
						// 보상 받아야함
						TelteLor.InputModule.LayerUp();
						// Key for UI_QuestProcess.DeleteConfirm. It is built from three fields
						// joined by colons, so mission_type 21, map_ref_id 5 and target_ref_id 3
						// give "21:5:3".
						string complete_kind_id = string.Format("{0}:{1}:{2}", sqm.mission_type, sqm.map_ref_id, sqm.target_ref_id);

						TelteLor.MiniJSON.JsonDic api_sub_reward_result = new TelteLor.MiniJSON.JsonDic();
						// The request fills api_sub_reward_result, and only its "result" entry is
						// checked afterwards.
						yield return A.GameServerClient.GetInstance().GetSubQuestMissionReward(sqm.slot_index, api_sub_reward_result);
						bool new_potion = false;
						// On any result other than "ok", nothing is deleted and new_potion stays
						// false. The window then just closes, with no popup and no error message.
						if(api_sub_reward_result.GetString("result") == "ok")
						{
							UI_QuestProcess.instance.DeleteConfirm(complete_kind_id);
							A.SubQuestMissionProgress sssr = A.GameServerClient.GetInstance().GetSession().GetSubQuestMission();
							// Read from the session after the first request has finished. The
							// second, complete-reward request is sent only when sln is 0 and sll
							// is at least slm.
							if(sssr.sln == 0 && sssr.sll >= sssr.slm)
							{
								// All three counters are locked before the complete-reward
								// request. On success, the counter matching the granted type stays
								// locked and the others are unlocked. On failure, all three are
								// unlocked.
								UI_MoneyInfo.instance.coin.Lock();
								UI_MoneyInfo.instance.cash.Lock();
								UI_MoneyInfo.instance.friendship_point.Lock();
								
								bool lock_coin_ui_refresh = true;
								bool lock_cash_ui_refresh = true;
								bool lock_fp_ui_refresh = true;
								
								// 보상 받는 api 호출
								api_sub_reward_result.Clear();
								// The dictionary was cleared just before this call, so the check
								// below reads only this request's result and not the earlier "ok".
								yield return A.GameServerClient.GetInstance().GetSubQuestMissionCompleteReward(api_sub_reward_result);
								// 자동 보상이 로드까지 끝난 시점에서 계산해서 팝업표시 리스트에 넣어야 한다.

								if(api_sub_reward_result.GetString("result") == "ok")
								{
									// Types 30 and 10 also raise change events with
									// ContentsType.SubQuest and an empty id. Type 70 only adds to
									// the popup. Type 50 builds a GameItem from slp and slq. Any
									// other value adds nothing but still reaches the unlock step.
									switch(sssr.slo)
									{
									case 30:	// 젬
										lock_cash_ui_refresh = false;
										GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(sssr.slo, sssr.slq);
										GarriNexEvent.OnRubyChanged(ContentsType.SubQuest, string.Empty, sssr.slq);
										break;
									case 10:	// 골드
										lock_coin_ui_refresh = false;
										GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(sssr.slo, sssr.slq);
										GarriNexEvent.OnGoldChanged(ContentsType.SubQuest, string.Empty, sssr.slq);
										break;
									case 70:	// FP
										lock_fp_ui_refresh = false;
										GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(sssr.slo, sssr.slq);
										break;
									case 50:	// 포션
										A.GameItem new_potion_data = new A.GameItem();
										new_potion_data.SetRefIdAndCount(sssr.slp, sssr.slq);
										GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(new_potion_data);
										break;
									}

									// Each flag is still true unless its type was granted, so
									// exactly one counter stays locked after a matching reward, or
									// none after an unlisted type.
									if(lock_coin_ui_refresh)
									{
										UI_MoneyInfo.instance.coin.Unlock();
									}
									if(lock_cash_ui_refresh)
									{
										UI_MoneyInfo.instance.cash.Unlock();
									}
									if(lock_fp_ui_refresh)
									{
										UI_MoneyInfo.instance.friendship_point.Unlock();
									}

									new_potion = true; // 포션 메세지는 별개로 보여줘야 한다.(코인,젬 등은 항상 있으므로 새로운 포션 보상만 표시하기 위해)
								}
								else
								{
									UI_MoneyInfo.instance.coin.Unlock();
									UI_MoneyInfo.instance.cash.Unlock();
									UI_MoneyInfo.instance.friendship_point.Unlock();
								}
							}
						}
						// Lowered after all requests whatever their results, pairing the LayerUp
						// raised before the first reward request.
						TelteLor.InputModule.LayerDown();

						UI_Quest.instance.Hide();

						// 새로운 포션 보상일때 보상 팝업창을 보여준다.
						if(new_potion)
						{
							// Reached only when both reward requests returned "ok", since
							// new_potion is set solely inside the complete-reward success branch.
							GarriNex.Popup.UI_Popup_CommonReward.instance.Show(GarriNex.Popup.UI_Popup_CommonReward.ShowType.MainUI,
							                                                       TelteLor.UI.MultiLangTable.GetString("UI_POPUP_COMMON_REWARD_TITLE_2"));
						}
					}
					else
					{
						// 목표까지 이동시킨다.
						UI_Quest.instance.from_sub_quest = false;
						// 처음에 목표로 이동하도록 콘텐츠 오픈을 시킨다.
						switch(sqm.mission_type)
						{
						// The first switch only opens content through ChangeProcessTip. The move itself happens
						// in the second switch, after Hide. Mission types 1 to 3 open the map, and
						// type 21 chooses by target_ref_id 1 to 8. Other values open nothing.
						case 1:
						case 2:
						case 3:
							A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_map);
							break;
						case 21:
							// Targets 2, 7 and 8 share open_guardian, and target 6 uses open_map
							// like the map missions.
							switch(sqm.target_ref_id)
							{
							case 1:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_enchant);
								break;
							case 2:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_guardian);
								break;
							case 3:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_challenge);
								break;
							case 4:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_pvp);
								break;
							case 5:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_expedition);
								break;
							case 6:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_map);
								break;
							case 7:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_guardian);
								break;
							case 8:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_guardian);
								break;
							}
							break;
						}

						UI_Quest.instance.Hide();

						switch(sqm.mission_type)
						{
						case 1: // 몬스터 처치
						case 2: // 아이템 획득
						case 3: // 탐험
							UI_Stage_Normal.instance.Show(false);
							// The map's season and floor are always shown. Deck selection opens
							// directly only when IsMapOpen(ref_id) is true for that map.
							GarriNex.SandBox.RefMap.RefMap_Record stg_map = SandBox.RefMap.GetInstance().GetMap(sqm.map_ref_id);
							UI_Stage_Normal.instance.SetShowMap(stg_map.season_id, stg_map.floor);
							if(A.GameServerClient.GetInstance().GetSession().GetStageProgress().IsMapOpen(stg_map.ref_id))
							{
								// 바로 출격!
								UI_Stage_Deck_Select.instance.Show(stg_map, A.OfflineGameMode.Normal);
							}
							break;
						case 21:
							// Type 21 closes an open stage screen before moving, so the town
							// background is visible when it scrolls.
							if(UI_Stage_Normal.instance.gameObject.activeSelf)
							{
								UI_Stage_Normal.instance.Hide();
							}
							// Targets 2, 7 and 8 all move to SectionPos.Dock. Target 6 shows the
							// stage screen with true instead of moving the background. Targets
							// outside 1 to 8 leave the view unchanged.
							switch(sqm.target_ref_id)
							{
							case 1: // 대장간
								BgManager.instance.MoveToTarget(SectionPos.Blacksmith);
								break;
							case 2: // 태권도장
								BgManager.instance.MoveToTarget(SectionPos.Dock);
								break;
							case 3: // 던전
								BgManager.instance.MoveToTarget(SectionPos.Sky);
								break;
							case 4: // 투기장
								BgManager.instance.MoveToTarget(SectionPos.Pub);
								break;
							case 5: // 원원
								BgManager.instance.MoveToTarget(SectionPos.House);
								break;
							case 6: // 탐험
								UI_Stage_Normal.instance.Show(true);
								break;
							case 7: // 수호영웅
								BgManager.instance.MoveToTarget(SectionPos.Dock);
								break;
							case 8: // 마탑
								BgManager.instance.MoveToTarget(SectionPos.Dock);
								break;
							}
							break;
						}
					}
				}
				else
				{
					// Accept path: the window is hidden whatever the outcome, and an error popup
					// with the returned result follows only when it is not "ok".
					TelteLor.InputModule.LayerUp();
					TelteLor.MiniJSON.JsonDic api_sub_result = new TelteLor.MiniJSON.JsonDic();
					yield return A.GameServerClient.GetInstance().AcceptSubQuestMission(sqm.slot_index, api_sub_result);
					
					TelteLor.InputModule.LayerDown();
					UI_Quest.instance.Hide();
					

					if(api_sub_result.GetString("result") != "ok")
					{
						GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(api_sub_result.GetString("result"));
					}
				}
			}
			else if(sub_mission_quest != null)
			{
				// Same flow as the sqm branch, using GetSubMissionQuestReward, GetSubMissionQuestCompleteReward and AcceptSubMissionQuest as the requests.
				if(sub_mission_quest.accepted == 1)
				{
					if(sub_mission_quest.current_count >= sub_mission_quest.goal_count)
					{
						// 보상 받아야함
						TelteLor.InputModule.LayerUp();
						string complete_kind_id = string.Format("{0}:{1}:{2}", sub_mission_quest.mission_type, sub_mission_quest.map_ref_id, sub_mission_quest.target_ref_id);

						TelteLor.MiniJSON.JsonDic api_sub_reward_result = new TelteLor.MiniJSON.JsonDic();
						yield return A.GameServerClient.GetInstance().GetSubMissionQuestReward(sub_mission_quest.slot_index, api_sub_reward_result);
						bool new_potion = false;
						if(api_sub_reward_result.GetString("result") == "ok")
						{
							UI_QuestProcess.instance.DeleteConfirm(complete_kind_id);
							// Uses the session's SubMissionQuest progress, gated on skw being 0
							// and sku being at least skv.
							A.SubQuestMissionProgress smsr = A.GameServerClient.GetInstance().GetSession().GetSubMissionQuest();
							if(smsr.skw == 0 && smsr.sku >= smsr.skv)
							{
								UI_MoneyInfo.instance.coin.Lock();
								UI_MoneyInfo.instance.cash.Lock();
								UI_MoneyInfo.instance.friendship_point.Lock();
								
								bool lock_coin_ui_refresh = true;
								bool lock_cash_ui_refresh = true;
								bool lock_fp_ui_refresh = true;
								
								// Copied into locals before GetSubMissionQuestCompleteReward runs,
								// so the switch below uses the values as they stood before that
								// request.
								int potion_type = smsr.skx;
								int potion_count = smsr.skz;
								int potion_ref_id = smsr.sky;

								// 보상 받는 api 호출
								api_sub_reward_result.Clear();
								yield return A.GameServerClient.GetInstance().GetSubMissionQuestCompleteReward(api_sub_reward_result);
								// 자동 보상이 로드까지 끝난 시점에서 계산해서 팝업표시 리스트에 넣어야 한다.
								if(api_sub_reward_result.GetString("result") == "ok")
								{
									// Same cases as the sqm branch, driven by the value copied
									// from skx, with the count from skz and the item ref id from
									// sky.
									switch(potion_type)
									{
									case 30:	// 젬
										lock_cash_ui_refresh = false;
										GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(potion_type, potion_count);
										GarriNexEvent.OnRubyChanged(ContentsType.SubQuest, string.Empty, potion_count);
										break;
									case 10:	// 골드
										lock_coin_ui_refresh = false;
										GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(potion_type, potion_count);
										GarriNexEvent.OnGoldChanged(ContentsType.SubQuest, string.Empty, potion_count);
										break;
									case 70:	// FP
										lock_fp_ui_refresh = false;
										GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(potion_type, potion_count);
										break;
									case 50:	// 포션
										A.GameItem new_potion_data = new A.GameItem();
										new_potion_data.SetRefIdAndCount(potion_ref_id, potion_count);
										GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(new_potion_data);
										break;
									}

									if(lock_coin_ui_refresh)
									{
										UI_MoneyInfo.instance.coin.Unlock();
									}
									if(lock_cash_ui_refresh)
									{
										UI_MoneyInfo.instance.cash.Unlock();
									}
									if(lock_fp_ui_refresh)
									{
										UI_MoneyInfo.instance.friendship_point.Unlock();
									}

									new_potion = true; // 포션 메세지는 별개로 보여줘야 한다.(코인,젬 등은 항상 있으므로 새로운 포션 보상만 표시하기 위해)
								}
								else
								{
									UI_MoneyInfo.instance.coin.Unlock();
									UI_MoneyInfo.instance.cash.Unlock();
									UI_MoneyInfo.instance.friendship_point.Unlock();
								}
							}
						}
						// Lowered unconditionally, as in the sqm branch, before the window closes.
						TelteLor.InputModule.LayerDown();
						
						UI_Quest.instance.Hide();

						// 새로운 포션 보상일때 보상 팝업창을 보여준다.
						if(new_potion)
						{
							GarriNex.Popup.UI_Popup_CommonReward.instance.Show(GarriNex.Popup.UI_Popup_CommonReward.ShowType.MainUI,
							                                                       TelteLor.UI.MultiLangTable.GetString("UI_POPUP_COMMON_REWARD_TITLE_2"));
						}
					}
					else
					{
						// 목표까지 이동시킨다.
						UI_Quest.instance.from_sub_quest = false;
						// 처음에 목표로 이동하도록 콘텐츠 오픈을 시킨다.
						switch(sub_mission_quest.mission_type)
						{
						case 1:
						case 2:
						case 3:
							A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_map);
							break;
						case 21:
							switch(sub_mission_quest.target_ref_id)
							{
							case 1:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_enchant);
								break;
							case 2:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_guardian);
								break;
							case 3:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_challenge);
								break;
							case 4:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_pvp);
								break;
							case 5:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_expedition);
								break;
							case 6:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_map);
								break;
							case 7:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_guardian);
								break;
							case 8:
								A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_guardian);
								break;
							}
							break;
						}
						
						UI_Quest.instance.Hide();
						
						switch(sub_mission_quest.mission_type)
						{
						case 1: // 몬스터 처치
						case 2: // 아이템 획득
						case 3: // 탐험
							UI_Stage_Normal.instance.Show(false);
							GarriNex.SandBox.RefMap.RefMap_Record stg_map = SandBox.RefMap.GetInstance().GetMap(sub_mission_quest.map_ref_id);
							UI_Stage_Normal.instance.SetShowMap(stg_map.season_id, stg_map.floor);
							if(A.GameServerClient.GetInstance().GetSession().GetStageProgress().IsMapOpen(stg_map.ref_id))
							{
								// 바로 출격!
								UI_Stage_Deck_Select.instance.Show(stg_map, A.OfflineGameMode.Normal);
							}
							break;
						case 21:
							if(UI_Stage_Normal.instance.gameObject.activeSelf)
							{
								UI_Stage_Normal.instance.Hide();
							}
							switch(sub_mission_quest.target_ref_id)
							{
							case 1: // 대장간
								BgManager.instance.MoveToTarget(SectionPos.Blacksmith);
								break;
							case 2: // 태권도장
								BgManager.instance.MoveToTarget(SectionPos.Dock);
								break;
							case 3: // 던전
								BgManager.instance.MoveToTarget(SectionPos.Sky);
								break;
							case 4: // 투기장
								BgManager.instance.MoveToTarget(SectionPos.Pub);
								break;
							case 5: // 원원
								BgManager.instance.MoveToTarget(SectionPos.House);
								break;
							case 6: // 탐험
								UI_Stage_Normal.instance.Show(true);
								break;
							case 7: // 수호영웅
								BgManager.instance.MoveToTarget(SectionPos.Dock);
								break;
							case 8: // 마탑
								BgManager.instance.MoveToTarget(SectionPos.Dock);
								break;
							}
							break;
						}
					}
				}
				else
				{
					TelteLor.InputModule.LayerUp();
					TelteLor.MiniJSON.JsonDic api_sub_result = new TelteLor.MiniJSON.JsonDic();
					yield return A.GameServerClient.GetInstance().AcceptSubMissionQuest(sub_mission_quest.slot_index, api_sub_result);
					
					TelteLor.InputModule.LayerDown();
					UI_Quest.instance.Hide();
					
					
					// The error popup is spawned after Hide, so it appears over the main UI rather
					// than the quest window.
					if(api_sub_result.GetString("result") != "ok")
					{
						GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(api_sub_result.GetString("result"));
					}
				}
			}
			else
			{
				// 메인 퀘스트
				if(qmd.IsAccepted() == false)
				{
					// Main-quest acceptance is keyed by quest_record.quest_ref_id.
					TelteLor.InputModule.LayerUp();
					TelteLor.MiniJSON.JsonDic api_set_acceptance_result = new TelteLor.MiniJSON.JsonDic();
					yield return A.GameServerClient.GetInstance().AcceptMainQuest(qmd.quest_record.quest_ref_id, api_set_acceptance_result);
					
					TelteLor.InputModule.LayerDown();
					
					if(api_set_acceptance_result.GetString("result") != "ok")
					{
						UI_Quest.instance.Hide();
						GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(api_set_acceptance_result.GetString("result"));
					}
					else
					{
						// Confirm mode is switched off only after a successful accept. A failed
						// accept hides the window and shows the server's result string instead.
						UI_Quest.instance.SetConfirmMode(false);
						UI_Quest.instance.Hide();
					}
				}
				else if(qmd.IsAccepted() == true && qmd.AreGoalsReached() == false)
				{
					// 목표로 이동시킨다.
					// 처음에 목표로 이동하도록 콘텐츠 오픈을 시킨다.
					A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.open_map);

					GarriNex.SandBox.RefQuestMain.RefQuestMain_Record ref_quest_main = qmd.quest_record;
					// Travel uses the first sub record's assoc_map_ref_id, so _sub_list needs at
					// least one entry, or indexing throws IndexOutOfRangeException.
					GarriNex.SandBox.RefMap.RefMap_Record stg_map = GarriNex.SandBox.RefMap.GetInstance().GetMap(ref_quest_main._sub_list[0].assoc_map_ref_id);
					
					UI_Quest.instance.Hide();

					// 맵 정보가 없으면 이동키고 팝업만 띄우자.
					if(stg_map != null)
					{
						UI_Stage_Normal.instance.Show(false);
						UI_Stage_Normal.instance.SetShowMap(stg_map.season_id, stg_map.floor);
						if(A.GameServerClient.GetInstance().GetSession().GetStageProgress().IsMapOpen(stg_map.ref_id))
						{
							// 바로 출격!
							UI_Stage_Deck_Select.instance.Show(stg_map, A.OfflineGameMode.Normal);
						}
					}
					else
					{
						// Replaces the open_map tip set above, so a quest without a map leaves no
						// open-content tip behind.
						A.GameServerClient.GetInstance().GetSession().ChangeProcessTip(GarriNex.SandBox.UIProcessTip.nothing);
					}
				}
				else
				{
					// 클리어 처리로 보낸다. 
					// 선택 아이템이 없으면 선택 아이템 팝업을 보여준다.
					int reward_selected_ref_id = 0;
					// When a choice is required, the selected slot's seq_id is sent. Otherwise
					// reward_selected_ref_id stays 0.
					if(UI_Quest.instance.MustSelectRewardItem())
					{
						UI_Quest_RewardItem_Slot selected_item_slot = UI_Quest.instance.GetSelectedItemSlot();
						if(selected_item_slot == null)
						{
							GarriNex.Popup.UI_Popup.Spawn_MustSelectRewardItem();
							btn.gameObject.SetActive(true);
							// Exits before LayerUp is raised, so no LayerDown is owed, and the
							// restored button lets the player pick an item and tap again.
							yield break;
						}
						else
						{
							reward_selected_ref_id = selected_item_slot.seq_id;
						}
					}


					// 보상을 받기전에 먼저 받을 퀘스트 정보를 백업해놓는다.
					int receive_quest_ref_id = qmd.quest_record.quest_ref_id;


					// The input layer stays raised through the clear request, the reward popup
					// wait and the list refresh loop. It is lowered only in the confirm-mode
					// handling below.
					TelteLor.InputModule.LayerUp();
					TelteLor.MiniJSON.JsonDic api_clear_result = new TelteLor.MiniJSON.JsonDic();
					// receive_quest_ref_id was captured before this request so the refresh loop
					// can tell when the list's first entry has moved on to a different quest.
					yield return A.GameServerClient.GetInstance().ClearMainQuest(qmd.quest_record.quest_ref_id, reward_selected_ref_id, api_clear_result);


					// A failed clear skips sub deletion, the popup and the completion event, and
					// goes straight to confirm-mode handling without an error popup.
					if(api_clear_result.GetString("result") == "ok")
					{
						// 받은 보상 퀘스트에 달려있던 서브퀘스트를 지워준다.
						GarriNex.SandBox.RefQuestSub.RefQuestSub_Record[] main_subs = qmd.quest_record._sub_list;
						// Each sub record's ToString result is the key passed to DeleteConfirm.
						for(int i=0; i<main_subs.Length; ++i)
						{
							GarriNex.SandBox.RefQuestSub.RefQuestSub_Record sub = main_subs[i];
							string kind_id = sub.ToString();
						    UI_QuestProcess.instance.DeleteConfirm(kind_id);
						}

						// Rewards come from the reference table by quest id, not from the server
						// result. Gold and gem also raise change events, and type 50 potions are
						// built with SetConfirmed(true).
						GarriNex.SandBox.RefQuestReward.RefQuestReward_Record[] reward_list = GarriNex.SandBox.RefQuestReward.GetRewards(qmd.quest_record.quest_ref_id);
						foreach(GarriNex.SandBox.RefQuestReward.RefQuestReward_Record reward in reward_list)
						{
							switch(reward.reward_type)
							{
							case 10: // 골드
								GarriNexEvent.OnGoldChanged(ContentsType.Quest, qmd.GetRefIdString(), reward.reward_count);
								break;
							case 30: // 보석
								GarriNexEvent.OnRubyChanged(ContentsType.Quest, qmd.GetRefIdString(), reward.reward_count);
								break;
							default:
								break;
							}

							if(reward.reward_type == 50) // 물약
							{
								A.GameItem potion_data = new A.GameItem();
								potion_data.SetRefIdAndCount(reward.reward_ref_id, reward.reward_count);
								potion_data.SetConfirmed(true);
								GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(potion_data);
							}
							else
							{
								// Every reward type other than 50, including 10 and 30, is added
								// to the popup by type and count.
								GarriNex.Popup.UI_Popup_CommonReward.instance.AddReward(reward.reward_type, reward.reward_count);
							}
						}

						// 팝업창을 보여준다.
						GarriNex.Popup.UI_Popup_CommonReward.instance.Show(GarriNex.Popup.UI_Popup_CommonReward.ShowType.QuestReward, string.Empty);

						// 보상팝업이 보여지는 상태면 보상팝업이 닫힌 후에, 그렇지 않으면 바로 처리
						if(GarriNex.Popup.UI_Popup_CommonReward.instance.gameObject.activeSelf)
						{
							// Polls once per frame while the popup object is active, so the code
							// after this loop runs only once the player has closed it.
							while(GarriNex.Popup.UI_Popup_CommonReward.instance.gameObject.activeSelf)
							{
								yield return 0;
							}
						}
						// Written only after a successful clear and after the reward popup has
						// closed, with 1 and the quest name.
						GA_GarriNexEvent.WriteEvent_CompleteContent(1, qmd.GetName());
					}

					if(UI_Quest.instance.IsConfirmMode())
					{
						// 퀘스트 리스트를 갱신해서 해당 퀘스트 정보를 갱신해서 보여주는 것이 목표이다.
						float timeout = Time.time + 8.0f; // 8초 동안은 리스트 갱신을 동작 시도시켜본다.
						bool timeout_occur = false;
						// Requires icons to have at least one entry. The loop ends as soon as the
						// first icon shows a different quest id. For example, if the list updates
						// after 0.3 seconds, three waits pass before it exits.
						while(UI_QuestList.instance.icons[0].qmd.quest_record.quest_ref_id == receive_quest_ref_id)
						{
							// 타임아웃이면 갱신만 시켜준다.
						    if (Time.time > timeout)
						    {
						        timeout_occur = true;
						        break;
						    }
							
							// Each pass asks the first icon to refresh before waiting again.
							UI_QuestList.instance.icons[0].Update();
							yield return new WaitForSeconds(0.1f);
						}
						
						TelteLor.InputModule.LayerDown();
						if(!timeout_occur)
						{
							// Reopens the window on the first list entry, which now holds the next
							// quest. After a timeout the window is only hidden.
							UI_Quest.instance.Show(UI_QuestList.instance.icons[0]);
						}
						else
						{
							UI_Quest.instance.Hide();
						}
					}
					else
					{
						TelteLor.InputModule.LayerDown();

						UI_Quest.instance.Hide();
						// 원판 튜토리얼이 마지막으로 퀘스트 클리어할때이다.
						if(tutorial_callback != null)
						{
							// Called with 1 and then nulled, so a later clear won't call it again
							// unless SetTutorialCallback is used again.
							tutorial_callback.TutorialCallback(1);
							tutorial_callback = null;
						}
					}
				}
			}
		}
	}
}
