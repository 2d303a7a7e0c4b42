/*
 * Drives a scrolling board that lists guardian essences and guardian recipes, and shows detail and
 * skill panels for the selected entry. RebuildRecipeItems builds pooled rows: a separator plus
 * three essence rows, then the recipe rows sorted by CompairRecipeBuildState, and it marks
 * buildable ones. Update rebuilds the board whenever the essence cache revision differs from the
 * one stored in revision_board, and feeds touches to the skill tooltip while the detail panel is
 * visible. Taps resolve to a slot through collider matching; selecting a slot attaches a
 * description under its row and reports to parent_obj through SendMessage. Tapping the selected
 * slot again clears the selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;
using A;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
/// <summary>
/// Scroll board whose items are UI_Guardian_RowV2 rows; the selection, row arrays and essence-cache
/// revision below are shared by all of its handlers.
/// </summary>
public class UI_Isabel_board : ScrollBoardControl
{	
	/// <summary>
	/// Inspector-wired stat panel for one guardian; Setup(null) hides it, and IsActivate reports
	/// whether it is visible.
	/// </summary>
	[Serializable]
	public class DetailInfo
	{
		public Transform  root_detail_info;
		public TextLabel txt_name;
		public MeshSprite ms_star;
		public MeshSprite ms_class;
		public TextLabel txt_class;
		public TextLabel txt_level;
		public TextLabel txt_cost;
		public TextLabel txt_basic_attack;
		public TextLabel txt_enchant_attack;
		public TextLabel txt_basic_shield;
		public TextLabel txt_enchant_shield;
		public TextLabel txt_critical_rate;
		public TextLabel txt_critical_damage;

		/// <summary>
		/// Fills every label from the guardian; a null guardian only hides the root, leaving the
		/// old texts in place.
		/// </summary>
		public void Setup(Guardian g)
		{
			root_detail_info.gameObject.SetActive(g != null);
			if (g == null) return;

			// Any selection in the equip manager is cleared only while that manager is active, so
			// the two panels never show a selection at once.
			if( UI_GuardianBoxV2.instance.equip_manager.gameObject.activeSelf )
			{
				UI_GuardianBoxV2.instance.equip_manager.ClearSelection();
			}
			
			txt_name.SetText(g.GetDisplayName());
			ms_star.SetRepeatCount(g.GetRecordGrade());
			// Class values 0 to 3 pick their own texture; 4 or higher all share the texture at
			// index 4.
			if (g.GetClass() < 4)
				ms_class.SetTexture(UI_Guardian_Desc_Isabel.texture_class[g.GetClass()], AssetType.TEX_DATA);
			else
				ms_class.SetTexture(UI_Guardian_Desc_Isabel.texture_class[4], AssetType.TEX_DATA);
			
			txt_class.SetText(UI_Guardian_Desc_Isabel.class_name[g.GetClass()]);
			txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL_MAX_V2", g.GetMaxLevel())); // GetGuardianUid() is the guardian's uid: the max level is meant
			// "N0" adds group separators and no decimals, e.g. 12345 becomes "12,345".
			txt_cost.SetText(g.GetDeckCost().ToString("N0"));
			txt_basic_attack.SetText(g.GetAttackWithoutEnchant().ToString("N0"));
			txt_enchant_attack.SetText(g.GetAttackFromEnchant().ToString("N0"));
			txt_basic_shield.SetText(g.GetShieldWithoutEnchant().ToString("N0"));
			txt_enchant_shield.SetText(g.GetShieldFromEnchant().ToString("N0"));
			// "F2" keeps two decimals before the percent sign, e.g. 12.5 becomes "12.50%".
			txt_critical_rate.SetText(string.Format("{0}%", g.__n70e34c863b2cd26829ca7eaf().ToString("F2")));
			txt_critical_damage.SetText(string.Format("{0}%",g.__n7a53cc5deb60512f3dacacc7().ToString("F2")));
		}
		
		public bool IsActivate { get { return root_detail_info.gameObject.activeSelf; } }
	}
	
	/// <summary>
	/// Skill slots of the selected guardian, plus a tooltip that stays open while a slot is held
	/// down.
	/// </summary>
	[Serializable]
	public class SkillInfo
	{
		/// <summary>
		/// Skill refs for the three displayed slots at one evolution grade, indexed 0 to 2 for
		/// slots 1 to 3.
		/// </summary>
		public class EvolveSkill
		{
			public int grade;
			public int[] skill_ref = new int[3];
		}

		public Transform root;
		public UI_Equip_Guardian_Skill[] skill_slots;
		public MeshSprite ms_leader_Skill;
		public Transform root_tooltip;
		public TextLabel txt_skill_name;
		public TextLabel txt_skill_cool;
		public TextLabel txt_skill_desc;

		/// <summary>
		/// Keyed by evolution grade, refilled by BuildEvolvSkill for each guardian shown.
		/// </summary>
		private Dictionary<int, EvolveSkill> evolvable_akills = new Dictionary<int, EvolveSkill>();
		
		/// <summary>
		/// Maps a touched collider back to its skill slot, or null when the touch hit anything
		/// else.
		/// </summary>
		public UI_Equip_Guardian_Skill FindSlot(Collider col)
		{
			foreach (var s in skill_slots)
			{
				if (s.col == col)
					return s;
			}
			return null;
		}
		
		public void Setup(Guardian g)
		{
			InitSkillWithEvolve(g);
		}

		/// <summary>
		/// slotid is 1-based. Returns the first enumerated evolution entry whose ref in that slot
		/// differs from the current one, as a level-1 preview skill with the grade that unlocks it.
		/// An empty slot passes 0 as its current ref, so any entry with a nonzero ref in that slot
		/// counts.
		/// </summary>
		bool GetGuardianNext(Guardian g, int slotid, long cur_skillid, out Skill next_skill, out int grade)
		{
			foreach ( var skillset in evolvable_akills.Values )
			{
				if (skillset.skill_ref[slotid-1] == cur_skillid) continue;

				grade = skillset.grade;
				next_skill = new Skill(g);
				next_skill.SetRefIdAndLevel(skillset.skill_ref[slotid - 1], 1);
				return true;
			}

			next_skill = null;
			grade = 0;
			return false;
		}

		/// <summary>
		/// Collects the evolution rows above the guardian's grade. For grade 3 with table rows at
		/// grades 4 and 5 but none at 6, the dictionary ends with keys 4 and 5.
		/// </summary>
		void BuildEvolvSkill(Guardian g)
		{
			evolvable_akills.Clear();

			int next_evolve_grade = g.GetRecordGrade() + 1;
			for (; ; )
			{
				// The loop stops at the first grade with no row, so a gap in grades ends the
				// search.
				GuardianTableModel.GuardianRow evolveinfo = GuardianTableModel.GetInstance().GetGuardianByEvolutionGroup( g.GetEvolutionGroupId(), next_evolve_grade);
				
				if (evolveinfo == null) break;
				
				EvolveSkill k = new EvolveSkill();
				k.grade = next_evolve_grade;
				k.skill_ref[0] = (int)evolveinfo.skill_ref_1;
				k.skill_ref[1] = (int)evolveinfo.skill_ref_2;
				k.skill_ref[2] = (int)evolveinfo.skill_ref_3;
				
				evolvable_akills.Add(next_evolve_grade, k);
				
				++next_evolve_grade;
			}
		}
		
		/// <summary>
		/// For each slot id from 1 up to the count, excluding 0, skill_slots[slot_idx - 1] shows
		/// the current skill, a next-evolution preview, or both. A slot is visible if it has
		/// either.
		/// </summary>
		void InitSkillWithEvolve(Guardian g)
		{
			BuildEvolvSkill(g);
			
			int grade;
			int display_slot_count = 0;
			for (int slot_idx = 1; slot_idx < (int)(SKILL_SLOT_ID.SKILL_SLOT_ID__COUNT); ++slot_idx)
			{
				Skill evolve_skill = null;
				
				Skill cur_skill = g.GetSkillAt(slot_idx);
				long cur_skill_ref = 0;
				bool b_activate = false;
				
				if (cur_skill != null)
				{
					// This ref is what GetGuardianNext compares with the table refs to tell a
					// changed skill from the same one.
					cur_skill_ref = cur_skill.thw();
					skill_slots[slot_idx - 1].Setup(cur_skill);
					// Clears a preview left from a previously shown guardian before
					// GetGuardianNext possibly sets a new one.
					skill_slots[slot_idx - 1].SetupNext(null, 0);
					b_activate = true;
				}
				else
				{
					skill_slots[slot_idx - 1].MakeEmpty();
				}

				if (GetGuardianNext(g, slot_idx, cur_skill_ref, out evolve_skill, out grade))
				{
					skill_slots[slot_idx - 1].SetupNext(evolve_skill, grade);
					
					b_activate = true;
				}
				
				skill_slots[slot_idx - 1].gameObject.SetActive(b_activate);
				if (b_activate) ++display_slot_count;
				
				// 첫번째 슬롯은 대표기, 일단 첫번째슬롯이라고 가정한다.
				if (slot_idx == 1) ms_leader_Skill.gameObject.SetActive(b_activate);
			}

			// Hides by count, not by slot index: with two slots made visible, every slot from
			// index 2 to the end is turned off.
			for( ; display_slot_count < skill_slots.Length; ++display_slot_count )
			{
				skill_slots[display_slot_count].gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// A locked slot has no current skill but a preview, meaning the skill opens only after
		/// evolution.
		/// </summary>
		public UI_Equip_Guardian_Skill FirstGetLockedSlot()
		{
			foreach (var s in skill_slots)
			{
				if (s.GetSkillActive() == null && s.GetNextSkillActive() != null)
					return s;
			}
			return null;
		}
		
		/// <summary>
		/// Three cases: a current skill, with a green note if an upgrade exists; only a preview,
		/// with a red note giving the evolution grade needed; or neither, which hides the tooltip.
		/// </summary>
		public void SetupSkillTooltip(UI_Equip_Guardian_Skill skillslot)
		{
			Skill skill_active = skillslot.GetSkillActive();
			Skill skill_next = skillslot.GetNextSkillActive();

			if (skill_active != null)
			{
				txt_skill_name.SetText(skill_active.GetSkillName());
				
				if (skill_active.IsPassiveSkill()) txt_skill_cool.SetText(MultiLangTable.GetString("INVENTORY_ITEM_INFO_SKILL_PASSIVE"));
				else txt_skill_cool.SetText(MultiLangTable.GetString("INVENTORY_ITEM_INFO_COOLTURN", skill_active.ron()));
				TextLabel.TextBlock[] desc_blocks = skill_active.GetDescriptionBlocks();

				if (skill_next != null)
				{
					string txt = string.Format("\n{0}", MultiLangTable.GetString("CAN_UPGRADE_SKILL_IN_GRADE", skillslot.GetNextOpenGrade()));
					// Green is (76, 161, 0) in 0–255 terms, converted to Unity's 0–1 channel
					// range.
					desc_blocks = TextLabel.AddTail(desc_blocks, txt, new Color(76.0f / 255.0f, 161.0f / 255.0f, 0.0f));
				}
				txt_skill_desc.SetTextBlocks(desc_blocks);
			}
			else if (skill_next != null)
			{
				txt_skill_name.SetText(skill_next.GetSkillName());

				if (skill_next.IsPassiveSkill()) txt_skill_cool.SetText(MultiLangTable.GetString("INVENTORY_ITEM_INFO_SKILL_PASSIVE"));
				else txt_skill_cool.SetText(MultiLangTable.GetString("INVENTORY_ITEM_INFO_COOLTURN", skill_next.ron()));

				// With no owned skill, the description is built from the preview's ref, level and
				// extra value rather than from GetDescriptionBlocks.
				TextLabel.TextBlock[] desc_blocks = RefGameText.GetDesc_TextBlock( skill_next.thw(), skill_next.GetSkillLevel(), "^E", "^F", skill_next.tib() );

				string txt = string.Format("\n{0}", MultiLangTable.GetString("NEED_EVOLUTION_SKILL", skillslot.GetNextOpenGrade()));
				desc_blocks = TextLabel.AddTail(desc_blocks, txt, Color.red);
				txt_skill_desc.SetTextBlocks(desc_blocks);
			}
			else
			{
				root_tooltip.gameObject.SetActive(false);
			}
		}
		
		public void Process_Input()
		{
			// Down on a slot opens the tooltip; any touch release anywhere closes it, so it shows
			// only while held.
			TouchData t = InputModule.SingleTouchDown();
			if (t != null)
			{
				Collider col = InputModule.HitCollider(t.pos);
				if (col != null)
				{
					UI_Equip_Guardian_Skill skillslot = FindSlot(col);
					if (skillslot != null)
					{
						root_tooltip.gameObject.SetActive(true);
						// Only the y moves, lining the tooltip up with the touched slot's row
						// while keeping its own x and z.
						root_tooltip.localPosition = new Vector3(root_tooltip.localPosition.x, skillslot.transform.localPosition.y, root_tooltip.localPosition.z);
						SetupSkillTooltip(skillslot);
					}
				}
			}
			
			t = InputModule.SingleTouchUp();
			if (t != null)
			{
				if (root_tooltip.gameObject.activeSelf)
				{
					root_tooltip.gameObject.SetActive(false);
				}
			}
		}
		
	}

	public DetailInfo detail_info;
	public SkillInfo skill_info;

	/// <summary>
	/// Essence-cache revision the rows were last built for; -1 after Init so the next check
	/// rebuilds.
	/// </summary>
	int revision_board;

	public GameObject parent_obj;
	public UI_Guardian_Desc_Isabel desc;
	public UI_Guardian_Desc_Essence essence_desc;

	/// <summary>
	/// Templates that rows are spawned from through the pool; Start hides them so only spawned
	/// copies appear.
	/// </summary>
	public UI_Guardian_RowV2 row_source;
	public UI_Guardian_RowV2 row_essence_source;
	public UI_Guardian_RowV2 row_seperate;
	public MeshSprite ms_select_slot;

	/// <summary>
	/// Every row built by the last MakeRows call, separator and essence rows included; OnTouchDown
	/// searches it.
	/// </summary>
	UI_Guardian_RowV2[] row_items = null;
	protected UI_Guardian_Item selected_guardian_item = null;
	protected UI_Guardian_RowV2 selected_row = null;

	/// <summary>
	/// Ranks recipes by the table row of the guardian they produce; each compare does two table
	/// lookups.
	/// </summary>
	class Comparer_ReciepeUsable : IComparer<RefGuardianRecipe.RefGuardianRecipe_Record>
	{
		public int Compare(RefGuardianRecipe.RefGuardianRecipe_Record a, RefGuardianRecipe.RefGuardianRecipe_Record b)
		{
			GuardianTableModel.GuardianRow gi_a = GuardianTableModel.GetGuardian((int)a.target_guardian_ref_id);
			GuardianTableModel.GuardianRow gi_b = GuardianTableModel.GetGuardian((int)b.target_guardian_ref_id);
			// Orders by grade, then guardian_group, then guardian_class, each descending, and finally by name ascending.
			if( gi_a.grade != gi_b.grade )
				return (int)gi_b.grade - (int)gi_a.grade;
			if( gi_a.guardian_group != gi_b.guardian_group )
				return gi_b.guardian_group - gi_a.guardian_group;
			if( gi_a.guardian_class != gi_b.guardian_class )
				return gi_b.guardian_class - gi_a.guardian_class;
			return string.Compare(RefGameText.GetName((int)gi_a.ref_id), RefGameText.GetName((int)gi_b.ref_id));
		}
	}

	/// <summary>
	/// Sort order for the recipe rows built in RebuildRecipeItems.
	/// </summary>
	class CompairRecipeBuildState : IComparer<AffordanceChecker.cache_essence_count.RecipeBuildInfo>
	{
		public int Compare(AffordanceChecker.cache_essence_count.RecipeBuildInfo a, AffordanceChecker.cache_essence_count.RecipeBuildInfo b)
		{
			// Buildable recipes come first, then those with held pieces. After that come grade, guardian_group,
			// guardian_class and ref_id, each descending.
			if( a.buildable != b.buildable )
				return a.buildable ? -1 : 1;
			if( !a.piece_count.Equals(0) != !b.piece_count.Equals(0) )
				return !a.piece_count.Equals(0) ? -1 : 1;
			if( a.target_guardian.grade != b.target_guardian.grade )
				return (int)b.target_guardian.grade - (int)a.target_guardian.grade;
			if( a.target_guardian.guardian_group != b.target_guardian.guardian_group )
				return b.target_guardian.guardian_group - a.target_guardian.guardian_group;
			if( a.target_guardian.guardian_class != b.target_guardian.guardian_class )
				return b.target_guardian.guardian_class - a.target_guardian.guardian_class;
			return (int)b.target_guardian.ref_id - (int)a.target_guardian.ref_id;
		}
	}

	/// <summary>
	/// Read-only view of the selected slot for callers outside the board.
	/// </summary>
	public UI_Guardian_Item selected_recipe_item { get { return selected_guardian_item; } }

	public override void Awake()
	{
		base.Awake ();

		// Starts with the stat panel hidden until a guardian is selected.
		detail_info.Setup(null);
	}
	
	public override void Start()
	{
		base.Start();
		row_source.gameObject.SetActive(false);
		row_essence_source.gameObject.SetActive(false);
		row_seperate.gameObject.SetActive(false);
	}
	
	UI_Guardian_Item down_item = null;
	
	/// <summary>
	/// Presses the item under the first touch, releasing any item still held from an earlier touch
	/// first so at most one item is pressed.
	/// </summary>
	protected override void OnTouchDown()
	{
		if (items == null) return;
		// Touches outside the clipped scroll area are ignored.
		if( !clipper.IsTouchInside(first_touch) ) return;
		
		if( down_item != null )
		{
			down_item.OnUp();
			down_item = null;
		}
		
		foreach(var row in row_items)
		{
			foreach( var item in row.slots )
			{
				if( item.col == col_start )
				{
					item.OnDown();
					down_item = item;
					break;
				}
			}
			if( down_item != null ) break;
		}
	}

	protected override void OnTouchUp()
	{
		if( down_item != null )
		{
			down_item.OnUp();
			down_item = null;
		}
	}

    /// <summary>
    /// Moves the shared selection sprite under the new slot, detaches the description from the old
    /// row, then attaches either the essence or the guardian description depending on the item
    /// type.
    /// </summary>
    public virtual void OnSlotSelChanged(UI_Guardian_Item new_slot)
	{
		new_slot.select = ms_select_slot;
		ms_select_slot.transform.parent = new_slot.transform;
		ms_select_slot.transform.localPosition = Vector3.zero;

		if ( selected_row != null)
		{
            selected_row.DetachDesc();
            desc.gameObject.SetActive (false);
			essence_desc.gameObject.SetActive (false);
		}

		new_slot.OnSelected ();
		selected_guardian_item = new_slot;
		// owner2 is the row set for each slot when the rows were built, so the selected row
		// follows the slot.
		selected_item = selected_row = new_slot.owner2;

        if ( new_slot.RefItem.ria == (int)ItemType.GUARDIAN_ESSENCE )
		{
			essence_desc.Setup(selected_guardian_item, UI_Guardian_BoardV2.ShowType.Menu);
			essence_desc.gameObject.SetActive(true);
			detail_info.Setup(null);
			selected_row.AttachDesc(essence_desc);
			
			// The message name tells parent_obj which kind of entry was chosen; OnSelChangeRecipe
			// is sent for the other branch.
			parent_obj.SendMessage("OnSelChangeEssence", new_slot);
		}
		else
		{
			desc.Setup(selected_guardian_item, UI_Guardian_BoardV2.ShowType.Menu);
			desc.gameObject.SetActive(true);
			detail_info.Setup(new_slot.GetGuardian());
			skill_info.Setup(new_slot.GetGuardian());
			selected_row.AttachDesc(desc);
			
			parent_obj.SendMessage("OnSelChangeRecipe", new_slot);
		}
		
		// Scrolls the selected row to the top and re-applies clipping to the scroll content, which
		// now includes the attached description.
		force_scroll_to_item = selected_row;
		force_scroll_to_top = true;
		Clipper.Setup_R( scroll_root.gameObject, clipper );
	}

    /// <summary>
    /// Reached when the already selected slot is tapped again: parks the selection sprite under
    /// scroll_root, hides panels and clears the selection.
    /// </summary>
    public virtual void OnSameSlotSelClicked()
	{
		HideItem( new Component[] { desc, essence_desc, ms_select_slot } );
		ms_select_slot.transform.parent = scroll_root.transform;
		ms_select_slot.transform.localPosition = Vector3.zero;
		ms_select_slot.gameObject.SetActive (false);
		detail_info.Setup (null);

		if (selected_item != null)
		{
            selected_guardian_item.OnDeselected();
			selected_row.DetachDesc();
			force_scroll_to_item = selected_row;
			force_scroll_to_top = true;
			selected_guardian_item.OnDeselected ();
			selected_guardian_item = null;
			selected_item = selected_row = null;

			// Which description is still active decides whether OnSelectSameEssence or
			// OnSelectSameRecipe is sent.
			if (essence_desc.gameObject.activeSelf)
			{
				parent_obj.SendMessage("OnSelectSameEssence");
				essence_desc.gameObject.SetActive(false);
			}
			else if (desc.gameObject.activeSelf)
			{
				parent_obj.SendMessage("OnSelectSameRecipe");
				desc.gameObject.SetActive(false);
			}

		}
	}

	protected override void Process_ItemClick(TouchData touch)
	{
		if (items == null) return;
		if( !clipper.IsTouchInside(touch) ) return;

		Collider col = InputModule.HitCollider(touch.pos);
		// Counts as a click only when the release hits the same collider the touch started on, so
		// a drag that ends on another slot selects nothing.
		if( col_start == null || col != col_start )
			return;
		
		UI_Guardian_Item slot = null;
		foreach(UI_Guardian_RowV2 row in items) // items are the base board's ScrollBoardItem[]: each is a guardian row
		{
			foreach( var item in row.slots )
			{
				if( item.col == col )
				{
					slot = item;
					break;
				}
			}
			if( slot != null )
				break;
		}
		
		if( slot != null )
		{
			if (slot != selected_guardian_item)
			{
				OnSlotSelChanged( slot );
			}
			else
			{
                OnSameSlotSelClicked();
			}
		}
	}

	/// <summary>
	/// Spawns a category header row from the pool with count 0 and parents it under the scroll
	/// content.
	/// </summary>
	private UI_Guardian_RowV2 MakeSeperator(string title, int count)
	{
		var seperator = TelteLor.Scene.Pool.Spawn (row_seperate.transform);
		seperator.gameObject.SetActive(true);
		
		TelteLor.Scene.ChildAttachData.AttachToParent(scroll_root, seperator.gameObject);
		
		UI_Guardian_RowV2 row = seperator.GetComponent<UI_Guardian_RowV2> ();
		row.owner = this;
		row.SetCategory (title, count);
		
		return row;
	}

	/// <summary>
	/// Adds one separator and three essence rows to rows and returns their slot count.
	/// RebuildRecipeItems fills nine of these slots, so the three rows must hold at least nine.
	/// </summary>
	private int MakeEssenceRows(ref List<UI_Guardian_RowV2> rows, out List<UI_Guardian_Item> maked_slots)
	{
		rows.Add(MakeSeperator(MultiLangTable.GetString("ITEM_GUARDIAN_ESSENCE"), 0));
		
		maked_slots = new List<UI_Guardian_Item> ();
		for (int i = 0; i < 3; ++i)
		{
			var o = TelteLor.Scene.Pool.Spawn (row_essence_source.transform);
			o.gameObject.SetActive(true);
			
			TelteLor.Scene.ChildAttachData.AttachToParent(scroll_root, o.gameObject);
			
			UI_Guardian_RowV2 row = o.GetComponent<UI_Guardian_RowV2> ();
			row.owner = this;
			foreach (var s in row.slots) s.owner2 = row;
			
			maked_slots.AddRange (row.slots);
			
			rows.Add (row);
		}
		
		return maked_slots.Count;
	}

	// 리턴은 make된 item의 개수(이게 슬롯 개수)
	private int MakeRows(ref List<UI_Guardian_RowV2> rows, int slot_len, out List<UI_Guardian_Item> maked_slots)
	{
        if (VersionConfig.IsPatchApplied("combine_essence"))
            rows.Add(MakeSeperator(MultiLangTable.GetString("ITEM_GUARDIAN_PIECE"), 0));

        maked_slots = new List<UI_Guardian_Item>();
		int row_count = (slot_len + row_source.slots.Length - 1) / row_source.slots.Length;
		if (row_count > 0)
		{
			for( int i = 0; i < row_count; ++i )
			{
				var o = TelteLor.Scene.Pool.Spawn (row_source.transform);
				o.gameObject.SetActive(true);
				
				TelteLor.Scene.ChildAttachData.AttachToParent(scroll_root, o.gameObject);
				
				UI_Guardian_RowV2 row = o.GetComponent<UI_Guardian_RowV2> ();
				row.owner = this;
				foreach (var s in row.slots) s.owner2 = row;
				
				maked_slots.AddRange (row.slots);
				
				rows.Add (row);
			}

			// Covers every row passed in by ref, not just the ones made here.
			row_items = rows.ToArray();
			return maked_slots.Count;
		}
		return 0;
	}
	
	
	/// <summary>
	/// Returns rows to the pool instead of destroying them, matching the Pool.Spawn calls in the
	/// row builders.
	/// </summary>
	public override void DeleteItem (ScrollBoardItem item)
	{
		TelteLor.Scene.Pool.Despawn (item.transform);
	}
	
	/// <summary>
	/// Clears selection and rows, then rebuilds the list: essence slots first when the patch is on,
	/// then recipe slots.
	/// </summary>
	private void RebuildRecipeItems()
	{
		HideItem (new Component[] { desc, essence_desc, ms_select_slot });
		
		detail_info.Setup (null);

		RemoveAllItems ();
		bool refreshTriggerNeeded = UI_GuardianBoxV2.instance.EssenceCache.check_n_refresh();

		List<UI_Guardian_RowV2> rows = new List<UI_Guardian_RowV2> ();
		List<UI_Guardian_Item> maked_rows = null;

		PlayerCharacter v = MainControl.instance.GetCharModel().char_data;
		CharacterItems cglist = v.GetBag();

        if (VersionConfig.IsPatchApplied("combine_essence"))
        {
            int slotlen = MakeEssenceRows(ref rows, out maked_rows);
            int essence_idx = 0;
            // Essences form a 3 by 3 grid: the outer loop over ix and the inner over i, each from
            // 1 to 3, fill slots 0 to 8 in order, each with the held count for that pair.
            for (int ix = 1; ix < 4; ++ix)
            {
                for (int i = 1; i < 4; ++i)
                {
                    var item = EssenceTable.GetEssenceItem(i, ix);
                    GameItem item_instance = new GameItem();
                    item_instance.SetRefIdAndCount(item.rhw, AffordanceChecker.instance.GetEssenceCount(i, ix));

                    maked_rows[essence_idx].gameObject.SetActive(true);
                    maked_rows[essence_idx].Init();
                    maked_rows[essence_idx].Setup(item_instance);
                    maked_rows[essence_idx].txt_item_count.gameObject.SetActive(true);

                    ++essence_idx;
                }
            }
        }

        var recipes = RefGuardianRecipe.GetAllGuardianRecipes();

        var compairs = new List<AffordanceChecker.cache_essence_count.RecipeBuildInfo>();
        foreach (var recipe in recipes)
        {
            // Recipes for which no build info is returned are left off the board.
            var rbi = AffordanceChecker.instance.essence_count.GetRecipeBuildInfo(recipe);
            if (rbi != null)
                compairs.Add(rbi);
        }
        compairs.Sort(new CompairRecipeBuildState());
        int midx = 0;
        int maxpiececount = compairs.Count;
        // maked_rows now holds only the recipe slots, so index midx lines up with compairs[midx].
        MakeRows(ref rows, maxpiececount, out maked_rows);
        bool refreshAffordance = false;
        while (midx < compairs.Count)
        {
            maked_rows[midx].gameObject.SetActive(true);
            maked_rows[midx].SetupForRecipe(compairs[midx].recipe);
            // Once any recipe is buildable this stays true; it is passed to the guardian box at
            // the end to update the tab's trigger.
            if (compairs[midx].buildable)
            {
                refreshAffordance = true;
                maked_rows[midx].registered.gameObject.SetActive(refreshAffordance);
            }

            // A slot is usable when pieces are held or the recipe is buildable; only held pieces
            // show a count.
            if (compairs[midx].piece_count > 0)
            {
                maked_rows[midx].txt_item_count.gameObject.SetActive(true);
                maked_rows[midx].txt_item_count.SetText(compairs[midx].piece_count.ToString());
                maked_rows[midx].SetSlotUseable(true);
            }
            else
            {
                if (compairs[midx].buildable)
                {
                    maked_rows[midx].SetSlotUseable(true);
                }
                else
                {
                    maked_rows[midx].SetSlotUseable(false);
                }
                maked_rows[midx].txt_item_count.gameObject.SetActive(false);
            }

            ++midx;
        }

        // Slots left over in the last row, beyond the recipe count, are hidden.
        while (midx < maked_rows.Count)
        {
            maked_rows[midx].gameObject.SetActive(false);
            ++midx;
        }

        items = rows.ToArray ();
		base.PostBuildItemList ();
		
		selected_row = null;
		selected_guardian_item = null;

		UI_GuardianBoxV2.instance.RefrshAffordanceTriggerTabIsabel(refreshAffordance);
	}


	/// <summary>
	/// Resets to an empty board: hides descriptions, clears any selection with OnSelectSameRecipe,
	/// and sets the revision to -1.
	/// </summary>
	public void Init()
	{
		HideItem( new Component[] { desc, essence_desc, ms_select_slot } );
		ms_select_slot.transform.parent = scroll_root.transform;
		ms_select_slot.transform.localPosition = Vector3.zero;
		ms_select_slot.gameObject.SetActive (false);
		detail_info.Setup (null);
		
		if (selected_item != null)
		{
            desc.gameObject.SetActive(false);
			selected_guardian_item.OnDeselected();
			selected_row.DetachDesc();
			selected_guardian_item.OnDeselected();
			selected_guardian_item = null;
			selected_item = selected_row = null;
			parent_obj.SendMessage("OnSelectSameRecipe");
		}

		RemoveAllItems();
		revision_board = -1;
	}

	public void SetForceScrollToTop(UI_Guardian_RowV2 row)
	{
		force_scroll_to_item = row;
		force_scroll_to_top = true;
		RearrangeNow();
	}
	
	/// <summary>
	/// Marks the board as current without rebuilding, so the next Check_n_Refresh skips the
	/// rebuild.
	/// </summary>
	public void forceSetBoardRevision()
	{
		revision_board = UI_GuardianBoxV2.instance.EssenceCache.Revision;
	}

	/// <summary>
	/// Rebuilds only when the cache revision has moved since the last build.
	/// </summary>
	public void Check_n_Refresh()
	{
		var essence_cache = UI_GuardianBoxV2.instance.EssenceCache;
		if (revision_board != essence_cache.Revision)
		{
			RebuildRecipeItems();
			revision_board = essence_cache.Revision;
		}
	}

	public override void Update()
	{
		base.Update ();

		if( detail_info.IsActivate )
		{
			skill_info.Process_Input();
		}

		// Refreshes only while this board's input layer is the active one.
		if (input_layer == InputModule.layer)
		{
			Check_n_Refresh();
		}
	}
	
	/// <summary>
	/// Returns the first slot across all rows whose RefItem.rhw equals the piece's GetItemUid()
	/// value, or null.
	/// </summary>
	public UI_Guardian_Item FindRecipeSlotByPiece(GameItem piece)
	{
		foreach (UI_Guardian_RowV2 row in items)
		{
			foreach (var slot in row.slots)
			{
				if (slot.RefItem.rhw == piece.GetItemUid())
					return slot;
			}
		}
		return null;
	}
	
	public UI_Guardian_Item FindRecipeSlotByRefItemID(int item_refid)
	{
		foreach (UI_Guardian_RowV2 row in items)
		{
			foreach (var slot in row.slots)
			{
				if (slot.RefItem.rhw == item_refid)
					return slot;
			}
		}
		return null;
	}
	
	/// <summary>
	/// registered is switched on only for buildable recipes in RebuildRecipeItems, so this finds
	/// the first buildable recipe in sorted order.
	/// </summary>
	public UI_Guardian_Item FindFirstMakablePieceSlot()
	{
		foreach (UI_Guardian_RowV2 row in items)
		{
			foreach (var slot in row.slots)
			{
				if (slot.registered.gameObject.activeSelf) return slot;
			}
		}
		
		return null;
	}
}

}
