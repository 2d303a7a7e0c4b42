/*
 * Builds the list of ways to get stronger shown on the defeat popup and fills its slots.
 * PrepareSetup shows the loading marker and hides every slot. The Setup coroutine waits for
 * AffordanceChecker to refresh, then builds entries in a fixed order: equip, enchant, skill, sub
 * quest, summon, guardian growth. It fills slots in that order and sends the finish callback by
 * name. Sub-quest and summon entries are always produced; the rest only when their count is
 * positive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GEnum0 = A.OfflineGameMode;
using GClass41 = A.PlayerCharacter;
using GarriNex.MainUI;
using TelteLor.UI;

namespace GarriNex.Field {
    public class UI_HowToStrong : MonoBehaviour {
		public Transform loading;
		public Transform pivot;
		/// <summary>
		/// Indexed by entry count minus one, so it needs an entry for each count
		/// BuildHowToStrongData can return.
		/// </summary>
		public Vector3[] slot_pivot_positions;
		public UI_HowToStrong_Slot[] slots;
		public GameObject callback_tar;

		/// <summary>
		/// True until Setup hides the loading marker; UI_DeadV2 polls this before refreshing
		/// energy.
		/// </summary>
		public bool Loading { get { return loading.gameObject.gameObject.activeSelf; } }
		/// <summary>
		/// Each builder returns null to skip its entry. Kept entries get the target and
		/// button-callback name so a slot can report a press back.
		/// </summary>
		List<UI_HowToStrong_Slot.HowToStrongData> BuildHowToStrongData( GameObject callback_tar, string callback ) {
            List<UI_HowToStrong_Slot.HowToStrongData> data = new List<UI_HowToStrong_Slot.HowToStrongData>();

            var result = _CanEquipData();
            if (result != null)
            {
                result.callback_tar = callback_tar;
                result.callback = callback;
                data.Add(result);
            }

            result = _CanEnchantData();
            if (result != null)
            {
                result.callback_tar = callback_tar;
                result.callback = callback;
                data.Add(result);
            }

            result = _CanLearnableSkillData();
            if (result != null) {
                result.callback_tar = callback_tar;
                result.callback = callback;
                data.Add(result);
            }

            result = _SubQuestData();
            if (result != null) {
				result.callback_tar = callback_tar;
				result.callback = callback;
				data.Add(result);
			}

            result = _GuardianSummonData();
            if (result != null) {
                result.callback_tar = callback_tar;
                result.callback = callback;
                data.Add(result);
            }

            result = _GuardianGrowData();
            if (result != null) {
                result.callback_tar = callback_tar;
                result.callback = callback;
                data.Add(result);
            }

            return data;
        }

        public void PrepareSetup() {
			loading.gameObject.SetActive(true);
			foreach (UI_HowToStrong_Slot slot in slots) {
				slot.SetActive( false );
			}
			// Resets to the first layout so the hidden state does not keep the previous defeat's
			// layout.
			pivot.localPosition = slot_pivot_positions[0];
        }

		/// <summary>
		/// The back button stays locked from the refresh request until the callback is sent.
		/// Polling IsRefreshing each frame ensures the counts read below are current.
		/// </summary>
		public IEnumerator Setup( GameObject callback_target, string callback, string btn_callback ) {
			AlphaFader.SceneChangeBackButtonLock = true;
			AffordanceChecker.instance.RefreshNow();
			while (AffordanceChecker.instance.IsRefreshing) { yield return 0; }

			loading.gameObject.SetActive(false);

			var datas = BuildHowToStrongData( callback_target, btn_callback );
			// At least 1, so an empty list still uses the first layout instead of index -1.
			int num = Mathf.Max( datas.Count, 1 );
			pivot.localPosition = slot_pivot_positions[ num-1 ];

			int i=0;
			foreach (var data in datas) {
				// Entries beyond the available slots are dropped.
				if( i >= this.slots.Length ) break;

				this.slots[i].Setup( data );
				++i;
			}

			callback_target.SendMessage( callback );
			AlphaFader.SceneChangeBackButtonLock = false;
        }


        /// <summary>
        /// Prefers MainControl's character model, falls back to the field's main character, and
        /// returns null when neither controller exists.
        /// </summary>
        GClass41 GetPCData() {
			if (MainControl.instance != null) {
				return MainControl.instance.GetCharModel().char_data;
			}
			if (FieldControl.instance != null) {
				return FieldControl.instance.GetMainPC().char_data;
			}
			return null;
        }
		/// <summary>
		/// A count of upper-grade equipment from AffordanceChecker; zero yields no entry.
		/// </summary>
		UI_HowToStrong_Slot.HowToStrongData _CanEquipData() {
			UI_HowToStrong_Slot.HowToStrongData data = null;
			int CanEquipCount = AffordanceChecker.instance.GetUpperGradeEquipExistCount();
			if (CanEquipCount > 0) {
				data = new UI_HowToStrong_Slot.HowToStrongData();
				data.dest = UI_AffordanceNotification_slot.MoveToDest.character;
				data.noti_count = CanEquipCount;
				data.message = TelteLor.UI.MultiLangTable.GetString("HOW_STRONG_BUTTON_EQUIP");
				data.param = 0;
			}
			return data;
		}
		/// <summary>
		/// Same pattern as equip, with the enchantable count and the enchant destination.
		/// </summary>
		UI_HowToStrong_Slot.HowToStrongData _CanEnchantData() {
			UI_HowToStrong_Slot.HowToStrongData data = null;
			int AvaliableCount = AffordanceChecker.instance.CheckCanEnchantableCount();
			if (AvaliableCount > 0) {
				data = new UI_HowToStrong_Slot.HowToStrongData();
				data.dest = UI_AffordanceNotification_slot.MoveToDest.enchant;
				data.noti_count = AvaliableCount;
				data.message = TelteLor.UI.MultiLangTable.GetString("HOW_STRONG_BUTTON_ENCHANT");
				data.param = 0;
			}
			return data;
        }
		/// <summary>
		/// Skipped when no character is found or its Int32_11 count is zero.
		/// </summary>
		UI_HowToStrong_Slot.HowToStrongData _CanLearnableSkillData() {
			UI_HowToStrong_Slot.HowToStrongData data = null;
			GClass41 pc = GetPCData();
			if (pc == null) {
				return null;
			}
			int learnableSkillCount = pc.Int32_11;
			if (learnableSkillCount > 0) {
				data = new UI_HowToStrong_Slot.HowToStrongData();
				data.dest = UI_AffordanceNotification_slot.MoveToDest.skill;
				data.noti_count = learnableSkillCount;
				data.message = TelteLor.UI.MultiLangTable.GetString("HOW_STRONG_BUTTON_SKILL");
				data.param = 0;
			}
			return data;
		}
		/// <summary>
		/// Always returned with a zero count, so a sub-quest slot is offered after every defeat.
		/// </summary>
		UI_HowToStrong_Slot.HowToStrongData _SubQuestData() {
			UI_HowToStrong_Slot.HowToStrongData data = new UI_HowToStrong_Slot.HowToStrongData();
			data = new UI_HowToStrong_Slot.HowToStrongData();
			data.dest = UI_AffordanceNotification_slot.MoveToDest.sub_quest;
			data.noti_count = 0;
			data.message = TelteLor.UI.MultiLangTable.GetString("HOW_STRONG_BUTTON_SUBQUEST");
			data.param = 0;
			return data;
		}
        /// <summary>
        /// Counts items returned by method_7 for the six listed codes. Each item adds its Int32_1
        /// when positive, otherwise 1: items with 3 and 0 give 4. The entry is returned even when
        /// the total is zero.
        /// </summary>
        UI_HowToStrong_Slot.HowToStrongData _GuardianSummonData() {
            UI_HowToStrong_Slot.HowToStrongData data = new UI_HowToStrong_Slot.HowToStrongData();
            data = new UI_HowToStrong_Slot.HowToStrongData();
            data.dest = UI_AffordanceNotification_slot.MoveToDest.summon;
            data.noti_count = 0;
            data.message = TelteLor.UI.MultiLangTable.GetString("HOW_STRONG_BUTTON_SUMMON");
            data.param = 0;

            List<short> int16s = new List<short>();
            int16s.Add(18);
            int16s.Add(20);
            int16s.Add(21);
            int16s.Add(26);
            int16s.Add(27);
            int16s.Add(43);

            var eggs = GetPCData().method_37().method_7(int16s);
            if (eggs != null && eggs.Length > 0) {
                foreach(var egg in eggs) {
                    if (egg.Int32_1 > 0)
                        data.noti_count += egg.Int32_1;
                    else
                        data.noti_count++;
                }
            }
            return data;
        }
        /// <summary>
        /// Returns an entry only when AffordanceChecker reports elemental guardians, a field exists
        /// and some deck guardian has Int32_11 below Int32_5. The shown count is
        /// AffordanceChecker's total, not the guardians counted. param carries the map's
        /// deck_group_id, or 0 without a map.
        /// </summary>
        UI_HowToStrong_Slot.HowToStrongData _GuardianGrowData()
        {
            int noti_count = 0;

			int AvaliableCount = AffordanceChecker.instance.GetElementalGuardianCount();
			if (AvaliableCount > 0 && FieldControl.instance != null) {
				var guardians = FieldControl.instance.GetDeckGuardians();
				foreach (var guardian in guardians) {
					if (guardian != null && guardian.Int32_11 < guardian.Int32_5) {
						++noti_count;
					}
				}
			}

            if (noti_count == 0) {
                return null;
            }

            UI_HowToStrong_Slot.HowToStrongData data = new UI_HowToStrong_Slot.HowToStrongData();
            data = new UI_HowToStrong_Slot.HowToStrongData();
            data.dest = UI_AffordanceNotification_slot.MoveToDest.guardian_growth_with_elemental;
            data.noti_count = AffordanceChecker.instance.GetElementalGuardianCount();
            data.message = TelteLor.UI.MultiLangTable.GetString("HOW_STRONG_BUTTON_GARRINEX");
            if (FieldControl.instance.GetRefMap() != null)
                data.param = FieldControl.instance.GetRefMap().deck_group_id;
            else
                data.param = 0;
            return data;
        }
    }
}
