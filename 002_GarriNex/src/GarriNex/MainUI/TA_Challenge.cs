/*
 * Introduces the challenge mode. Start shows the move-to-challenge UI, points at the new challenge
 * entry, and picks the per-frame routine by whether the `challenge_mode_ranking` patch is applied.
 * With the patch, the actor ends as soon as the new challenge popup opens. Without it, a `step`
 * machine walks through boss info, the rank reward popup, its first reward slot and close button,
 * and finally the challenge button.
 */
namespace GarriNex.MainUI
{
	using static GarriNex.SandBox.RefTutorial;
	using A;
	using TelteLor;
	using GarriNex.SandBox;
	using UnityEngine;

	public class TA_Challenge : UI_Tutorial_Actor
	{
		private delegate void update_delegate();

		private TA_Challenge.update_delegate updator;

		public TA_Challenge()
		{
		}

		public override void RefreshByTutorialData(RefTutorial_Record tutorial_Data)
		{
			// Uses `string_ui_id` directly, with no base refresh. Tips use offsets +0 to +3 from
			// it.
			this.desc_msg = tutorial_Data.string_ui_id;
		}

		public override int GetResumeOffset()
		{
			return -1;
		}

		public override void Start()
		{
			base.Start();
			UI_MoveToChallenge.instance.Show();
			base.ShowTipGuide(BgManager.instance.col_new_challenge);
			if (VersionConfig.IsPatchApplied("challenge_mode_ranking"))
			{
				this.updator = new TA_Challenge.update_delegate(this.new_challenge_n_ranking);
			}
			else
			{
				this.updator = new TA_Challenge.update_delegate(this.new_challenge_update);
			}
		}

		public override void Update()
		{
			base.Update();
			this.updator();
		}

		private void new_challenge_n_ranking()
		{
			if (!base.IsPopupPanel_Opened(UI_NewChallenge.instance))
			{
				return;
			}
			base.HideTipGuide();
			this.EndActor();
		}

		private void new_challenge_update()
		{
			UI_NewChallenge_Grade_Item gradeItem = null;
			switch (this.step)
			{
			case 0:
				if (!base.IsPopupPanel_Opened(UI_NewChallenge.instance))
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg, UI_NewChallenge.instance.boss_info.ui_loading.transform);
				this.step++;
				break;
			case 1:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg + 1, UI_NewChallenge.instance.boss_info.text_high_score.transform);
				this.step++;
				break;
			case 2:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.ShowTipGuide(UI_NewChallenge.instance.btn_rank_reward.col);
				// Step 3 does nothing in this method, so moving on depends on `step` being changed
				// from outside, after this actor is passed to `UI_NewChallenge_Grade`.
				UI_NewChallenge_Grade.instance.SetTutorialCallback(this);
				this.step++;
				break;
			case 3:
				break;
			case 4:
				gradeItem = UI_NewChallenge_Grade.instance.FindFirstRewardSlot();
				// With no reward slot, the grade popup's link to this actor is removed before
				// ending, so it holds no reference to a finished actor.
				if (gradeItem == null)
				{
					this.step = -1;
					UI_NewChallenge_Grade.instance.SetTutorialCallback(null);
					base.HideTipGuide();
					this.EndActor();
					return;
				}
				base.ShowTipGuide(this.desc_msg + 2, gradeItem.source_slot.icon.transform);
				this.step++;
				break;
			case 5:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.ShowTipGuide(UI_NewChallenge_Grade.instance.btn_close.col);
				this.step++;
				break;
			case 6:
				// Waits for the grade popup to close before pointing at the challenge button.
				if (UI_NewChallenge_Grade.instance.gameObject.activeSelf)
				{
					break;
				}
				base.ShowTipGuide(this.desc_msg + 3, UI_NewChallenge.instance.boss_info.btn_challenge.transform);
				// `step` -1 sends later frames to the default branch, which ends the actor on the
				// next touch-up.
				this.step = -1;
				break;
			default:
				if (InputModule.SingleTouchUp() == null)
				{
					break;
				}
				base.HideTipGuide();
				this.EndActor();
				break;
			}
		}
	}
}
