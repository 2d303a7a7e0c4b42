using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// An icon of the quest list: type_index 1 is the main quest under way (the first the user
	/// has not cleared), kept up to date from the user's quests.
	/// </summary>
	public class UI_QuestList_Icon : ButtonControl
	{
		public TextLabel title;
		public int type_index = 1;

		[HideInInspector]
		public A.MainQuest qmd;

		int revision_id = -1;

		public override void Update()
		{
			base.Update();
			A.MainQuests quests = A.MainQuests.GetUserQuests();
			if (revision_id == quests.revision)
			{
				return;
			}
			revision_id = quests.revision;

			qmd = null;
			foreach (A.MainQuest quest in quests.quests.Values)
			{
				if (!quest.cleared && (qmd == null || quest.quest_record.quest_order < qmd.quest_record.quest_order))
				{
					qmd = quest;
				}
			}
			gameObject.SetActive(qmd != null);
			if (qmd != null)
			{
				title.SetText(qmd.GetName());
			}
		}
	}
}
