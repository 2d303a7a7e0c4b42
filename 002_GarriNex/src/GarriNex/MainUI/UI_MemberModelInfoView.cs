/*
 * Shows the equipment, skills and stats of either a player character or a guardian beside a 3D
 * model, and toggles description panels when a slot is tapped. The refresh methods pass the target
 * to the model viewer first and rebuild the slots only when the viewer accepts it as a new target.
 * Each Update*Slot method first calls its Prepare* method, which resets slot visibility and empty
 * textures, and then fills the slots. Taps reach OnBtnEquipSelect and OnBtnSkillSelect through
 * callbacks registered by name in Awake. Each handler hides the other panels and toggles its own,
 * so a second tap on the same slot closes it.
 */
using A;
using TelteLor.UI;
using System.Collections.Generic;
using UnityEngine;
using PlayerCharacter = A.PlayerCharacter;
using Guardian = A.Guardian;
using Item = A.GameItem;
using Skill = A.Skill;
using EquipSlotsBag = A.CharacterItems;

namespace GarriNex.MainUI
{
	public class UI_MemberModelInfoView : MonoBehaviour
	{
		/// <summary>
		/// Equip type codes. They are used as keys into the character's equips dictionary and
		/// compared with equip_type() when a slot is tapped.
		/// </summary>
		const short EQUIP_TYPE_HEADGEAR	= 1;
		const short EQUIP_TYPE_L_ARM	= 2;
		const short EQUIP_TYPE_WEAPON	= 3;
		const short EQUIP_TYPE_ARMOR	= 5;
		const short EQUIP_TYPE_RUNE		= 22;

		public UI_ModelViewer	model_viewer;
		public UI_ItemSlot[]	equiped_slots;
		public UI_Challenge_Skill_Icon[]	skill_slots;
		public Transform		tr_leader_skill;

		/// <summary>
		/// Indexed by slot position in PrepareCharSlotInfo, so it needs at least as many entries as
		/// equiped_slots.
		/// </summary>
		public Texture[] tex_char_equip_emptys;
		public Texture tex_guardian_equip_empty;

		public UI_Equip_RuneDesc desc_rune;
		public UI_Equip_ItemDesc desc_equip;
		public UI_Challenge_Desc_Skill desc_skill;

		public UI_Equip_Guardian_Stat	info_guardian;
		public UI_Equip_StatDesc info_character;

		/// <summary>
		/// Remembers which skill slot opened desc_skill, so a second tap on that slot closes the
		/// panel instead of rebuilding it.
		/// </summary>
		private UI_Challenge_Skill_Icon	selected_skill_slot = null;
		/// <summary>
		/// Reused for every guardian refresh; Init must run with the current guardian before Get is
		/// called.
		/// </summary>
		private Guardian.view_data evolve_skill_context =
			new Guardian.view_data();

		// Use this for initialization
		void Awake()
		{
			foreach(UI_ItemSlot slot in equiped_slots)
			{
				ButtonControl button =
					slot.gameObject.GetComponent<ButtonControl>();
				if(button != null)
				{
					// The callback is bound by method name, so the string must match the handler's
					// name exactly.
					button.SetCallback(gameObject, "OnBtnEquipSelect");
				}
			}

			foreach(UI_Challenge_Skill_Icon skill in skill_slots)
			{
				skill.SetCallback(gameObject, "OnBtnSkillSelect");
			}
		}

		public void RefreshPcView(PlayerCharacter pc_data)
		{
			HideAllDesc();
			// SetCharacter returns false for null or for the character already shown, so in that
			// case only the descriptions are hidden and the slots stay as they are.
			if(model_viewer.SetCharacter(pc_data))
			{
				UpdateCharSlot(pc_data);
			}
		}

		public void RefreshGuardianView(Guardian g)
		{
			HideAllDesc();
			if(model_viewer.SetGuardian(g))
			{
				UpdateGuardianSlot(g);
			}
		}

		void PrepareCharSlotInfo()
		{
			tr_leader_skill.gameObject.SetActive(false);

			for(int i = 0; i < equiped_slots.Length; ++i)
			{
				equiped_slots[i].gameObject.SetActive(true);
				equiped_slots[i].MakeEmpty();
				equiped_slots[i].board.SetTexture(
					tex_char_equip_emptys[i]
					);
			}

			for(int i = 0; i < skill_slots.Length; ++i)
			{
				// A character uses only the first two skill slots; the rest are hidden.
				if(i >= 2)
				{
					skill_slots[i].gameObject.SetActive(false);
				}
				else
				{
					skill_slots[i].gameObject.SetActive(true);
					skill_slots[i].MakeEmpty();
				}
			}
		}

