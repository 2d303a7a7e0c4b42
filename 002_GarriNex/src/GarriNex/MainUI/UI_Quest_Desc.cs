/*
 * Fills a quest description label and sizes the item to its text. The main-quest overload takes
 * prebuilt text blocks from quest_data.the(). The two sub-quest overloads build a string from
 * mission_type and localized formats, turn it into blocks, and then set it as text with a fixed
 * color. Each overload lays out letters, counts lines and sets the inherited target_height from
 * base_height plus line_height for every line past three.
 */
using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	public class UI_Quest_Desc : UI_Quest_ItemBase
	{
		public TextLabel desc;

		public float base_height;
		public float line_height;

		public override bool Setup(GarriNex.SandBox.RefQuestMain.RefQuestMain_Record ref_quest, A.MainQuest quest_data)
		{
			bool ret = base.Setup(ref_quest, quest_data);

			TextLabel.TextBlock[] tbs = quest_data.the();

			desc.SetTextBlocks(tbs);
			// Letters must be made before GetTextBlockLineCounts, since the height below depends
			// on that count.
			desc.MakeLetters();
			int line_counts = desc.GetTextBlockLineCounts();
			// 줄 개수와 높이는 정비례...같다
			// 단 기본 높이가 3줄에 해당하는 높이이다.
			if(line_counts <= 3)
			{
				target_height = base_height;
			}
			else
			{
				// For example, 5 lines with base_height 100 and line_height 20 give 100 + 20 * 2 =
				// 140.
				target_height = base_height + (line_height * (line_counts - 3));
			}

			return true;
		}

		public override bool Setup(GarriNex.SandBox.SubQuestMission sqm)
		{
			bool ret = base.Setup(sqm);

			// Kept as "-" for any mission_type other than 1, 2, 3 or 21.
			string desc_string = "-";
			switch(sqm.mission_type)
			{
			case 1: // 몬스터 처치
				desc_string = string.Format(TelteLor.UI.MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_DESC_1"),
				                              GarriNex.SandBox.RefGameText.GetName(sqm.target_ref_id));
				break;
			case 2: // 아이템 획득
				desc_string = string.Format(TelteLor.UI.MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_DESC_2"),
				                              GarriNex.SandBox.RefGameText.GetName(sqm.target_ref_id),
				                              A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetLevel());
				break;
			case 3: // 탐험
				desc_string = TelteLor.UI.MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_DESC_3");
				break;
			case 21: // 시설 방문
				desc_string = string.Format(TelteLor.UI.MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_DESC_4"));
				// Type 21 appends two newlines and the description looked up by map_ref_id.
				desc_string += string.Format("\n\n{0}", GarriNex.SandBox.RefGameText.GetDesc(sqm.map_ref_id));
				break;
			}

			// Blocks are built from the finished string so the line count matches what is
			// displayed.
			TextLabel.TextBlock[] tbs = TextLabel.MakeTextBlocks(desc_string, false);

			desc.SetTextBlocks(tbs);
			desc.MakeLetters();
			int line_counts = desc.GetTextBlockLineCounts();
			// 줄 개수와 높이는 정비례...같다
			// 단 기본 높이가 3줄에 해당하는 높이이다.
			if(line_counts <= 3)
			{
				target_height = base_height;
			}
			else
			{
				target_height = base_height + (line_height * (line_counts - 3));
			}

			// The text is set again after the height has been computed from the blocks.
			desc.SetText(desc_string);
			desc.SetColor(new UnityEngine.Color(0.36078432f, 0.3019608f, 0.23137255f));

			return true;
		}
	    
		/// <summary>
		/// Same text choice and sizing as the SubQuestMission overload, read from a
		/// SubMissionQuest.
		/// </summary>
		public override bool Setup(GarriNex.SandBox.SubMissionQuest sub_mission_quest)
		{
		    bool ret = base.Setup(sub_mission_quest);

			string desc_string = "-";
			switch(sub_mission_quest.mission_type)
			{
			case 1: // 몬스터 처치
				desc_string = string.Format(TelteLor.UI.MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_DESC_1"),
				                              GarriNex.SandBox.RefGameText.GetName(sub_mission_quest.target_ref_id));
				break;
			case 2: // 아이템 획득
				desc_string = string.Format(TelteLor.UI.MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_DESC_2"),
				                              GarriNex.SandBox.RefGameText.GetName(sub_mission_quest.target_ref_id),
				                              A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetLevel());
				break;
			case 3: // 탐험
				desc_string = TelteLor.UI.MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_DESC_3");
				break;
			case 21: // 시설 방문
				desc_string = string.Format(TelteLor.UI.MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_DESC_4"));
				desc_string += string.Format("\n\n{0}", GarriNex.SandBox.RefGameText.GetDesc(sub_mission_quest.map_ref_id));
				break;
			}


			TextLabel.TextBlock[] tbs = TextLabel.MakeTextBlocks(desc_string, false);
			
			desc.SetTextBlocks(tbs);
			desc.MakeLetters();
			int line_counts = desc.GetTextBlockLineCounts();
			// 줄 개수와 높이는 정비례...같다
			// 단 기본 높이가 3줄에 해당하는 높이이다.
			if(line_counts <= 3)
			{
				target_height = base_height;
			}
			else
			{
				target_height = base_height + (line_height * (line_counts - 3));
			}
			
			desc.SetText(desc_string);
			desc.SetColor(new UnityEngine.Color(0.36078432f, 0.3019608f, 0.23137255f));

			return true;
		}

	}
}
