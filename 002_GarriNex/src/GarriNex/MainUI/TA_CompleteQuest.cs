/*
 * Guides the player through completing main quest 1. Start checks its preconditions and points at
 * the quest-list icon. Update then waits for the quest popup and hides the tip, waits for the info
 * panel and points at the control button, waits for the reward popup and points at OK, and hides
 * the tip once the reward popup closes. The actor ends when the quest popup or its info panel is
 * no longer active.
 */
namespace GarriNex.MainUI
{
	using GarriNex.SandBox;
	using A;
	using UnityEngine;
	using Popup;

	public class TA_CompleteQuest : UI_Tutorial_Actor
	{
		private MainQuest quest_data;

		public TA_CompleteQuest()
		{
		}

		public override void Start()
		{
			base.Start();
			// Same preconditions as accepting the quest. The quest must also report AreGoalsReached() true, or
			// the actor ends with an error.
			if (!ContentsOpen.GetInstance().IsOpen(ContentsOpen.Contents.m3_quest))
			{
				this.EndActor();
				return;
			}
			if (BgManager.instance.GetStep() != BgManager.Step.Swipe && BgManager.instance.GetStep() != BgManager.Step.Quest)
			{
				this.EndActor();
				return;
			}
			this.quest_data = MainQuests.GetUserQuests().FindQuest(1);
			if (this.quest_data == null)
			{
				Debug.LogError("can't find quest : " + 1);
				this.EndActor();
				return;
			}
			if (!this.quest_data.AreGoalsReached())
			{
				Debug.LogError("quest is not completed");
				this.EndActor();
				return;
			}
			// Only the first icon with `type_index` 1 is highlighted. If none exists, no tip is
			// shown.
			foreach (UI_QuestList_Icon questIcon in UI_QuestList.instance.icons)
			{
				if (questIcon.type_index != 1)
				{
					continue;
				}
				base.ShowTipGuide(questIcon.col);
				break;
			}
		}

		public override void Update()
		{
			switch (this.step)
			{
			case 0:
				if (!base.IsPopupPanel_Opened(UI_Quest.instance))
				{
					break;
				}
				this.step++;
				base.HideTipGuide();
				break;
			case 1:
				if (!base.IsPopupPanel_Opened(UI_Quest.instance.info_root))
				{
					break;
				}
				this.step++;
				base.ShowTipGuide(UI_Quest.instance.GetControlButton().col);
				break;
			case 2:
				if (!base.IsPopupPanel_Opened(UI_Popup_CommonReward.instance))
				{
					break;
				}
				base.ShowTipGuide(UI_Popup_CommonReward.instance.btn_ok.col);
				this.step++;
				break;
			case 3:
				if (UI_Popup_CommonReward.instance.gameObject.activeSelf)
				{
					break;
				}
				base.HideTipGuide();
				this.step++;
				break;
			default:
				// Stays on this step until either the quest window or its info panel becomes
				// inactive.
				if (!UI_Quest.instance.gameObject.activeSelf || !UI_Quest.instance.info_root.gameObject.activeSelf)
				{
					this.EndActor();
				}
				break;
			}
		}
	}
}