		public void UpdateCharSlot(PlayerCharacter pc_data)
		{
			PrepareCharSlotInfo();

			info_guardian.gameObject.SetActive(false);
			info_character.SetExternalCharacter(pc_data);
			info_character.gameObject.SetActive(true);

			// Character slots are filled in a fixed order: weapon 0, armor 1, headgear 2, left arm
			// 3. A missing type leaves its slot as emptied by PrepareCharSlotInfo.
			EquipSlotsBag equip_slots = pc_data.stt_equips();
			Dictionary<short, Item> equips = equip_slots.equips();

			Item item;
			if(equips.TryGetValue(EQUIP_TYPE_WEAPON, out item))
			{
				equiped_slots[0].Setup(item);
			}
			if(equips.TryGetValue(EQUIP_TYPE_ARMOR, out item))
			{
				equiped_slots[1].Setup(item);
			}
			if(equips.TryGetValue(EQUIP_TYPE_HEADGEAR, out item))
			{
				equiped_slots[2].Setup(item);
			}
			if(equips.TryGetValue(EQUIP_TYPE_L_ARM, out item))
			{
				equiped_slots[3].Setup(item);
			}

			List<int> skill_id_list;

			// Chooses the locked list while skill group 1 is closed, and the unlocked list once it
			// is open.
			if(!pc_data.stt_skill_groups().IsGroupOpen(1))
			{
				skill_id_list =pc_data.stt_skill_groups().GetLockedList();
			}
			else
			{
				skill_id_list =pc_data.stt_skill_groups().GetUnlockedList();
			}

			int skill_index = 0;
			foreach(int skill_id in skill_id_list)
			{
				// A zero ID reserves an empty slot by advancing skill_index without a Setup. A
				// locked skill is skipped without advancing, so later skills move up. For example,
				// [0, 12, 15] with both skills unlocked fills slots 1 and 2 and leaves slot 0
				// empty.
				if(skill_id == 0)
				{
					++skill_index;
				}
				else
				{
					Skill skill = pc_data.stt_skill().GetSkillById(skill_id);
					if(skill.isLocked())
					{
						continue;
					}

					skill_slots[skill_index].Setup(skill);
					++skill_index;
				}
			}
		}

		void PrepareGuardianSlotInfo()
		{
			tr_leader_skill.gameObject.SetActive(true);

			for(int i = 0; i < equiped_slots.Length; ++i)
			{
				// Guardians show only three rune slots, and all of them use the same empty
				// texture.
				if(i >= 3)
				{
					equiped_slots[i].gameObject.SetActive(false);
				}
				else
				{
					equiped_slots[i].gameObject.SetActive(true);
					equiped_slots[i].MakeEmpty();
					equiped_slots[i].board.SetTexture(
						tex_guardian_equip_empty
						);
				}
			}

			for(int i = 0; i < skill_slots.Length; ++i)
			{
				skill_slots[i].gameObject.SetActive(true);
				skill_slots[i].MakeEmpty();
			}
		}

		public void UpdateGuardianSlot(Guardian guardian)
		{
			PrepareGuardianSlotInfo();

			info_guardian.Setup(guardian);
			// The guardian stat panel shares the input layer of the first skill slot.
			info_guardian.SetInputLayer(
				skill_slots[0].input_layer
				);

			info_guardian.gameObject.SetActive(true);
			info_character.gameObject.SetActive(false);

			// Rune positions 1 to 3 map to slots 0 to 2; a null rune leaves its slot empty.
			Item rune = guardian.GetRune(1);
			if(rune != null)
			{
				equiped_slots[0].Setup(rune);
			}

			rune = guardian.GetRune(2);
			if(rune != null)
			{
				equiped_slots[1].Setup(rune);
			}

			rune = guardian.GetRune(3);
			if(rune != null)
			{
				equiped_slots[2].Setup(rune);
			}

			// For each of the three skill slots, the current skill ID (0 if there is none) goes to
			// Get with the slot's position 1 to 3. If Get returns true, the slot also shows the
			// next skill and the grade at which it opens. Slot 0 uses the basic skill, and slots 1
			// and 2 use evolve skills 2 and 3.
			evolve_skill_context.Init(guardian);

			Skill skill = null;
			Skill next_skill = null;
			int next_open_grade = 0;

			int current_id = 0;

			skill = guardian.GetBasicSkill();
			if(skill != null)
			{
				skill_slots[0].Setup(skill);
				current_id = skill.id();
			}
			else
			{
				current_id = 0;
			}

			if(evolve_skill_context.Get(1, current_id, out next_skill, out next_open_grade))
			{
				skill_slots[0].SetupNext(next_skill, next_open_grade);
			}

			skill = guardian.GetEvolveSkill(2);
			if(skill != null)
			{
				skill_slots[1].Setup(skill);
				current_id = skill.id();
			}
			else
			{
				current_id = 0;
			}

			if(evolve_skill_context.Get(2, current_id, out next_skill, out next_open_grade))
			{
				skill_slots[1].SetupNext(next_skill, next_open_grade);
			}

			skill = guardian.GetEvolveSkill(3);
			if(skill != null)
			{
				skill_slots[2].Setup(skill);
				current_id = skill.id();
			}
			else
			{
				current_id = 0;
			}

			if(evolve_skill_context.Get(3, current_id, out next_skill, out next_open_grade))
			{
				skill_slots[2].SetupNext(next_skill, next_open_grade);
			}
		}

