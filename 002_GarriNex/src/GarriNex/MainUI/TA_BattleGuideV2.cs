/*
 * Runs a scripted battle tutorial in one of three variants, chosen by `DescType`. Start picks the
 * matching per-frame delegate, and Update calls it. Each variant is a `step`-indexed state
 * machine. Most steps wait for a popup or a touch-up, then show a tip whose text id is `desc_msg`
 * plus an offset. To wait on an attack, a step calls `RegisterCallback`, which hands this actor to
 * `FieldControl`. `ChangeBattleStateCallback` then reacts to a matching battle step: it hides the
 * tip for op 0, or advances past an idle step and unregisters for any other op, and then forwards
 * op to the optional follow-up job.
 */
namespace GarriNex.MainUI
{
	using UnityEngine;
	using static GarriNex.SandBox.RefTutorial;
	using GarriNex.Popup;
	using TelteLor;
	using GarriNex.SandBox;
	using A;
	using GarriNex.Field;

	public class TA_BattleGuideV2 : UI_Tutorial_Actor
	{
		public enum DescType
		{
			first_battle,
			second_battle,
			third_battle
		}

		/// <summary>
		/// Receives the same op that `CallbackFinalJob` saw: 0 means hide/refresh the tip, and any
		/// other value means the wait is over.
		/// </summary>
		public delegate void callback_post_job(int op);

		private delegate void update_delegate();

		/// <summary>
		/// Null until Start assigns it, so Start must run before the first Update.
		/// </summary>
		private TA_BattleGuideV2.update_delegate updator;

		private TA_BattleGuideV2.DescType desc_type;

		private SkillSlotData skill_selected;

		private FieldMonster target_monster;

		private TA_BattleGuideV2.callback_post_job callack_job;

		/// <summary>
		/// Battle step that `ChangeBattleStateCallback` must see before it acts. Attack and
		/// AttackGuardian count as the same.
		/// </summary>
		private FieldControl.Step wait_step;

		public TA_BattleGuideV2(TA_BattleGuideV2.DescType type, int desc)
		{
			this.desc_type = type;
			this.desc_msg = desc;
		}

		public TA_BattleGuideV2(TA_BattleGuideV2.DescType type)
		{
			this.desc_type = type;
		}

		/// <summary>
		/// For `third_battle` the base refresh is replaced: `desc_msg` becomes `string_ui_id` + 1.
		/// For example, 500 gives 501, so its tips use ids 501 to 505.
		/// </summary>
		public override void RefreshByTutorialData(RefTutorial_Record tutorial_Data)
		{
			if (this.desc_type != TA_BattleGuideV2.DescType.third_battle)
			{
				base.RefreshByTutorialData(tutorial_Data);
			}
			else
			{
				this.desc_msg = tutorial_Data.string_ui_id + 1;
			}
		}

		/// <summary>
		/// Adjusts text ids after the refresh. `second_battle` gets `string_ui_id` + 3 (200 gives
		/// 203, and its tips use 203 to 210), `third_battle` gets + 1, and `first_battle` keeps its
		/// current `desc_msg`.
		/// </summary>
		public override void RefreshByTutorialDataAtPost(RefTutorial_Record tutorial_Data)
		{
			switch (this.desc_type)
			{
			case TA_BattleGuideV2.DescType.first_battle:
				break;
			case TA_BattleGuideV2.DescType.second_battle:
				this.desc_msg = tutorial_Data.string_ui_id + 3;
				break;
			default:
				if (this.desc_type != TA_BattleGuideV2.DescType.third_battle)
				{
					break;
				}
				this.desc_msg = tutorial_Data.string_ui_id + 1;
				break;
			}
		}

		public override int GetResumeOffset()
		{
			return -1;
		}

		/// <summary>
		/// With op 0 the tip is hidden but the registration stays. Any other op moves `step` past
		/// the idle wait (4 to 5, 8 to 9, 13 to 14) and clears the `FieldControl` callback, so
		/// later state changes no longer reach this actor.
		/// </summary>
		private void CallbackFinalJob(int op)
		{
			if (op == 0)
			{
				base.HideTipGuide();
			}
			else
			{
				this.step++;
				FieldControl.instance.SetBattleGuideCallback(null);
			}
		}

