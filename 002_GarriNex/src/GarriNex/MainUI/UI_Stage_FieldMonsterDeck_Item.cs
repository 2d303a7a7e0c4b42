/*
 * A single enemy card in the monster strip. Setup fills the icon, series icon and level label from
 * a monster record, and turns the record's non-zero skill ids into skill objects that the tooltip
 * and boss cards read through Skills. The touch hooks are empty here so that subclasses can
 * override them.
 */
using System.Collections.Generic;
using UnityEngine;
using TelteLor.Scene;
using TelteLor.UI;
using TelteLor;
using GarriNex.SandBox;
using skill_value = A.skill_active_data;

namespace GarriNex.MainUI
{
	public class UI_Stage_FieldMonsterDeck_Item : ScrollBoardItemH
	{
		/// <summary>
		/// Setup sets the textures of icon and series_type, so both fields must be assigned before
		/// it is called.
		/// </summary>
		public MeshSprite icon;
		public MeshSprite series_type;
		public TextLabel level;


		public Transform root_tooltip;
		public FrameBoard board_tooltip;
		public TextLabel txt_tooltip_skill_desc;
		

		protected int mob_level;
		protected int mob_searies;
		protected skill_value[] cur_skills;
		protected RefMonster.RefMonster_Record ref_monster_data;

		public int MonsterLevel { get { return mob_level; } }
		public int Searies { get { return mob_searies; } }
		public RefMonster.RefMonster_Record MonsterRef { get { return ref_monster_data; } }
		public skill_value[] Skills { get { return cur_skills; } }

		public virtual void Awake()
		{
			// The card's own tooltip starts hidden.
			if(root_tooltip != null)
				root_tooltip.gameObject.SetActive(false);
		}

		/// <summary>
		/// Must be called before the read-only properties are used, because it sets every one of
		/// them.
		/// </summary>
		public virtual void Setup(RefMonster.RefMonster_Record ref_mob_data, int lv)
		{
			ref_monster_data = ref_mob_data;
			mob_level = lv;
			// The icon texture is the monster's icon image.
			icon.SetTexture(ref_monster_data.icon_image, AssetType.Common);
			mob_searies = (int)ref_monster_data.Searies;
			series_type.SetTexture(SandBoxControl.GetTypeTexture(mob_searies), AssetType.Common);
			// For example, lv 7 gives the label text "Level 7".
			level.SetText(string.Format("Level {0}", lv));
			List<int> array = new List<int>();
			// The nine skill slots are read in order from 0 to 8 and empty slots (0) are skipped.
			// So a monster with skills only in slots 0 and 3 ends up with two entries, in that
			// order.
			if(ref_mob_data.Unit_skill0 != 0)
				array.Add((int)ref_mob_data.Unit_skill0);
			if(ref_mob_data.Unit_skill1 != 0)
				array.Add((int)ref_mob_data.Unit_skill1);
			if(ref_mob_data.Unit_skill2 != 0)
				array.Add((int)ref_mob_data.Unit_skill2);
			if(ref_mob_data.Unit_skill3 != 0)
				array.Add((int)ref_mob_data.Unit_skill3);
			if(ref_mob_data.Unit_skill4 != 0)
				array.Add((int)ref_mob_data.Unit_skill4);
			if(ref_mob_data.Unit_skill5 != 0)
				array.Add((int)ref_mob_data.Unit_skill5);
			if(ref_mob_data.Unit_skill6 != 0)
				array.Add((int)ref_mob_data.Unit_skill6);
			if(ref_mob_data.Unit_skill7 != 0)
				array.Add((int)ref_mob_data.Unit_skill7);
			if(ref_mob_data.Unit_skill8 != 0)
				array.Add((int)ref_mob_data.Unit_skill8);

			List<skill_value> sklist = new List<skill_value>();
			foreach(var sk in array)
			{
				var skvalue = new skill_value(null);
				var temp = skvalue.Setup(sk);
				sklist.Add(skvalue);
			}

			// Replaces the previous skills, so calling Setup again on a pooled card does not keep
			// old entries.
			cur_skills = sklist.ToArray();
		}

		public override void Update ()
		{
			base.Update ();
			Process_Input();
		}

		public virtual void Process_Input()
		{
		}

		public virtual void OnTouched()
		{
		}
		public virtual void OnReleaseTouched()
		{
		}
	}
}
