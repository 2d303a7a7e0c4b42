/*
 * Draws one sub-quest slot button from either quest record type. Setup stores the record, sets the
 * icon texture and localized title by mission type, and picks a status bar texture from the
 * panel's tex_board by acceptance and progress. UI_SubQuest.OpenSlot reads the stored record back
 * to match slots.
 */
using UnityEngine;

using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	public class UI_SubQuest_Icon : ButtonControl
	{
		public MeshSprite		status_bar;

		public MeshSprite		icon;
		public TextLabel		title;

		int		revision_id;
		[HideInInspector]
		public SubQuestMission	sqm;
		public SubMissionQuest	sub_mission_quest;

		/// <summary>
		/// Mission types other than 1, 2, 3 and 21 keep the previous icon and title. This needs
		/// UI_SubQuest.instance set and tex_board with at least three entries.
		/// </summary>
		public void Setup(SubQuestMission s) {
			sqm = s;
				
			switch (s.mission_type) {
			case 1:
				icon.SetTexture("icon_quest_sweeping", TelteLor.Scene.AssetType.ResourceInternal);
				title.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_1"));
				break;
			case 2:
				icon.SetTexture("icon_quest_wanted", TelteLor.Scene.AssetType.ResourceInternal);
				title.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_2"));
				break;
			case 3:
				icon.SetTexture("icon_quest_reconnaissance", TelteLor.Scene.AssetType.ResourceInternal);
				title.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_3"));
				break;
			case 21:
				icon.SetTexture("icon_quest_training", TelteLor.Scene.AssetType.ResourceInternal);
				title.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_4"));
				break;
			}

			// Status index: 0 not accepted, 1 accepted and short of the goal, 2 accepted with the
			// goal reached; for example, accepted at 3 of 5 gives 1.
			if (sqm.accepted == 1) {
				if (sqm.current_count >= sqm.goal_count)
				{
					status_bar.SetTexture(UI_SubQuest.instance.tex_board[2]);
				} else {
					status_bar.SetTexture(UI_SubQuest.instance.tex_board[1]);
				}
			} else {
				status_bar.SetTexture(UI_SubQuest.instance.tex_board[0]);
			}
		}

		/// <summary>
		/// Same layout for the enum-typed record; MissionType.Train uses the training icon and the
		/// type 4 title.
		/// </summary>
		public void Setup(SubMissionQuest s) {
			sub_mission_quest = s;
			
			switch (s.mission_type) {
			case MissionType.Sweeping:
				icon.SetTexture("icon_quest_sweeping", TelteLor.Scene.AssetType.ResourceInternal);
				title.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_1"));
				break;
			case MissionType.Wanted:
				icon.SetTexture("icon_quest_wanted", TelteLor.Scene.AssetType.ResourceInternal);
				title.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_2"));
				break;
			case MissionType.Reconnaissance:
				icon.SetTexture("icon_quest_reconnaissance", TelteLor.Scene.AssetType.ResourceInternal);
				title.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_3"));
				break;
			case MissionType.Train:
				icon.SetTexture("icon_quest_training", TelteLor.Scene.AssetType.ResourceInternal);
				title.SetText(MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_4"));
				break;
			}
			
			if (sub_mission_quest.accepted == 1) {
				if (sub_mission_quest.current_count >= sub_mission_quest.goal_count)
				{
					status_bar.SetTexture(UI_SubQuest.instance.tex_board[2]);
				} else {
					status_bar.SetTexture(UI_SubQuest.instance.tex_board[1]);
				}
			} else {
				status_bar.SetTexture(UI_SubQuest.instance.tex_board[0]);
			}
		}
	}
}