		public void ChangeBattleStateCallback(FieldControl.Step changed_step, int op)
		{
			// While waiting for either attack step, an AttackGuardian change satisfies an Attack
			// wait and the reverse.
			if (this.wait_step == FieldControl.Step.Attack || this.wait_step == FieldControl.Step.AttackGuardian)
			{
				if (changed_step == FieldControl.Step.Attack || changed_step == FieldControl.Step.AttackGuardian)
				{
					this.CallbackFinalJob(op);
					// The follow-up job runs after `CallbackFinalJob`, so for a nonzero op it
					// already sees the advanced step.
					if (this.callack_job != null)
					{
						this.callack_job(op);
					}
				}
			}
			else if (this.wait_step == changed_step)
			{
				this.CallbackFinalJob(op);
				if (this.callack_job != null)
				{
					this.callack_job(op);
				}
			}
		}

		/// <summary>
		/// Holds one wait at a time: each call overwrites the previous wait step and job.
		/// </summary>
		private void RegisterCallback(FieldControl.Step wait, TA_BattleGuideV2.callback_post_job add_callback)
		{
			this.wait_step = wait;
			FieldControl.instance.SetBattleGuideCallback(this);
			this.callack_job = add_callback;
		}

		public override void Start()
		{
			base.Start();
			PlayerCharacter skillSet = GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			// Slot data is fetched once here and used by every variant's steps to find guardians
			// and their skill icons.
			this.skill_selected = skillSet.GetSlotSets();
			this.step = 0;
			switch (this.desc_type)
			{
			case TA_BattleGuideV2.DescType.first_battle:
				this.updator = new TA_BattleGuideV2.update_delegate(this.frist_battle_update);
				break;
			case TA_BattleGuideV2.DescType.second_battle:
				this.updator = new TA_BattleGuideV2.update_delegate(this.second_battle_update);
				break;
			case TA_BattleGuideV2.DescType.third_battle:
				this.updator = new TA_BattleGuideV2.update_delegate(this.third_battle_update);
				break;
			}
		}

		public override void Update()
		{
			this.updator();
		}

		/// <summary>
		/// Follow-up to the first attack. For op 0, `CallbackFinalJob` has just hidden the tip, and
		/// this method shows a new one on skill index 2 of the first-slot guardian, using text
		/// `desc_msg` + 4 with the guardian's display name formatted in. If the guardian, skill or
		/// icon is missing, the actor ends. A nonzero op hides the tip.
		/// </summary>
		public void frist_battle_callback_first_attack(int op)
		{
			if (op == 0)
			{
				Guardian skill = this.skill_selected.GetSlotGuardian(0);
				if (skill == null)
				{
					this.EndActor();
					return;
				}
				Skill skillData = skill.GetSkillAt(2);
				if (skillData == null)
				{
					this.EndActor();
					return;
				}
				UI_SelectSkill_Icon skillIcon = UI_SelectSkill.instance.FindSkillIcon(skillData.thw());
				if (skillIcon == null)
				{
					this.EndActor();
					return;
				}
				base.ShowTipGuide(RefGameText.GetDesc(this.desc_msg + 4, new object[]
				{
					skill.GetDisplayName()
				}), skillIcon.icon.transform);
			}
			else
			{
				base.HideTipGuide();
			}
		}

