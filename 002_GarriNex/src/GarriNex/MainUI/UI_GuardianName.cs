/*
 * Shows a popup for one guardian with its name, type, class and grade, then plays a star-drop and
 * shining sequence, may animate level gain, and may end on a result page for a new skill or a
 * changed leader skill. Call PresetGuardian with the guardian before the change to record skill
 * slots 1 to 3, then SetGuardian with the guardian after it, which compares the two records to
 * choose post_effect, and then Show. When the fade-in ends, OnFadeEnd starts _StartEffect, which
 * holds the scene-change back-button lock while it runs. CanHide becomes true after a two-second
 * wait when there is no result page, or when the next button is pressed.
 */
using TelteLor.UI;
using TelteLor.Scene;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GarriNex.Effect;
using GarriNex.SandBox;

using Guardian = A.Guardian;
using GuardianSkill = A.Skill;

namespace GarriNex.MainUI
{
	public class UI_GuardianName : PopupPanel
	{
		#region static

		private static UI_GuardianName _instance;

		/// <summary>
		/// Loads the prefab from Resources on first use, attaches it to the camera and initialises
		/// it; returns null if the prefab has no UI_GuardianName component.
		/// </summary>
		public static UI_GuardianName instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject asset = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_GuardianName", typeof(GameObject)));
					asset.name = "UI_GuardianName";
					_instance = asset.GetComponent<UI_GuardianName>();
					if (_instance != null) {
						MainUI_AttachData.AttachToCamera(_instance);
						_instance.InitSingleton();
					}
				}
			
