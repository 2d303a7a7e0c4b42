using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A block of the quest panel (its description, its button, ...) set up from one quest: a main
	/// quest (qmd), an old sub quest mission (sqm) or a sub mission quest. A setup forgets the
	/// other two kinds.
	/// </summary>
	public class UI_Quest_ItemBase : TelteLor.UI.ScrollBoardItem
	{
		[HideInInspector]
		public A.MainQuest qmd;
		[HideInInspector]
		public GarriNex.SandBox.SubQuestMission sqm;
		[HideInInspector]
		public GarriNex.SandBox.SubMissionQuest sub_mission_quest;

		public virtual bool Setup(GarriNex.SandBox.RefQuestMain.RefQuestMain_Record ref_quest, A.MainQuest quest_data)
		{
			qmd = quest_data;
			sqm = null;
			sub_mission_quest = null;
			return true;
		}

		public virtual bool Setup(GarriNex.SandBox.SubQuestMission s)
		{
			qmd = null;
			sqm = s;
			sub_mission_quest = null;
			return true;
		}

		public virtual bool Setup(GarriNex.SandBox.SubMissionQuest s)
		{
			qmd = null;
			sqm = null;
			sub_mission_quest = s;
			return true;
		}
	}
}