		/// <summary>
		/// First battle script: turn count, the target's remaining turns (twice), then three guided
		/// skill uses with idle waits at steps 4, 8 and 13. The script ends when the battle returns
		/// to SelectSkill at step 14.
		/// </summary>
		public void frist_battle_update()
		{
			switch (this.step)
			{
			case 0:
				if (!base.IsPopupPanel_Opened(UI_SelectSkill.instance))
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg, UI_SelectSkill.instance.turn_count.transform);
				this.step++;
				break;
			case 1:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				UI_SingleMonsterCondition condition = UI_MultiMonsterCondition.instance.FindSingleCondition(FieldControl.instance.GetTargetMonster());
				// If no condition panel exists for the target, the step stays put and is retried
				// on the next touch-up.
				if (condition != null)
				{
					base.ShowTipGuide(this.desc_msg + 1, condition.remain_turn.transform);
					this.step++;
				}
				break;
			}
			case 2:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				UI_SingleMonsterCondition condition = UI_MultiMonsterCondition.instance.FindSingleCondition(FieldControl.instance.GetTargetMonster());
				if (condition != null)
				{
					base.ShowTipGuide(this.desc_msg + 2, condition.remain_turn.transform);
					this.step++;
				}
				break;
			}
			case 3:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				Guardian skill = this.skill_selected.GetSlotGuardian(0);
				if (skill == null)
				{
					this.EndActor();
					return;
				}
				Skill skillData = skill.GetSkillAt(2);
				if (skillData == null)
				{
					this.EndActor();
					return;
				}
				UI_SelectSkill_Icon skillIcon = UI_SelectSkill.instance.FindSkillIcon(skillData.thw());
				if (skillIcon == null)
				{
					this.EndActor();
					return;
				}
				base.ShowTipGuide(this.desc_msg + 3, skillIcon.col);
				// The icon's collider is enabled so the highlighted skill can be tapped. Step 4
				// then idles until the Attack callback advances it.
				skillIcon.col.enabled = true;
				this.RegisterCallback(FieldControl.Step.Attack, new TA_BattleGuideV2.callback_post_job(this.frist_battle_callback_first_attack));
				this.step++;
				break;
			}
			// Idle: only `ChangeBattleStateCallback` moves this step to 5.
			case 4:
				break;
			// Waits until the battle is back at skill selection after the first attack.
			case 5:
				if (FieldControl.instance.GetStep() != FieldControl.Step.SelectSkill)
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg + 5, UI_SelectSkill.instance.stage_text.transform);
				this.step++;
				break;
			case 6:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				FieldMonster targetMonster = FieldControl.instance.GetTargetMonster();
				base.ShowTipGuide(this.desc_msg + 6, targetMonster.collider);
				this.step++;
				break;
			}
			case 7:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				Guardian skill = this.skill_selected.GetSecondSlotGuardian();
				Skill skillData = skill.GetSkillAt(2);
				if (skillData == null)
				{
					this.EndActor();
					return;
				}
				UI_SelectSkill_Icon skillIcon = UI_SelectSkill.instance.FindSkillIcon(skillData.thw());
				if (skillIcon == null)
				{
					this.EndActor();
					return;
				}
				base.ShowTipGuide(this.desc_msg + 7, skillIcon.col);
				// Registered with no follow-up job, so only `CallbackFinalJob` runs when the
				// attack happens, moving step 8 to 9.
				this.RegisterCallback(FieldControl.Step.Attack, null);
				this.step++;
				break;
			}
			case 8:
				break;
			// No touch is required: this runs on the first frame after the callback has set `step`
			// to 9.
			case 9:
			{
				Guardian skill = this.skill_selected.GetThirdSlotGuardian();
				Skill skillData = skill.GetSkillAt(2);
				if (skillData == null)
				{
					this.EndActor();
					return;
				}
				UI_SelectSkill_Icon skillIcon = UI_SelectSkill.instance.FindSkillIcon(skillData.thw());
				if (skillIcon == null)
				{
					this.EndActor();
					return;
				}
				base.ShowTipGuide(this.desc_msg + 8, skillIcon.transform);
				this.step++;
				break;
			}
			case 10:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				Guardian skill = this.skill_selected.GetThirdSlotGuardian();
				Skill skillData = skill.GetSkillAt(2);
				if (skillData == null)
				{
					this.EndActor();
					return;
				}
				UI_SelectSkill_Icon skillIcon = UI_SelectSkill.instance.FindSkillIcon(skillData.thw());
				if (skillIcon == null)
				{
					this.EndActor();
					return;
				}
				base.ShowTipGuide(this.desc_msg + 9, skillIcon.transform);
				this.step++;
				break;
			}
			case 11:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg + 10, UI_SelectSkill.instance.turn_count.transform);
				this.step++;
				break;
			case 12:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				Guardian skill = this.skill_selected.GetThirdSlotGuardian();
				Skill skillData = skill.GetSkillAt(2);
				if (skillData == null)
				{
					this.EndActor();
					return;
				}
				UI_SelectSkill_Icon skillIcon = UI_SelectSkill.instance.FindSkillIcon(skillData.thw());
				if (skillIcon == null)
				{
					this.EndActor();
					return;
				}
				base.ShowTipGuide(this.desc_msg + 11, skillIcon.col);
				this.RegisterCallback(FieldControl.Step.Attack, null);
				this.step++;
				break;
			}
			// Idle until the third guided attack's callback moves the step to 14.
			case 13:
				break;
			case 14:
				if (FieldControl.instance.GetStep() != FieldControl.Step.SelectSkill)
				{
					break;
				}
				base.HideTipGuide();
				this.EndActor();
				break;
			}
		}

		/// <summary>
		/// Second battle script: the player's HP and shield values, then four tips on the HP gauge
		/// of the monster in formation slot 3, then that monster's collider. The script ends once
		/// the player has targeted that monster.
		/// </summary>
		public void second_battle_update()
		{
			switch (this.step)
			{
			case 0:
				if (!base.IsPopupPanel_Opened(UI_SelectSkill.instance))
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg, UI_FieldCondition.instance.hp_value_new_2.transform);
				this.step++;
				break;
			case 1:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg + 1, UI_FieldCondition.instance.shield_value_new_2.transform);
				this.step++;
				break;
			case 2:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg + 2, UI_FieldCondition.instance.hp_value_new_2.transform);
				this.step++;
				break;
			case 3:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				Squad squad = FieldControl.instance.GetSquad();
				// Picks the first monster whose form slot id is 3. If none matches,
				// `target_monster` keeps its earlier value.
				foreach (FieldMonster fieldMonster in squad.monsters)
				{
					if (fieldMonster.GetFormSlotId() != 3)
					{
						continue;
					}
					this.target_monster = fieldMonster;
					break;
				}
				UI_SingleMonsterCondition condition = UI_MultiMonsterCondition.instance.FindSingleCondition(this.target_monster);
				if (condition != null)
				{
					base.ShowTipGuide(this.desc_msg + 3, condition.hp_gauge.transform);
					this.step++;
				}
				break;
			}
			case 4:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				UI_SingleMonsterCondition condition = UI_MultiMonsterCondition.instance.FindSingleCondition(this.target_monster);
				if (condition != null)
				{
					base.ShowTipGuide(this.desc_msg + 4, condition.hp_gauge.transform);
					this.step++;
				}
				break;
			}
			case 5:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				UI_SingleMonsterCondition condition = UI_MultiMonsterCondition.instance.FindSingleCondition(this.target_monster);
				if (condition != null)
				{
					base.ShowTipGuide(this.desc_msg + 5, condition.hp_gauge.transform);
					this.step++;
				}
				break;
			}
			case 6:
			{
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				UI_SingleMonsterCondition condition = UI_MultiMonsterCondition.instance.FindSingleCondition(this.target_monster);
				if (condition != null)
				{
					base.ShowTipGuide(this.desc_msg + 6, condition.hp_gauge.transform);
					this.step++;
				}
				break;
			}
			case 7:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg + 7, this.target_monster.collider);
				this.step++;
				break;
			case 8:
				// Reference comparison: the actor ends only when `FieldControl`'s current target
				// is the same object found in step 3.
				if (this.target_monster != FieldControl.instance.GetTargetMonster())
				{
					break;
				}
				base.HideTipGuide();
				this.EndActor();
				break;
			}
		}

		/// <summary>
		/// Third battle script: the help button, the help tip (shown only while its own tip is up),
		/// the help button again, and two tips on `g_infos[1]`'s icon. The script ends on the
		/// touch-up at step 5.
		/// </summary>
		public void third_battle_update()
		{
			switch (this.step)
			{
			case 0:
				if (!base.IsPopupPanel_Opened(UI_SelectSkill.instance))
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg, UI_FieldCondition.instance.btn_help.col.transform);
				this.step++;
				break;
			case 1:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				// The help tip panel is opened only for this step's tip and closed again on the
				// next touch-up in step 2.
				UI_FieldCondition.instance.help_tip_root.gameObject.SetActive(true);
				base.ShowTipGuide(this.desc_msg + 1, UI_FieldCondition.instance.help_tip_tutorial_pivot);
				this.step++;
				break;
			case 2:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				UI_FieldCondition.instance.help_tip_root.gameObject.SetActive(false);
				base.ShowTipGuide(this.desc_msg + 2, UI_FieldCondition.instance.btn_help.col.transform);
				this.step++;
				break;
			case 3:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg + 3, UI_SelectSkill.instance.g_infos[1].icon.transform);
				this.step++;
				break;
			case 4:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg + 4, UI_SelectSkill.instance.g_infos[1].icon.transform);
				this.step++;
				break;
			case 5:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.HideTipGuide();
				this.EndActor();
				break;
			case 6:
				if (!UI_BattleResult.instance.gameObject.activeSelf)
				{
					break;
				}
				this.EndActor();
				break;
			}
		}

		/// <summary>
		/// Calls `base.End` with true whatever `last_actor` is, then hides the tip guide so it does
		/// not stay on screen after the actor ends.
		/// </summary>
		public override void End(bool last_actor)
		{
			base.End(true);
			base.HideTipGuide();
		}
	}
}