		void HideAllDesc()
		{
			desc_rune.gameObject.SetActive(false);
			desc_equip.gameObject.SetActive(false);
			desc_skill.gameObject.SetActive(false);
		}

		void OnBtnEquipSelect(ButtonControl b)
		{
			UI_ItemSlot slot = b.gameObject.GetComponent<UI_ItemSlot>();
			if(slot != null)
			{
				if(slot.game_item != null)
				{
					switch(slot.game_item.equip_type())
					{
					case EQUIP_TYPE_RUNE:
						desc_equip.gameObject.SetActive(false);
						desc_skill.gameObject.SetActive(false);
						// Opens the rune panel when it is hidden or showing a different rune, and
						// closes it on a second tap of the same rune. The flag passed to Setup is
						// whether the viewer's guardian group is nonzero.
						if(
							!desc_rune.gameObject.activeSelf
							|| desc_rune.rune != slot.game_item
							)
						{
							desc_rune.Setup(
								slot.game_item,
								model_viewer.Guardian.GetGroup() != 0
								);
							desc_rune.gameObject.SetActive(true);
						}
						else
						{
							desc_rune.gameObject.SetActive(false);
						}
						break;

					case EQUIP_TYPE_HEADGEAR:
					case EQUIP_TYPE_L_ARM:
					case EQUIP_TYPE_WEAPON:
					case EQUIP_TYPE_ARMOR:
						desc_skill.gameObject.SetActive(false);
						desc_rune.gameObject.SetActive(false);
						// Here the open panel is matched against the slot object itself, not
						// against the item in it.
						if(
							!desc_equip.gameObject.activeSelf
							|| desc_equip.cur_item != slot
							)
						{
							desc_equip.gameObject.SetActive(true);
							desc_equip.Setup(slot);
						}
						else
						{
							desc_equip.gameObject.SetActive(false);
						}
						break;
					}
				}
			}
		}

		void OnBtnSkillSelect(ButtonControl b)
		{
			// The sender is the skill icon itself, registered through its own SetCallback in
			// Awake.
			UI_Challenge_Skill_Icon slot =
				(UI_Challenge_Skill_Icon)b;
			if(slot != null)
			{
				// Slots with neither a current skill nor a next skill ignore taps.
				if(slot.skill_data != null || slot.next_skill_data != null)
				{
					if(
						!desc_skill.gameObject.activeSelf
						|| slot != selected_skill_slot
						)
					{
						HideAllDesc();
						// With a next skill, the open grade and a first-slot flag are passed.
						// Otherwise the grade is 0, and the flag is true only for the first slot
						// in guardian view.
						if(slot.next_skill_data != null)
						{
							desc_skill.Setup(
								slot.skill_data,
								slot.next_skill_data,
								slot.next_open_grade,
								slot == skill_slots[0]
								);
						}
						else
						{
							desc_skill.Setup(
								slot.skill_data,
								slot.next_skill_data,
								0,
								model_viewer.Guardian != null && slot == skill_slots[0]
								);
						}

						selected_skill_slot = slot;
						desc_skill.gameObject.SetActive(true);
					}
					else
					{
						desc_skill.gameObject.SetActive(false);
					}
				}
			}
		}

		void OnSelectGuardian(Guardian g)
		{
			RefreshGuardianView(g);
		}

		void OnSelectPlayer(PlayerCharacter pc)
		{
			RefreshPcView(pc);
		}
	}
}
