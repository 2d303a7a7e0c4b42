/*
 * Guides the player through accepting main quest 1. Start ends the actor at once unless the quest
 * content is open, the background is on the Swipe or Quest step, and quest 1 exists and is not yet
 * accepted. Otherwise Start points the tip guide at the quest-list icon, and Update walks `step`
 * forward: 0 waits for the quest popup, 1 waits for its info panel and points at the control
 * button, and 2 ends the actor once the quest reports accepted.
 */
namespace GarriNex.MainUI
{
	using GarriNex.SandBox;
	using A;
	using UnityEngine;
	using SandBox;
	using Popup;
	using TelteLor;
	using TelteLor.UI;

	public class TA_AcceptQuest : UI_Tutorial_Actor
	{
		/// <summary>
		/// Last quest revision this actor has checked. Step 2 compares it with
		/// `quest_data.revision` so that `IsAccepted` is only rechecked after the revision changes.
		/// </summary>
		private int revision_id;
		private MainQuest quest_data;
		private string code_name;
		public TA_AcceptQuest()
		{
		}

		public TA_AcceptQuest(string code)
		{
			this.code_name = code;
		}

		public override void Start()
		{
			base.Start();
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
				Debug.LogError("can't find quest main data : " + 1);
				this.EndActor();
				return;
			}
			// The revision is recorded before any waiting starts, so only a change made after
			// Start can trigger the acceptance check in step 2.
			this.revision_id = this.quest_data.revision;
			if (this.quest_data.IsAccepted())
			{
				Debug.Log("already performing quest : " + 1);
				this.EndActor();
				return;
			}
			// When the session's UI process tip is `open_quest`, the actor starts at step 1 and
			// shows no icon tip.
			if (GameServerClient.GetInstance().GetSession().GetUIProcessTip() == UIProcessTip.open_quest)
			{
				this.step = 1;
				return;
			}
			// Only the first icon with `type_index` 1 gets the guide. If there is no such icon, no
			// tip is shown, but `step` is still set to 0.
			foreach (UI_QuestList_Icon questIcon in UI_QuestList.instance.icons)
			{
				if (questIcon.type_index != 1)
				{
					continue;
				}
				if (string.IsNullOrEmpty(this.code_name))
				{
					base.ShowTipGuide(questIcon.col);
				}
				else
				{
					base.ShowTipGuide(MultiLangTable.GetString(this.code_name), questIcon.col);
				}
				break;
			}
			this.step = 0;
		}

		public override void Update()
		{
			base.Update();
			if (this.step == 0)
			{
				if (!base.IsPopupPanel_Opened(UI_Quest.instance))
				{
					return;
				}
				this.step = 1;
				base.HideTipGuide();
			}
			else if (this.step == 1)
			{
				if (!base.IsPopupPanel_Opened(UI_Quest.instance.info_root))
				{
					return;
				}
				this.step = 2;
				base.ShowTipGuide(UI_Quest.instance.GetControlButton().col);
			}
			else if (this.step == 2 && this.revision_id != this.quest_data.revision)
			{
				if (this.quest_data.IsAccepted())
				{
					base.HideTipGuide();
					this.EndActor();
				}
				this.revision_id = this.quest_data.revision;
			}
		}
	}
}
