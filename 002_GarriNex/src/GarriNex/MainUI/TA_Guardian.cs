/*
 * Runs one guided lesson in the guardian menus, chosen by a DescType. Start checks that the player
 * can do the lesson, picks one per-frame method and stores it in updator, and Update calls that
 * method every frame. Each of these methods is a state machine on the inherited step counter: it
 * waits for a panel to open or a touch to be released, points the tip guide at the next control
 * with message id desc_msg plus a small offset, and then advances. Steps that wait for a game
 * action register this actor with SetGuardianTutorialCallback, and OnCallbackFinished moves the
 * step on. The enchant, evolution and evolve-enchant aliases all name UI_GuardianEnchantV2, so
 * those flows read the same panel instance.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;

using A;
using GarriNex.Popup;

using Guardian = A.Guardian;
using GItem = A.GameItem;
using PlayerData = A.PlayerCharacter;
using UI_GuardianEnchant = GarriNex.MainUI.UI_GuardianEnchantV2;
using UI_GuardianEvolution = GarriNex.MainUI.UI_GuardianEnchantV2;
using UI_Guardian_Evolve_Enchant = GarriNex.MainUI.UI_GuardianEnchantV2;
using AffordanceWatcher = GarriNex.MainUI.AffordanceChecker;

namespace GarriNex.MainUI {
	public class TA_Guardian : UI_Tutorial_Actor {
		/// <summary>
		/// Ref id of the guardian used by the soul-stone and evolve lessons, both to check the
		/// player's data and to find slots in the guardian list.
		/// </summary>
		const int evolve_guardian_ref_id = 851021;
		/// <summary>
		/// Ref id used to find the material guardian in step 3 of desc_evolve_update.
		/// </summary>
		const int evolve_mat_guardian_ref_id = 861061;
		/// <summary>
		/// Each value selects one branch of GetResumeOffset and one update method in Start.
		/// </summary>
		public enum DescType {SoulStone, SummonCash,
			desc_guardian_piece,
			desc_rune,
			desc_evolve,
			desc_exceed,
			desc_enchant,
			desc_return,
		};

		/// <summary>
		/// Leaves desc_msg unchanged; RefreshByTutorialData can set it later.
		/// </summary>
		public TA_Guardian(DescType tp)
		{
			desc_type = tp;
		}
		/// <summary>
		/// msg_id is the base message; the steps show desc_msg plus an offset from 0 to 6.
		/// </summary>
		public TA_Guardian(DescType tp, int msg_id)
		{
			desc_type = tp;
			desc_msg = msg_id;
		}

		/// <summary>
		/// Replaces any message id given to the constructor with the record's UI string id.
		/// </summary>
		public override void RefreshByTutorialData (GarriNex.SandBox.RefTutorial.RefTutorial_Record tutorial_Data)
		{
			desc_msg = tutorial_Data.string_ui_id;
		}

		/// <summary>
		/// Returns -1 when the player's data meets this lesson's condition and 1 otherwise.
		/// desc_exceed, desc_enchant and desc_return always give 1. desc_guardian_piece has no case
		/// and reaches the final -1.
		/// </summary>
		public override int GetResumeOffset ()
		{
			PlayerData p = MainControl.instance.GetCharModel().char_data;
			switch(desc_type)
			{
			case DescType.desc_evolve:
			{
				// Gives -1 as soon as one guardian that passes IsGuardian has enough evolve
				// material. An empty list gives 1.
				List<Guardian> guardians = AffordanceChecker._user_guardians.Value;
				foreach(Guardian g in guardians)
				{
					if(Guardian.IsGuardian(g))
					{
						if(AffordanceChecker.instance.CheckGuardianEvolveMatEnough(g))
						{
							return -1;
						}
					}
				}
			}
				return 1;
			case DescType.desc_exceed:
			case DescType.desc_enchant:
			case DescType.desc_return:
				return 1;
			case DescType.SoulStone:
				// Needs both a guardian with evolve_guardian_ref_id and at least one soul stone
				// item. Start checks the same two things.
				if(p.pGuardians.GetGuardian(evolve_guardian_ref_id, 1) != null)
				{
					if(p.pInventory.getGItems((short)ITEMTYPES.REFITEMTYPE.GuardianSoulStone).Length> 0)
						return -1;
				}
				return 1;
			case DescType.desc_rune:
			{
				// A null or empty Coat list gives 1, and any Coat item gives -1.
				GItem[] gi = p.pInventory.getGItems((short)ITEMTYPES.REFITEMTYPE.Coat);
				if(gi == null || gi.Length == 0)
				{
					return 1;
				}
			}
				return -1;
			case DescType.SummonCash:
				// This check is inverted: -1 when no free guardian gacha is available. Start ends
				// the lesson when one is available.
				if(AffordanceWatcher.IsFreeGuardianGachaAvailable() == false)
				{
					return -1;
				}
				return 1;
			}
			return -1;
		}
		
		/// <summary>
		/// step is reset to 0, so the chosen update method starts at its first case. Cases that end
		/// the actor return before updator is set.
		/// </summary>
		public override void Start ()
		{
			base.Start ();
			// The background collider is enabled here because the closing ShowTipGuide call points
			// at it.
			BgManager.instance.col_guardian.enabled = true;
			PlayerData pdata = MainControl.instance.GetCharModel().char_data;
			step = 0;
			switch(desc_type)
			{
			case DescType.SoulStone:
			{
				// Both failures end the actor with the same log text, whether the guardian or the
				// stone is missing.
				if(pdata.pGuardians.GetGuardian(evolve_guardian_ref_id, 1) == null)
				{
					Debug.LogError("Tutorial - Not enough soul stone");
					EndActor();
					return;
				}
				if(pdata.pInventory.getGItems((short)ITEMTYPES.REFITEMTYPE.GuardianSoulStone).Length == 0)
				{
					Debug.LogError("Tutorial - Not enough soul stone");
					EndActor();
					return;
				}
				updator = soul_stone_upate;
			}
			break;
			case DescType.SummonCash:
			{
				// The summon button is shown before the gacha check. When a free gacha is
				// available, the view is swiped back to Square and the lesson ends.
				UI_CashSummon.instance.btn_summon_guardian.gameObject.SetActive(true);
				if(AffordanceWatcher.IsFreeGuardianGachaAvailable())
				{
					BgManager.instance.ForceSwipe(SectionPos.Square);
					Debug.LogError("less need cash");
					EndActor();
					return;
				}
				updator = cash_summon_update;
			}
			break;	
			case DescType.desc_guardian_piece:
			{
				// When the guild patch is applied, the stored new_guild_state preference is reset
				// to 0.
				if(GarriNex.SandBox.VersionConfig.IsPatchApplied("guild_system"))
				{
					PlayerPrefs.SetInt("new_guild_state", 0);
				}
				// If no notification leads to isabel, the view swipes to Square and the actor
				// ends. Otherwise the tip points at that node's button, and the method returns so
				// the generic background tip is not shown.
				var node = UI_AffordanceNotification.instance.FindSectionNotifyItem(UI_AffordanceNotification_slot.MoveToDest.isabel);
				if(node== null)
				{
					BgManager.instance.ForceSwipe(SectionPos.Square);
					Debug.LogError("can't find Makable Guardian Recipe");
					EndActor();
					return;
				}
				ButtonControl btn = node.gameObject.GetComponent<ButtonControl>() ;
				ShowTipGuide(desc_msg, btn.col);
				updator = desc_guardian_piece_update;
			}
			return;
			// desc_rune, desc_return and desc_evolve break, so they reach the background tip at
			// the end. desc_exceed and desc_enchant return with no tip, because their update
			// methods wait for the enchant panel first.
			case DescType.desc_rune:
				updator = desc_rune_update;
				break;
			case DescType.desc_return:
				updator = desc_return_update;
				break;
			case DescType.desc_evolve:
				updator = desc_evolve_update;
				break;
			case DescType.desc_exceed:
				updator = desc_exceed_update;
				return;
			case DescType.desc_enchant:
				updator = desc_enchant_update;
				return;
			}
			ShowTipGuide(BgManager.instance.col_guardian);
		}
		
		/// <summary>
		/// updator holds the method Start chose. Update relies on Start having set it.
		/// </summary>
		delegate void update_delegate();
		update_delegate updator;
		public override void Update ()
		{
			updator();
		}
		DescType desc_type;
		
		/// <summary>
		/// Shared between steps: target_slot and target_guardian in the soul-stone, evolve and
		/// return flows, recipe between steps 0 and 1 of the piece flow, and target_item between
		/// steps 0 and 3 of the rune flow.
		/// </summary>
		UI_Guardian_Item target_slot;
		Guardian target_guardian;

		GarriNex.SandBox.RefGuardianRecipe.RefGuardianRecipe_Record recipe;
		GItem target_item;
		/// <summary>
		/// Steps 0 to 12 walk through growing a guardian with soul stones. Every failure sets step
		/// to -1, which sends the flow to the default exit.
		/// </summary>
		public void soul_stone_upate()
		{
			switch(step)
			{
			case 0:
				if(IsPopupPanel_Opened(UI_GuardianBoxV2.instance) == false)
					break;
				target_slot = null;
				int max_level = 0;
				
				// Picks the highest-level guardian of evolve_guardian_ref_id that is still below
				// its max level. For levels 3, 7 and 10, each with max 10, it picks 7. max_level
				// starts at 0 and the test is strict, so a level-0 guardian is never picked, and
				// on a tie the first one found stays.
				foreach(UI_Guardian_Item itm in  UI_GuardianBoxV2.instance.guardian.FindGuardianByRefID(evolve_guardian_ref_id))
				{
					if(itm.GetGuardian().level < itm.GetGuardian().max_level )
					{
						if(max_level < itm.GetGuardian().level)
						{
							max_level = itm.GetGuardian().level;
							target_slot = itm;
						}
					}
				}
				if(target_slot != null)
				{
					UI_GuardianBoxV2.instance.guardian.SetForceScrollToTop(target_slot.owner2);
					ShowTipGuide(target_slot.col);
					step ++;
				}
				else
				{
					// With no candidate, the tip points at close with message +5, and step -1
					// waits in the default branch for the box to close.
					ShowTipGuide( desc_msg+5, UI_GuardianBoxV2.instance.btn_close.col);
					step = -1;
				}
				break;
			case 1:
				if(UI_GuardianBoxV2.instance.guardian.desc_guardian.gameObject.activeSelf)
				{
					ShowTipGuide(desc_msg, UI_GuardianBoxV2.instance.btn_guardian_growth.col);
					step ++;
				}
				break;
			case 2:
				if(IsPopupPanel_Opened(UI_GuardianEvolution.instance))
				{
					// Step 2 waits for the enchant panel and explains its first material slot.
					// Steps 3 and 4 each advance when a touch is released.
					ShowTipGuide(desc_msg+1, UI_GuardianEvolution.instance.mat_slots[0].transform);
					step ++;
				}
				break;
			case 3:
				if(InputModule.SingleTouchUp() != null)
				{
					ShowTipGuide(desc_msg+2, UI_GuardianEvolution.instance.info.slot.type_frame.transform);
					step ++;
				}
				break;
			case 4:			
				if(InputModule.SingleTouchUp() != null)
				{
					// The material is the first normal-slot guardian with the same ref id. If
					// there is none, the flow leaves through close.
					List<UI_Guardian_Item> list2 = UI_GuardianBoxV2.instance.guardian.FindGuardianByRefID(evolve_guardian_ref_id, Guardian.GuardianSlotType.kNormal);
					UI_Guardian_Item material_slot = null;
					if(list2.Count > 0) material_slot = list2[0];
					if(material_slot != null)
					{
						UI_GuardianBoxV2.instance.guardian.SetForceScrollToTop(material_slot.owner2);
						ShowTipGuide( desc_msg+3,material_slot.col);
						step ++;
					}
					else
					{
						ShowTipGuide( desc_msg+5, UI_GuardianBoxV2.instance.btn_close.col);
						step = -1;
					}
				}
				break;
			case 5:
				if(UI_GuardianBoxV2.instance.guardian.desc_guardian.gameObject.activeSelf)
				{
					ShowTipGuide( UI_GuardianBoxV2.instance.btn_select_guardian_material.col);
					step ++;
				}
				break;
			case 6:
				// Step 6 waits until slot 0 holds a guardian or a stone. It then finds the list
				// slot of the first soul stone in the inventory by its uid.
				if(UI_GuardianEvolution.instance.mat_slots[0].GetGuardian() != null
				   || UI_GuardianEvolution.instance.mat_slots[0].GetGuardianStone() != null)
				{
					PlayerData pdata = MainControl.instance.GetCharModel().char_data;
					GItem[] gis2 = pdata.pInventory.getGItems((short)ITEMTYPES.REFITEMTYPE.GuardianSoulStone);
					if(gis2.Length > 0)
					{
						UI_Guardian_Item material_slot = UI_GuardianBoxV2.instance.guardian.FindItemSlotUid(gis2[0].uid);
						if(material_slot == null)
						{
							ShowTipGuide( desc_msg+5, UI_GuardianBoxV2.instance.btn_close.col);
							step = -1;
						}
						else
						{
							UI_GuardianBoxV2.instance.guardian.SetForceScrollToTop(material_slot.owner2);
							ShowTipGuide( material_slot.col);
							step ++;
						}
					}
					else
					{
						ShowTipGuide( desc_msg+5, UI_GuardianBoxV2.instance.btn_close.col);
						step = -1;
					}
				}
				break;
			case 7:
				if(UI_GuardianBoxV2.instance.guardian.desc_etc.gameObject.activeSelf)
				{
					ShowTipGuide( UI_GuardianBoxV2.instance.btn_select_ston_material.col);
					step ++;
				}
				break;
			case 8:
				// When slot 1 is filled, the guardian is remembered and the callback is
				// registered. Step 9 does nothing until OnCallbackFinished raises step to 10.
				if(UI_GuardianEvolution.instance.mat_slots[1].GetGuardian() != null
				   || UI_GuardianEvolution.instance.mat_slots[1].GetGuardianStone() != null)
				{
					target_guardian =UI_GuardianEvolution.instance.info.slot.GetGuardian();
					ShowTipGuide( UI_GuardianEvolution.instance.btn_growth.col);
					UI_GuardianBoxV2.instance.SetGuardianTutorialCallback(this);
					step ++;
				}
				break;
			case 9:
				break;
			case 10:
				// A guardian already at max level skips step 11 (step += 2) and shows the level
				// text at once. Otherwise the user is first asked to close the panel, which step
				// 11 waits for.
				if(target_guardian.level == target_guardian.max_level)
				{
					UI_Guardian_Desc_Guardian desc = (UI_Guardian_Desc_Guardian)UI_GuardianBoxV2.instance.guardian.desc_guardian;
					if(desc.gameObject.activeSelf)
					{
						ShowTipGuide( desc_msg+4, desc.common_info.txt_level.transform );
						step+= 2;
					}
				}
				else
				{
					ShowTipGuide(UI_GuardianEvolution.instance.btn_close.col);
					step ++;
				}
				break;
			case 11:
				if(UI_GuardianEvolution.instance.gameObject.activeSelf == false)
				{
					UI_Guardian_Desc_Guardian desc = (UI_Guardian_Desc_Guardian)UI_GuardianBoxV2.instance.guardian.desc_guardian;
					if(desc.gameObject.activeSelf)
					{
						ShowTipGuide( desc_msg+4, desc.common_info.txt_level.transform );
						step ++;
					}
				}
				break;
			case 12:
				if(InputModule.SingleTouchUp() != null)
				{
					ShowTipGuide( desc_msg+5, UI_GuardianBoxV2.instance.btn_close.col);
					step = -1;
				}
				break;
			default:
				// Exit path for step -1 and for step 13: once the box is closed and the background
				// is in its Swipe state, the view swipes to Square and the actor ends.
				if(UI_GuardianBoxV2.instance.gameObject.activeSelf == false)
				{
					if(BgManager.instance.GetStep() == BgManager.Step.Swipe)
					{
						BgManager.instance.ForceSwipe(SectionPos.Square);
						EndActor();
					}
				}
				break;
			}
		}

		/// <summary>
		/// Guides a paid guardian summon, then setting a leader. Steps 3 and 5 do nothing until the
		/// callback advances them.
		/// </summary>
		public void cash_summon_update()
		{
			switch(step)
			{
			case 0:
				if(IsPopupPanel_Opened(UI_GuardianBoxV2.instance) == false)
					break;
				ShowTipGuide(desc_msg, UI_CashSummon.instance.btn_summon_guardian.col);
				step ++;
				break;
			case 1:
				if(IsPopupPanel_Opened(UI_Popup_ConfirmBuy.instance))
				{
					ShowTipGuide(desc_msg+1, UI_Popup_ConfirmBuy.instance.desc.transform);
					step ++;
				}
				break;
			case 2:
				if(InputModule.SingleTouchUp() != null)
				{
					ShowTipGuide(desc_msg+2, UI_Popup_ConfirmBuy.instance.btn_confirm.col);
					// The callback is registered before the confirm button is pressed, so the
					// purchase result moves step from 3 to 4.
					UI_GuardianBoxV2.instance.SetGuardianTutorialCallback(this);
					step ++;
				}
				break;
			case 3:
				break;
			case 4:
				// Registers for the callback a second time; the leader-set action moves step from
				// 5 to 6.
				TrackingPoints.instance.Tracking(TrackingPoints.INVENTORY_GUARDIAN_LEADER_SET);
				ShowTipGuide(desc_msg+3, UI_GuardianBoxV2.instance.equip_manager.btn_leader_set.col);
				UI_GuardianBoxV2.instance.SetGuardianTutorialCallback(this);
				step ++;
				break;
			case 5:
				break;
			case 6:
				UI_Guardian_Item leader_item =UI_GuardianBoxV2.instance.guardian.FindLeaderGuardianSlot();
				if(leader_item == null)
				{
					// With no leader slot, input filtering is lifted and the tip is hidden before
					// the actor ends, because the default branch will not run.
					UnityEngine.Debug.LogError("Can't find leader Guardian");
					InputModule.enable_collision = true;
					InputModule.col_filters = null;
					HideTipGuide();
					step = -1;
					EndActor();
					break;
				}
				ShowTipGuide(desc_msg+4, leader_item.board.transform);
				step ++;
				break;
			case 7:
				if(InputModule.SingleTouchUp() != null)
				{
					// Step 7 gives input back and hides the tip. Step 8 then waits in the default
					// branch for the box to close.
					InputModule.enable_collision = true;
					InputModule.col_filters = null;
					HideTipGuide();
					step ++;
				}
				break;
			default:
				if(UI_GuardianBoxV2.instance.gameObject.activeSelf == false)
				{
					if(BgManager.instance.GetStep() == BgManager.Step.Swipe)
					{
						BgManager.instance.ForceSwipe(SectionPos.Square);
						EndActor();
					}
				}
				break;
			}
		}

		/// <summary>
		/// Guides building a guardian from pieces in the isabel view.
		/// </summary>
		public void desc_guardian_piece_update()
		{
			switch(step)
			{
			case 0:
				if(IsPopupPanel_Opened(UI_GuardianBoxV2.instance))
				{
					if(UI_GuardianBoxV2.instance.isabel.gameObject.activeSelf)
					{
						UI_Guardian_Item first_item =UI_GuardianBoxV2.instance.isabel.FindFirstMakablePieceSlot();
						recipe = first_item != null ? first_item.Recipe : null;
						// With no makable piece or no recipe, the flow jumps to step 3, which
						// points at close; step 4 is then handled by the default branch.
						if(first_item == null || recipe == null){
							step = 3;
							HideTipGuide();
							return;
						}
						UI_GuardianBoxV2.instance.isabel.SetForceScrollToTop(first_item.owner2);
						ShowTipGuide(first_item.col);
						step++;
					}
				}
				break;
			case 1:
				if(UI_GuardianBoxV2.instance.isabel.desc.gameObject.activeSelf)
				{
					// The build button is offered only when the recipe's gold is no more than the
					// player's gold. Otherwise the tip points at close and step -1 leads to the
					// exit. Step 2 waits for the build callback.
					if(recipe.gold <= MainControl.instance.GetCharModel().char_data.gold)
					{
						ShowTipGuide( UI_GuardianBoxV2.instance.isabel.desc.btn_build.col);
						UI_GuardianBoxV2.instance.SetGuardianTutorialCallback(this);
						step++;
					}else
					{
						ShowTipGuide( UI_GuardianBoxV2.instance.btn_close.col);
						step = -1;
					}
				}
				break;
			case 2:
				break;
			case 3:
				ShowTipGuide(UI_GuardianBoxV2.instance.btn_close.col);
				step++;
				break;
			default:
				if(UI_GuardianBoxV2.instance.gameObject.activeSelf == false)
				{
					if(BgManager.instance.GetStep() == BgManager.Step.Swipe)
					{
						BgManager.instance.ForceSwipe(SectionPos.Square);
						HideTipGuide();
						EndActor();
					}
				}
				break;
			}
		}

		/// <summary>
		/// Guides evolving a guardian, then opens the guardian book. Every failure jumps to step
		/// 14, and step 14 waits for the book to be closed, not the box.
		/// </summary>
		public void desc_evolve_update()
		{
			switch(step)
			{
			case 0:
				if(IsPopupPanel_Opened(UI_GuardianBoxV2.instance))
				{
					target_slot =  UI_GuardianBoxV2.instance.guardian.FindTutorialEvolveGuardian(evolve_guardian_ref_id);
					if(target_slot == null){
						ShowTipGuide(UI_GuardianBoxV2.instance.btn_close.col);
						step = 14;
						return;
					}
					UI_GuardianBoxV2.instance.guardian.SetForceScrollToTop(target_slot.owner2);
					ShowTipGuide(desc_msg, target_slot.col);
					step ++;
				}
				break;
			case 1:
				if(UI_GuardianBoxV2.instance.guardian.desc_guardian.gameObject.activeSelf)
				{
					ShowTipGuide( desc_msg+1, UI_GuardianBoxV2.instance.btn_guardian_evolve.col);
					step ++;
				}
				break;
			case 2:
				if(IsPopupPanel_Opened(UI_EvolutionV2.instance)){
					ShowTipGuide(desc_msg+2,UI_EvolutionV2.instance.matrial_guardian.slot.transform);
					step ++;
				}
				break;
			case 3:
				if(InputModule.SingleTouchUp() != null){
					int need_gold = UI_EvolutionV2.instance.evolve_target_guardian.evolution_cost;
					// After a touch, the tip scrolls to and points at the material guardian found
					// by evolve_mat_guardian_ref_id.
					UI_Guardian_Item gslot = UI_GuardianBoxV2.instance.guardian.FindTutorialEvolveMatrialGuardian(evolve_mat_guardian_ref_id);
					if(gslot == null){
						ShowTipGuide(UI_GuardianBoxV2.instance.btn_close.col);
						step = 14;
						return;
					}
					UI_GuardianBoxV2.instance.guardian.SetForceScrollToTop(gslot.owner2);
					ShowTipGuide( desc_msg+3, gslot.col);
					step ++;
				}
				break;
			case 4:
				// Gold is checked against NeedGold before the material is chosen and again in step
				// 5 before the evolve button is offered.
				if(UI_GuardianBoxV2.instance.guardian.desc_guardian.gameObject.activeSelf)
				{
					if(UI_EvolutionV2.instance.NeedGold <= MainControl.instance.GetCharModel().char_data.gold)
					{
						ShowTipGuide( UI_GuardianBoxV2.instance.btn_select_guardian_material.col);
						step ++;
					}else
					{
						ShowTipGuide( UI_EvolutionV2.instance.btn_cancel.col);
						// Not enough gold: cancel is highlighted and the flow jumps to the exit step 14.
						step = 14;
					}
				}
				break;
			case 5:
				if(UI_EvolutionV2.instance.matrial_guardian.slot.GetGuardian() != null)
				{
					if(UI_EvolutionV2.instance.btn_evolve.btn_enable)
					{
						if(UI_EvolutionV2.instance.NeedGold <= MainControl.instance.GetCharModel().char_data.gold)
						{
							ShowTipGuide( UI_EvolutionV2.instance.btn_evolve.col);
							UI_GuardianBoxV2.instance.SetGuardianTutorialCallback(this);
							// A skill upgrade goes to step 6, which waits for the callback, then
							// to 7 for the naming result. Otherwise step + 3 turns 5 into 8, which
							// waits for the callback and then reaches 9.
							if(UI_EvolutionV2.instance.IsSkillUpgrade())
								step ++;
							else
								step = step + 3;
					}else
						{
							ShowTipGuide( UI_EvolutionV2.instance.btn_cancel.col);
							step = 14;
						}
					}
				}
				break;
			case 6:
				break;
				
			case 7:
				// The naming result's next button also needs the callback, which moves step from 8
				// to 9.
				if(UI_GuardianName.instance.root_result.gameObject.activeSelf)
				{
					if(UI_GuardianName.instance.btn_next.btn_enable)
					{
						UI_GuardianBoxV2.instance.SetGuardianTutorialCallback(this);
						ShowTipGuide(UI_GuardianName.instance.btn_next.col);
						step ++;
					}
				}
				break;
			case 8:
				break;
			case 9:
				if(UI_EvolutionV2.instance.gameObject.activeSelf == false)
				{
					if(UI_GuardianBoxV2.instance.guardian.desc_guardian.gameObject.activeSelf)
					{
						// Collision is switched off while the tip points at the third skill slot
						// (index 2). Step 13 switches it back on.
						InputModule.enable_collision = false;
						UI_Guardian_Desc_Guardian desc = (UI_Guardian_Desc_Guardian)UI_GuardianBoxV2.instance.guardian.desc_guardian;
						ShowTipGuide( desc_msg+4, desc.skill_info.skill_slots[2].transform );
						step ++;
					}
				}
				break;
			case 10:
				// The dictionary button is forced visible before the tip points at it. Step 11
				// waits for the box to close, and step 12 waits for the book.
				UI_GuardianBoxV2.instance.equip_manager.btn_move_to_dic.gameObject.SetActive( true);
				ShowTipGuide( desc_msg+5, UI_GuardianBoxV2.instance.equip_manager.btn_move_to_dic.col);
				step ++;
				break;
			case 11:
				if(UI_GuardianBoxV2.instance.gameObject.activeSelf == false)
				{
					TrackingPoints.instance.Tracking(TrackingPoints.INVENTORY_GUARDIAN_LIST);
					HideTipGuide();
					step ++;
				}
				break;
			case 12:
				if(IsPopupPanel_Opened(UI_GuardianBook.instance))
				{
					ShowTipGuide( desc_msg+6, UI_GuardianBook.instance.tutorial_pivot);
					step ++;
				}
				break;
			case 13:
				if(InputModule.SingleTouchUp() != null)
				{
					HideTipGuide();
					InputModule.enable_collision = true;
					InputModule.col_filters = null;
					step ++;
				}
				break;
			case 14:

				if(UI_GuardianBook.instance.gameObject.activeSelf == false)
				{
					if(BgManager.instance.GetStep() == BgManager.Step.Swipe)
					{
						BgManager.instance.ForceSwipe(SectionPos.Square);
						HideTipGuide();
						EndActor();
					}
				}
				break;
			}
		}

		/// <summary>
		/// If the guardian box is closed at step 0, the actor ends. Otherwise the flow waits for
		/// the enchant panel and shows the level text, then the first material frame. The next
		/// touch release hides the tip and ends the actor.
		/// </summary>
		public void desc_exceed_update()
		{
			switch(step)
			{
			case 0:
				if(IsPopupPanel_Opened(UI_GuardianBoxV2.instance) == false)
				{
					EndActor();
				}else if(IsPopupPanel_Opened(UI_GuardianEnchant.instance))
				{
					ShowTipGuide(desc_msg, UI_GuardianEnchant.instance.target_info.txt_level.transform);
					step ++;
				}
				break;
			case 1:
				if(InputModule.SingleTouchUp() != null)
				{
					ShowTipGuide( desc_msg+1, UI_GuardianEnchant.instance.mat_slots[0].type_frame.transform);
					step ++;
				}
				break;
			default:
				if(InputModule.SingleTouchUp() != null)
				{
					HideTipGuide();
					EndActor();
				}
				break;
			}
		}


		/// <summary>
		/// Same pattern as the exceed flow, with three messages. Messages +1 and +2 both point at
		/// the first material.
		/// </summary>
		public void desc_enchant_update()
		{
			switch(step)
			{
			case 0:
				if(IsPopupPanel_Opened(UI_GuardianBoxV2.instance) == false)
				{
					EndActor();
				}else if(IsPopupPanel_Opened(UI_Guardian_Evolve_Enchant.instance))
				{
					ShowTipGuide(desc_msg, UI_Guardian_Evolve_Enchant.instance.guardian_info.val_next_enchanced_rate.transform);
					step ++;
				}
				break;
			case 1:
				if(InputModule.SingleTouchUp() != null)
				{
					ShowTipGuide( desc_msg+1, UI_Guardian_Evolve_Enchant.instance.material_info.materials[0].transform);
					step ++;
				}
				break;
			case 2:
				if(InputModule.SingleTouchUp() != null)
				{
					ShowTipGuide( desc_msg+2, UI_Guardian_Evolve_Enchant.instance.material_info.materials[0].transform);
					step ++;
				}
				break;
			default:
				if(InputModule.SingleTouchUp() != null)
				{
					HideTipGuide();
					EndActor();
				}
				break;
			}
		}
		/// <summary>
		/// The default branch catches step -1 and step 4. It hides the tip and ends the actor on
		/// the next Update after either is set.
		/// </summary>
		public void desc_return_update()
		{
			switch(step)
			{
			default:
				HideTipGuide();
				EndActor();
				break;
			case 0:
				if(IsPopupPanel_Opened(UI_GuardianBoxV2.instance))
				{
					// Reads guardians from AccountManager rather than MainControl. The local
					// target_guardian hides the field of the same name.
					List<Guardian> guardians = A.AccountManager.Instance.GetPlayerData().pGuardians.Value;
					var check = guardians.GetEnumerator();

					// Skips change-occupation targets, then takes the highest grade above 4, and
					// within that grade the lowest level. A grade-4 guardian qualifies only below
					// level 5. For (grade 5, level 30), (5, 12), (4, 3) the result is (5, 12);
					// with only (4, 3), that one is chosen.
					int ref_grade = 4;
					int ref_level = 5;
					Guardian target_guardian = null;
					while(check.MoveNext())
					{
						if(ChangeOccupationTable.IsChangeOccupationTarget(check.Current.refID))
							continue;
					
						if(check.Current.grade > ref_grade)
						{
							target_guardian = check.Current;
							ref_grade = target_guardian.grade;
							ref_level = target_guardian.level;
						}
						else if(check.Current.grade == ref_grade)
						{
							if(check.Current.level < ref_level)
							{
								target_guardian = check.Current;
								ref_level = target_guardian.level;
							}
						}
						
						
					}
					if(target_guardian == null)
					{
						step =-1;
						break;
					}
					target_slot = UI_GuardianBoxV2.instance.guardian.FindSlotAndScrollup(target_guardian);
					ShowTipGuide(target_slot.col);
					step ++;
				}
				break;
			case 1:
				// Advances only when the selected slot is the same object that step 0 found.
				if(UI_GuardianBoxV2.instance.guardian.GetSelectedGuardianSlot() == target_slot)
				{
					ShowTipGuide(desc_msg, UI_GuardianBoxV2.instance.btn_guardian_return.col);
					step ++;
				}
				break;
			case 2:
				if(IsPopupPanel_Opened(UI_Popup_GuardianReturn.instance))
				{
					ShowTipGuide(desc_msg+1, UI_Popup_GuardianReturn.instance.source_slot.board.transform);
					step ++;
				}
				break;
			case 3:
				if(InputModule.SingleTouchUp() != null)
				{
					// After this tip, step becomes 4, and the default branch ends the lesson.
					ShowTipGuide(desc_msg+2, UI_Popup_GuardianReturn.instance.source_slot.txt_level_max.transform);
					step ++;
				}
				break;
			}
		
		}

		/// <summary>
		/// Guides equipping and enchanting a rune (an item of type Coat). Step 5 waits for the
		/// equip callback.
		/// </summary>
		public void desc_rune_update()
		{
			switch(step)
			{
			case 0:
				if(IsPopupPanel_Opened(UI_GuardianBoxV2.instance))
				{
					PlayerData pdata = MainControl.instance.GetCharModel().char_data;
					if(pdata == null)
					{
						UnityEngine.Debug.LogError("Player Data Not Exist!!");
						EndActor();
						break;
					}
					A.Inventory inven = pdata.pInventory;
					A.GItem [] gi = inven.getGItems((short)ITEMTYPES.REFITEMTYPE.Coat);
					if(gi.Length == 0)
					{
						EndActor();
						break;
					}
					// Only the first Coat item is used. Its refItem.part selects the guardian slot
					// to point at.
					target_item = gi[0];
					int target_guid = target_item.refItem.part;
					UI_Guardian_Item target_guardian =UI_GuardianBoxV2.instance.guardian.FindTypedGuardianAndScrollup(target_guid);
					ShowTipGuide(desc_msg, target_guardian.col);
					step ++;
				}
				break;
			case 1:
				if(UI_GuardianBoxV2.instance.equip_manager.gameObject.activeSelf)
				{
					// Points at equip slot 1, then at list tab 1 once the select frame shows. The
					// next step waits until the list type is Rune.
					ShowTipGuide(desc_msg+1, UI_GuardianBoxV2.instance.equip_manager.slots[1].col);
					step ++;
				}
				break;
			case 2:
				if(UI_GuardianBoxV2.instance.equip_manager.select_frame.gameObject.activeSelf)
				{
					ShowTipGuide(UI_GuardianBoxV2.instance.tab_list_sel[1].col);
					step ++;
				}
				break;
			case 3:
				if(UI_GuardianBoxV2.instance.guardian.list_type == GUARDIAN_INVENTORY_TYPE.Rune)
				{
					UI_Guardian_Item target_slot = UI_GuardianBoxV2.instance.guardian.FindSlotAndScrollup(target_item);
					if(target_slot == null)
					{
						// If the rune's slot is not found, input is given back and step -1 waits
						// for the box to close.
						step = -1;
						HideTipGuide();
						InputModule.enable_collision = true;
						InputModule.col_filters = null;
						break;
					}
					ShowTipGuide(target_slot.col);
					step ++;
				}
				break;
			case 4:
				if(UI_GuardianBoxV2.instance.guardian.desc_rune.gameObject.activeSelf)
				{
					ShowTipGuide(UI_GuardianBoxV2.instance.btn_rune_mat_equip.col);
					UI_GuardianBoxV2.instance.SetGuardianTutorialCallback(this);
					step ++;
				}
				break;
			case 5:
				break;
			case 6:
				// After the callback, the tip explains the enchant popup's set description, then
				// its enchant button, then close, each on a touch release.
				if(UI_GuardianBoxV2.instance.equip_manager.popup_menu_enchant.gameObject.activeSelf)
				{
					ShowTipGuide(desc_msg+2, UI_GuardianBoxV2.instance.equip_manager.popup_menu_enchant.set_op_desc_pivot);
					step ++;
				}
				break;
			case 7:
				if(InputModule.SingleTouchUp() != null)
				{
					ShowTipGuide(desc_msg+3, UI_GuardianBoxV2.instance.equip_manager.popup_menu_enchant.btn_enchant.btn.transform);
					step ++;
				}
				break;
			case 8:
				if(InputModule.SingleTouchUp() != null)
				{
					ShowTipGuide(UI_GuardianBoxV2.instance.btn_close.col);
					step ++;
				}
				break;
			default:
				if(UI_GuardianBoxV2.instance.gameObject.activeSelf == false)
				{
					if(BgManager.instance.GetStep() == BgManager.Step.Swipe)
					{
						BgManager.instance.ForceSwipe(SectionPos.Square);
						HideTipGuide();
						EndActor();
					}
				}
				break;
			}
		}
		/// <summary>
		/// Ignored while the tutorial UI is inactive. s == 0 only hides the tip, so the waiting
		/// step stays where it is. Any other value advances step and clears the registration so the
		/// next step can register again.
		/// </summary>
		public void OnCallbackFinished(int s)
		{
			if(UI_Tutorial.instance.gameObject.activeSelf == false)
				return;
			if(s == 0)
			{
				HideTipGuide();
			}else
			{
				step ++;
				UI_GuardianBoxV2.instance.SetGuardianTutorialCallback(null);
			}
		}
	}
}
