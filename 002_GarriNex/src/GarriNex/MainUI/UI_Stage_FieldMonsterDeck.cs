/*
 * Builds and shows the horizontal strip of enemy cards for the selected battle decks, and shows a
 * skill tooltip while a card is held. MakeItem gathers monsters from each deck group's three
 * slots, drops duplicates and filtered types, and spawns one pooled card per monster, with the
 * stage boss and challenge bosses at the front. RearrangeNow centres the strip and stores that
 * position, and Update puts the strip back there every frame. Touch handling keeps the currently
 * held card in selected_monster_item between the down and up events.
 */
using System.Collections.Generic;
using UnityEngine;
using TelteLor.Scene;
using TelteLor.UI;
using TelteLor;
using GarriNex.SandBox;
using DeckGroup = A.MapBattleGroups;

namespace GarriNex.MainUI
{


	public class UI_Stage_FieldMonsterDeck : ScrollBoardControlH
	{
		/// <summary>
		/// Monster Type codes that MakeItem checks: 51 gets a boss card, 91–93 are skipped, and 11
		/// sorts first in CompairMobDeck.
		/// </summary>
		public const int Challenge_boss_type = 51;
		public const int SummonStone_monster1_type = 91;
		public const int SummonStone_monster2_type = 92;
		public const int SummonStone_monster3_type = 93;
		public const int mob_type_boss = 11;

		public UI_Stage_FieldMonsterDeck_Item_Boss boss_item_source;
		public UI_Stage_FieldMonsterDeck_Item monster_source;
		public Vector3 desc_offset;
		public UI_Tooltip_Skill desc_mob_skills;

		
		/// <summary>
		/// Per-skill-count x positions, read by boss cards as ref_skill_pos[skill count - 1].
		/// </summary>
		public Vector3[] ref_monster_pos;
		public float[] ref_skill_pos;
		private UI_Stage_FieldMonsterDeck_Item[] _items;
		/// <summary>
		/// Strip position from the last RearrangeNow, which Update restores every frame.
		/// </summary>
		private Vector3 center_pos;


		public override void Awake()
		{
			base.Awake ();
			// The templates stay hidden and are only used as sources that Pool.Spawn copies.
			boss_item_source.gameObject.SetActive(false);
			monster_source.gameObject.SetActive(false);

			if(desc_mob_skills != null)
				desc_mob_skills.gameObject.SetActive(false);
		}

		public override void DeleteItem (ScrollBoardItemH item)
		{
			// Cards come from Pool.Spawn, so they go back to the pool here rather than being
			// destroyed.
			TelteLor.Scene.Pool.Despawn (item.transform);
		}

		private sealed class DeckMobInfo
		{
			/// <summary>
			/// Cards are keyed by ref_id and level together, so one monster at two levels gives two
			/// cards; for example, ref 1001 at level 5 gets the key "1001:5".
			/// </summary>
			public int ref_id;
			public int level;
			public RefMonster.RefMonster_Record record;
			
			public string GetKey() { return GetKey(ref_id, level); }
			public static string GetKey(int ref_id, int level) { return ref_id + ":" + level; }
		}

		private sealed class CompairMobDeck : IComparer<RefMonster.RefMonster_Record>
		{
			public CompairMobDeck()
			{
			}

			/// <summary>
			/// Records of the same Type compare by Sort_order, so 3 against 5 gives -2. Otherwise a
			/// type-11 record comes before any other type.
			/// </summary>
			public int Compare(RefMonster.RefMonster_Record a, RefMonster.RefMonster_Record b)
			{
				if (a.Type == b.Type)
				{
					return (int) a.Sort_order - (int) b.Sort_order;
				}
				if (a.Type == UI_Stage_FieldMonsterDeck.mob_type_boss)
				{
					return -1;
				}
				return b.Type == UI_Stage_FieldMonsterDeck.mob_type_boss ? 1 : (int) a.Sort_order - (int) b.Sort_order;
			}
		}