				return _instance;
			}
		}
		
		#endregion



		public TextLabel    txt_guardian_name;

		public MeshSprite   guardian_type;
		public MeshSprite   guardian_class;
		public MeshSpriteArray   guardian_grade;
		public MeshSpriteArray   guardian_grade_bg;
		public Transform    shining_effect_pivot;


		public Transform root_main;
		public Transform root_result;

		public Transform pivot_new_skill;
		public Transform pivot_skill_upgrage;
		public MeshSprite icon_skill;

		public TextLabel    desc_new_skill;
		public TextLabel    desc_pre_skill;
		public TextLabel    desc_post_skill;
		public TextLabel    txt_cool_turn;
		public TextLabel    txt_title;
		public ButtonControl btn_next;


        public PopupPanel exp_viewer;
		public TextLabel txt_level;
        public SpriteGauge exp_gauge;
		public SpriteGauge sg_exp_glow;


        private bool can_hide = false;

        /// <summary>
        /// Set only while this panel holds AlphaFader.SceneChangeBackButtonLock, so OnFadeEnd
        /// releases the lock only when this panel set it.
        /// </summary>
        private bool holds_back_lock = false;

        /// <summary>
        /// 0 means no result page, 1 means a new skill and 2 means a changed leader skill;
        /// _StartEffect reads it to pick the result pivot.
        /// </summary>
        byte post_effect = 0;

		private Guardian open_guardian;

		/// <summary>
		/// Keyed by skill slot 1 to 3, holding only filled slots, so Count is the number of skills
		/// the guardian has.
		/// </summary>
		private Dictionary<byte,GuardianSkill> dic_pre_skill = new Dictionary<byte, GuardianSkill>();
		private Dictionary<byte,GuardianSkill> dic_post_skill = new Dictionary<byte, GuardianSkill>();


		public bool CanHide { get{ return can_hide; } }


		void InitSingleton()
		{
			_instance = this;
			gameObject.SetActive(false);
            // The callback is bound by method name, so renaming OnBtnNext would silently unbind
            // the button.
            btn_next.SetCallback(this.gameObject, "OnBtnNext");
			desc_new_skill.SetText( string.Empty );
			desc_pre_skill.SetText( string.Empty );
			desc_post_skill.SetText( string.Empty );
			txt_cool_turn.SetText( string.Empty );
			txt_title.SetText( string.Empty );
			exp_viewer.gameObject.SetActive(false);
			
		}

		public void Show()
		{
			can_hide = false;
			// The button stays disabled until _StartEffect shows the result page.
			btn_next.btn_enable = false;
			gameObject.SetActive(true);
			root_main.gameObject.SetActive(true);
			root_result.gameObject.SetActive(false);
			sg_exp_glow.gameObject.SetActive(false);
			exp_viewer.gameObject.SetActive(false);
			FadeIn();
		}

        public void Hide()
        {
            FadeOut();
        }

		/// <summary>
		/// After a fade-out, clears both skill records and releases the lock if an interrupted
		/// _StartEffect left it set; after a fade-in, starts the effect sequence.
		/// </summary>
		void OnFadeEnd (bool is_fade_out)
		{
			if (is_fade_out)
			{
				dic_pre_skill.Clear();
				dic_post_skill.Clear();
				if (holds_back_lock)
				{
					holds_back_lock = false;
					AlphaFader.SceneChangeBackButtonLock = false;
				}
				gameObject.SetActive(false);
			}
			else
			{
				StartCoroutine(_StartEffect());
			}
		}

		public void PresetGuardian(Guardian g)
		{
			dic_pre_skill.Clear();
			// Empty slots are skipped rather than stored as null.
			for (byte i = 1; i < 4; i++)
			{
				GuardianSkill su_data = g.GetSkill(i);
				if (su_data == null) continue;
				dic_pre_skill.Add(i, su_data);
			}
		}
		public void SetGuardian(Guardian guardian)
		{
			post_effect = 0;
			open_guardian = guardian;
			// With a null guardian, post_effect stays 0 and the labels keep their earlier values.
			if (open_guardian == null) return;

			txt_guardian_name.SetText( open_guardian.GetName() );
			guardian_type.SetTexture( Guardian.GetTypeIcon(open_guardian.GetGuardianType()), AssetType.UI_Texture );

			if (open_guardian.GetGuardianClass() == 0)
			{
				guardian_class.gameObject.SetActive( false );
			}
			else
			{
				guardian_class.gameObject.SetActive( true );
				guardian_class.SetTexture( Guardian.GetClassIcon(open_guardian.GetGuardianClass()), AssetType.UI_Texture );
			}
			guardian_grade_bg.Setup( open_guardian.GetGrade() );
			guardian_grade.Setup( open_guardian.GetGrade() );
			// All filled stars start hidden so that _StarDropEffect can reveal them one at a time.
			foreach( GameObject img in guardian_grade.list_mesh)
			{
				img.SetActive(false);
			}
				
			dic_post_skill.Clear();
			for (byte i = 1; i < 4; i++)
			{
				GuardianSkill su_data = open_guardian.GetSkill(i);
				if (su_data == null) continue;
				dic_post_skill.Add(i, su_data);
			}

			// If PresetGuardian was not called, the pre record is empty and no result page is
			// chosen. For example, pre slots {1,2} and post slots {1,2,3} give post_effect 1, and
			// slot 3, the first key missing from pre, is the skill shown.
			if (dic_pre_skill.Count > 0)
			{
				if (dic_pre_skill.Count < dic_post_skill.Count)
				{
					post_effect = 1;

					txt_title.SetText( MultiLangTable.GetString("GAURDAIAN_LV_PARAM_NEW_SKILL") );

					foreach (var cur in dic_post_skill)
					{
						if(!dic_pre_skill.ContainsKey(cur.Key))
						{
							icon_skill.SetTexture( cur.Value.GetIcon(), AssetType.UI_Texture );
							desc_new_skill.SetTextBlocks( cur.Value.GetDescription("^0", "^I") );
							txt_cool_turn.gameObject.SetActive(true);
							txt_cool_turn.SetText( MultiLangTable.GetString("INVENTORY_ITEM_INFO_COOLTURN", cur.Value.GetCoolTurn().ToString()) );
							break;
						}
					}
					
				}
				else
				{
					GuardianSkill before_slot_skill;

					// When the skill counts are not growing, slot 1 of the earlier guardian is
					// compared by skill id with the current leader skill; a different id selects
					// post_effect 2.
					if (dic_pre_skill.TryGetValue(1, out before_slot_skill))
					{
						if (before_slot_skill.GetSkillId() != open_guardian.GetLeaderSkill().GetSkillId())
						{
							post_effect = 2;
							
							txt_title.SetText( MultiLangTable.GetString("GAURDAIAN_LV_PARAM_LEADER_SKILL_ENHANCE") );

							icon_skill.SetTexture( open_guardian.GetLeaderSkill().GetIcon(), AssetType.UI_Texture );
							desc_pre_skill.SetTextBlocks(before_slot_skill.GetDescription("^0", "^I"));
							desc_post_skill.SetTextBlocks( open_guardian.GetLeaderSkill().GetDescription("^0", "^I") );
							txt_cool_turn.gameObject.SetActive(false);
						}
					}
				}

			}
		}


		/// <summary>
		/// Spawns the star effect on the background star, then after 1.5 s shows the matching
		/// filled star.
		/// </summary>
		IEnumerator _StarDropEffect(int star_index)
		{
			Effect_BasicParam.Spawn("ui_Guardianname_star", AssetType.Effect ,guardian_grade_bg.list_mesh[star_index].transform ,guardian_grade_bg.list_mesh[star_index].transform );
			yield return new WaitForSeconds(1.5f);
			guardian_grade.list_mesh[star_index].SetActive(true);

		}




		IEnumerator ProcessLevel()
		{
			int level_text = 1;

			txt_level.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", level_text) );

            exp_gauge.SetGaugeNow(0);

			while( exp_viewer.IsFadingIn() )
			{
                yield return 0;
			}
			float total_garrinex_time = 2f;
			// Worked example: at level 3 with exp rate 0.4, max_exp is 2.4 and gauge_speed is
			// 2.4*10/2 = 12, so the speed grows with the total amount to fill.
			float max_exp = (open_guardian.GetLevel() - 1) + open_guardian.GetExpRate();
			float gauge_speed = max_exp*10/total_garrinex_time;
			float garrinex_delta;
			sg_exp_glow.gameObject.SetActive(true);
			sg_exp_glow.SetGaugeNow(0);
			sg_exp_glow.speed = gauge_speed;
			sg_exp_glow.update_type = SpriteGauge.UpdateType.UpOnly;

			garrinex_delta = open_guardian.GetLevel() - level_text + open_guardian.GetExpRate();
			while(garrinex_delta>0)
			{
				// Each pass fills at most one whole bar. For 2.4 this gives 1, 1 and then 0.4,
				// with the level text moving 1→2→3.
				float temp_exp = (garrinex_delta >= 1) ? 1 : garrinex_delta;
				sg_exp_glow.target_gauge = temp_exp;
				while(sg_exp_glow.cur_gauge < temp_exp)
				{
					yield return 0;
				}
				garrinex_delta -= temp_exp;
				// Only a full bar adds a level and resets the glow gauge; the last partial bar
				// leaves the level unchanged.
				if(temp_exp==1)
				{
					level_text+= 1;
					txt_level.SetText( MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", level_text) );
					sg_exp_glow.SetGaugeNow(0);
				}

			}
			// The static gauge jumps to the final fraction once the glow animation finishes.
			exp_gauge.SetGaugeNow(open_guardian.GetExpRate());
			sg_exp_glow.gameObject.SetActive(false);
		}
		
		IEnumerator _StartEffect()
		{
            AlphaFader.SceneChangeBackButtonLock = true;
            holds_back_lock = true;
			// Each star runs in its own coroutine, and the stars start 0.3 s apart, so their drops
			// overlap.
			for(int i=0; i < guardian_grade.list_mesh.Count; i++)
			{
				
				StartCoroutine(_StarDropEffect(i));
				yield return new WaitForSeconds(0.3f);
			}
			Effect_BasicParam.Spawn("ui_Guardianname_shining", AssetType.Effect ,shining_effect_pivot ,shining_effect_pivot );

			// Level animation runs only when this patch flag is applied and the guardian gained
			// experience.
			if (VersionConfig.IsPatchApplied("disable_evolve_max_level"))
			{
				if (open_guardian.GetExpGain() > 0)
				{
					exp_viewer.gameObject.SetActive(true);
					exp_viewer.SetFadeOut();
					exp_viewer.FadeIn();
					// Waits for the whole level animation before the result page or the hide wait.
					yield return StartCoroutine(ProcessLevel());
				}
			}

			if(post_effect > 0){
				// Tutorial step 1 is signalled as the result page is about to appear.
				if (UI_GuardianBoxV2.instance.GetGuardianTutorialCallback() != null)
				{
					UI_GuardianBoxV2.instance.GetGuardianTutorialCallback().TutorialCallback(1);
				}
				yield return new WaitForSeconds(1.5f);
				
				root_main.gameObject.SetActive(false);
				root_result.gameObject.SetActive(true);
				
				// Registers btn_next with AlphaFader's local back-button depth; OnBtnNext pops it
				// again.
				AlphaFader.PushLocalBackButtonDepth( btn_next );
				btn_next.btn_enable = true;
				
				yield return new WaitForSeconds(0.5f);
				txt_title.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.5f);

				switch (post_effect)
				{
				case 1: 
					pivot_new_skill.gameObject.SetActive(true); 
					pivot_skill_upgrage.gameObject.SetActive(false);
					break;

				case 2: 
					pivot_new_skill.gameObject.SetActive(false); 
					pivot_skill_upgrage.gameObject.SetActive(true);
					break;
				}
				
			}else{
				// With no result page, the panel becomes hideable after 2 s and the next button
				// stays disabled.
				yield return new WaitForSeconds(2f);
				btn_next.btn_enable = false;
				can_hide = true;
			}

            // The lock is released here on normal completion; if the object is deactivated first,
            // the coroutine stops and OnFadeEnd releases it instead.
            AlphaFader.SceneChangeBackButtonLock = false;
            holds_back_lock = false;
		}




		/// <summary>
		/// Signals tutorial step 0, removes btn_next from the back-button depth and allows hiding.
		/// </summary>
		void OnBtnNext(ButtonControl b)
		{
			if (UI_GuardianBoxV2.instance.GetGuardianTutorialCallback() != null)
			{
				UI_GuardianBoxV2.instance.GetGuardianTutorialCallback().TutorialCallback(0);
			}

			AlphaFader.PopLocalBackButtonDepth( btn_next );
			can_hide = true;
		}

	}
}
