/*
 * A boss card that adds an event-skill slot and a row of skill slots, one per skill from the base
 * Setup. Skill descriptions marked as boss info are flattened and passed to the deck-select
 * screen. The card's x position depends on its skill count.
 */
using UnityEngine;
using TelteLor.Scene;
using TelteLor.UI;
using TelteLor;
using GarriNex.SandBox;
using skill_value = A.skill_active_data;

namespace GarriNex.MainUI
{
	public class UI_Stage_FieldMonsterDeck_Item_Boss : UI_Stage_FieldMonsterDeck_Item
	{
		public UI_Select_Skill_Item event_skill;
		
		public Transform skill_info;
		public UI_Select_Skill_Item[] boss_skill_item;

		public override void Setup (RefMonster.RefMonster_Record ref_mob_data, int level)
		{
			// The base call comes first because cur_skills, which the slot loop below reads, is
			// filled by it.
			base.Setup (ref_mob_data, level);

			// The event_skill slot is shown only when the boss has an event skill.
			if (ref_mob_data.Event_skill > 0)
			{
				var sk = new skill_value(null);
				var skdata = sk.Setup((int)ref_mob_data.Event_skill);
				
				if(event_skill != null)
				{
					event_skill.gameObject.SetActive(true);
					event_skill.Setup(sk);
				}
			}
			else if (event_skill != null)
			{
				// A pooled card may have shown an event skill earlier, so the slot is hidden again
				// when the boss has none.
				event_skill.gameObject.SetActive(false);
			}

			if (boss_skill_item.Length > 0)
			{
				int i = 0;
				foreach(var st in cur_skills)
				{
					boss_skill_item[i].gameObject.SetActive(true);
					boss_skill_item[i].Setup(st);
					if(st.HasBossInfo())
					{
						var texts = st.GetDescBlocks("^0", "^7");
						foreach (var block in texts)
							block.text = block.text.Replace("\n", " ");

						UI_Stage_Deck_Select.instance.SetBossSkillInfo(texts);
					}

					++i;
				}

				if(i > 0)
				{
					// The x position is chosen by skill count; three skills, for example, read
					// ref_skill_pos[2] from the challenge-boss strip.
					float ref_xpos = UI_Stage_Deck_Select.instance.challenge_boss_deck.ref_skill_pos[i-1];
					Vector3 pos = new Vector3(ref_xpos, this.transform.localPosition.y, this.transform.localPosition.z);
					this.transform.localPosition = pos;
				}
				
				// Slots after the last skill are hidden, so the row matches the current skill
				// count.
				for(; i<boss_skill_item.Length; ++i)
					boss_skill_item[i].gameObject.SetActive(false);
			}
		}

		public override void Update ()
		{
			base.Update ();

			// In Challenge mode the position is applied again every frame, which undoes any other
			// layout step that moves the card.
			if(UI_Stage_Deck_Select.instance.battle_mode == A.OfflineGameMode.Challenge)
			{
				if(cur_skills.Length > 0)
				{
					float ref_xpos = UI_Stage_Deck_Select.instance.challenge_boss_deck.ref_skill_pos[cur_skills.Length-1];
					if(this.transform.localPosition.x != ref_xpos)
					{
						Vector3 pos = new Vector3(ref_xpos, this.transform.localPosition.y, this.transform.localPosition.z);
						this.transform.localPosition = pos;
					}
				}
			}
		}

		public UI_Select_Skill_Item FindSkillSlot(UnityEngine.Collider col)
		{
			foreach(var item in boss_skill_item)
			{
				// Returns the skill slot whose collider was hit, or null if none matches.
				if(item.col == col) return item;
			}
			return null;
		}

		public override void OnTouched()
		{
		}
		
		public override void OnReleaseTouched()
		{
		}
	}
}