		public UI_Stage_FieldMonsterDeck_Item[] MakeItem(UI_Stage_Deck_Select.DeckGroupInfo[] battle_select_ids, int boss_refid)
		{
			// Clears the previous cards first, so each call rebuilds the whole strip.
			RemoveAllItems();

			var dic = new Dictionary<string, DeckMobInfo>();
			DeckMobInfo boss_mob = null;
			if (boss_refid != 0)
			{
				boss_mob = new DeckMobInfo();
				boss_mob.ref_id = boss_refid;
				boss_mob.record = RefMonster.GetInstance().GetMonster(boss_refid);
			}

			foreach (var dgroup in battle_select_ids)
			{
				// Each deck group holds up to three slot groups, numbered 1 to 3; a missing slot
				// is skipped.
				for (int i = 1; i <= 3; ++i)
				{
					var group_data = DeckGroup.Value(dgroup.group_id, i);
					if (group_data == null) continue;

					var mids = group_data.GetMobRefIDList();
					foreach (var m_id in mids)
					{
						if (m_id == boss_refid)
						{
							// The stage boss takes the level of the deck it appears in and never
							// gets an ordinary card.
							boss_mob.level = dgroup.level;
							continue;
						}

						var data = RefMonster.GetInstance().GetMonster(m_id);
						if(data.Type == SummonStone_monster1_type || data.Type == SummonStone_monster2_type 
						   || data.Type == SummonStone_monster3_type) continue;
						if(data.Type != Challenge_boss_type)
						{
							// Ordinary monsters with all five skill levels at zero get no card.
							// Challenge bosses are exempt from this check.
							if(data.Unit_skill0_level == 0 && data.Unit_skill1_level == 0 && data.Unit_skill2_level == 0 
							   && data.Unit_skill3_level == 0 && data.Unit_skill4_level == 0) continue;
						}
						// Only the first entry for a given ref and level pair is kept.
						if (dic.ContainsKey(DeckMobInfo.GetKey(m_id, dgroup.level))) continue;

						var mdung = new DeckMobInfo();
						mdung.level = dgroup.level;
						mdung.ref_id = m_id;
						mdung.record = data;
						dic.Add(mdung.GetKey(), mdung);
					}
				}
			}

			List<UI_Stage_FieldMonsterDeck_Item> ret_items = new List<UI_Stage_FieldMonsterDeck_Item>();
			if (boss_mob != null)
			{
				var boss_item = Pool.Spawn(boss_item_source.transform).gameObject;
				boss_item.gameObject.SetActive(true);
				ChildAttachData.AttachToParent(scroll_root, boss_item);
				var bc = boss_item.GetComponent<UI_Stage_FieldMonsterDeck_Item_Boss>();
				bc.owner = this;
				// In raid mode the boss shows the raid's rank instead of the deck level; this version's
				// raid has no rank (the server's raid info is its map and the damage dealt), so it is the
				// boss's level in the raid map's groups too.
				if (UI_Stage_Deck_Select.instance.battle_mode == A.OfflineGameMode.Raid)
				{
					bc.Setup(boss_mob.record, boss_mob.level);
				}
				else
				{
					bc.Setup(boss_mob.record, boss_mob.level);
				}
				
				ret_items.Add(bc);
			}
			foreach (var mdeck in dic.Values)
			{
				UI_Stage_FieldMonsterDeck_Item nonBossItem = null;

				if(mdeck.record.Type == Challenge_boss_type)
				{
					var challenge_boss = Pool.Spawn(boss_item_source.transform).gameObject;
					challenge_boss.gameObject.SetActive(true);
					
					ChildAttachData.AttachToParent(scroll_root, challenge_boss);
					nonBossItem = challenge_boss.GetComponent<UI_Stage_FieldMonsterDeck_Item_Boss>();
					// Each challenge boss is inserted at index 0, so it comes before the stage
					// boss and before any challenge boss added earlier.
					ret_items.Insert(0, nonBossItem);
				}
				else
				{
					var nonBossItemObj = Pool.Spawn(monster_source.transform).gameObject;
					nonBossItemObj.gameObject.SetActive(true);
					
					ChildAttachData.AttachToParent(scroll_root, nonBossItemObj);
					nonBossItem = nonBossItemObj.GetComponent<UI_Stage_FieldMonsterDeck_Item>();
					ret_items.Add(nonBossItem);
				}

				nonBossItem.owner = this;
				nonBossItem.Setup(mdeck.record, mdeck.level);
			}
			_items = ret_items.ToArray();
			// _items keeps this file's card type for lookups, while items is the base board's list
			// used for layout and hit-testing.
			items = ret_items.ToArray();
			PostBuildItemList();

			// Smooth scrolling is turned off so the rearrange places the cards at once instead of
			// animating them.
			this.smooth_scroll = false;
			MarkRearrange ();
			return _items;
		}

		public override void RearrangeNow()
		{
			base.RearrangeNow ();
			if(items != null)
			{
				float width = 0;
				for(int i=0; i<items.Length; ++i)
					width += items[i].width;
				
				var pos = scroll_root.localPosition;
				// Centres the cards in the page. For example, a page 800 wide with cards 500 wide
				// in total gives x = init_scroll_pos + 150.
				pos.x = init_scroll_pos + (scroll_page_size - width) / 2.0f;
				scroll_root.localPosition = pos;
				
				center_pos = pos;
			}
		}

		public UI_Stage_FieldMonsterDeck_Item FindSeariesMonster(int type)
		{
			foreach(var item in _items)
			{
				// Returns the first card whose series matches, or null if none does; this depends
				// on MakeItem having filled _items.
				if(item.Searies == type)
					return item;
			}
			return null;
		}

		public override void Update ()
		{
			base.Update ();

			Process_Input ();
			// Holds the strip at its centred position so drags cannot move it.
			if(scroll_root.localPosition != center_pos)
				scroll_root.localPosition = center_pos;
		}

		private UI_Stage_FieldMonsterDeck_Item FindItem(UnityEngine.Collider col)
		{
			foreach(UI_Stage_FieldMonsterDeck_Item item in items)
			{
				if(item.col == col)
					return item;
			}
			return null;
		}

		UI_Stage_FieldMonsterDeck_Item selected_monster_item;
		private void Process_Input()
		{
			// Touches are handled only while this board's input layer is the active one.
			if(this.input_layer != TelteLor.InputModule.layer) return;
			var td = TelteLor.InputModule.SingleTouchDown();
			if(td != null)
			{
				if(selected_monster_item != null)
				{
					// Releases the card held before, so that only one card shows as pressed.
					selected_monster_item.OnReleaseTouched();
				}

				var col = TelteLor.InputModule.HitCollider(td.pos);
				selected_monster_item = FindItem(col);
				if(selected_monster_item != null)
				{
					selected_monster_item.OnTouched();
					// The tooltip stays open until the next touch-up.
					ShowMonsterTip(selected_monster_item);
				}
			}
			
			td = TelteLor.InputModule.SingleTouchUp();
			if(td != null)
			{
				if(selected_monster_item != null)
				{
					selected_monster_item.OnReleaseTouched();
					selected_monster_item = null;
					HideMonsterTip();
				}
			}
		}

		private void ShowMonsterTip(UI_Stage_FieldMonsterDeck_Item item)
		{
			if(item == null || item.MonsterRef == null
			   || desc_mob_skills == null || item.icon == null) return;
			
			Vector3 screen_pos = UnityEngine.Camera.main.WorldToScreenPoint(item.icon.transform.position);

			Vector3 local_pos = desc_mob_skills.transform.parent.InverseTransformPoint(item.icon.transform.position);
			// An icon on the left half of the screen gets a left-aligned tooltip shifted right by
			// desc_offset.x. On the right half, the tooltip is right-aligned and shifted left, so
			// it opens toward the screen centre.
			if(screen_pos.x < UnityEngine.Screen.width / 2.0f)
			{
				desc_mob_skills.board.align_h = TelteLor.UI.FrameBoard.HAlign.Left;
				local_pos.x += desc_offset.x;
			}
			else
			{
				desc_mob_skills.board.align_h = TelteLor.UI.FrameBoard.HAlign.Right;
				local_pos.x -= desc_offset.x;
			}
			local_pos.y += desc_offset.y;
			
			desc_mob_skills.transform.localPosition = local_pos;
			// The tooltip is shown only if its Setup reports success.
			if(desc_mob_skills.Setup(RefGameText.GetName(item.MonsterRef.Name), item.MonsterLevel, 
			                         item.Searies, item.Skills) == true)
				desc_mob_skills.gameObject.SetActive(true);
		}

		private void HideMonsterTip()
		{
			if(desc_mob_skills != null)
				desc_mob_skills.gameObject.SetActive(false);
		}

		public UI_Select_Skill_Item FindSkillSlot(UnityEngine.Collider col)
		{
			// Only the first card is checked, and only when it is a boss card; this is where
			// MakeItem puts a boss card if there is one.
			if(_items.Length > 0)
			{
				var boss_item = _items[0] as UI_Stage_FieldMonsterDeck_Item_Boss;
				if(boss_item != null)
					return boss_item.FindSkillSlot(col);
			}
			return null;
		}
	}
}
