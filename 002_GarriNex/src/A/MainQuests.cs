using System.Collections.Generic;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The user's main quests by quest ref id, as the server last gave them; the session holds
	/// it.
	/// </summary>
	public sealed class MainQuests : ModelData
	{
		public Dictionary<int, MainQuest> quests = new Dictionary<int, MainQuest>();

		public static MainQuests GetUserQuests()
		{
			return GameServerClient.GetInstance().GetSession().GetQuestMain();
		}

		/// <summary>
		/// An event of the game (mission type, map, target) counts the goals of the accepted,
		/// uncleared quests it matches, up to their goal; a goal with no map or target takes any.
		/// </summary>
		public static void CountMissionEvent(int mission_type, int map_ref_id, int target_ref_id)
		{
			MainQuests quest_main = MainQuests.GetUserQuests();
			foreach (MainQuest quest in quest_main.quests.Values)
			{
				if (!quest.accepted || quest.cleared)
				{
					continue;
				}
				for (int i = 0; i < quest.quest_record._sub_list.Length && i < quest.sub_counts.Length; ++i)
				{
					RefQuestSub.RefQuestSub_Record goal = quest.quest_record._sub_list[i];
					if (goal.mission_type == mission_type && (goal.assoc_map_ref_id == 0 || goal.assoc_map_ref_id == map_ref_id) && (goal.target_ref_id == 0 || goal.target_ref_id == target_ref_id) && quest.sub_counts[i] < goal.goal_count)
					{
						quest.sub_counts[i] += 1;
						quest.revision += 1;
					}
				}
			}
		}

		/// <summary>
		/// The mission type (MissionType) of an event kind of the field's older names: 100 a
		/// monster, 101 the stage (the map itself); other kinds are mission types already.
		/// </summary>
		public static short GetMissionType(int kind)
		{
			switch (kind)
			{
				case 100:
					return MissionType.Sweeping;
				case 101:
					return MissionType.Reconnaissance;
				default:
					return (short)kind;
			}
		}

		// The field's older names (QuestDataManager, Main_GameEvent) for the same quests.
		public static MainQuests GetInstance()
		{
			return MainQuests.GetUserQuests();
		}

		/// <summary>
		/// A stage's reward is due: the event (kind as GetMissionType) counts the goals on the map
		/// being fought, once, whatever the gold.
		/// </summary>
		public static void ResultStage(int kind, long gold, int target_ref_id)
		{
			RefMap.RefMap_Record map = GameServerClient.GetInstance().GetSession().GetBattleContext().map;
			MainQuests.CountMissionEvent(MainQuests.GetMissionType(kind), map != null ? map.ref_id : 0, target_ref_id);
		}

		/// <summary>
		/// The current quest of a quest line (1: the main quests, the line the session holds): the
		/// first not cleared in the quests' order, accepted or not; null when none is left.
		/// </summary>
		public MainQuest GetCurQuestData(int quest_type)
		{
			if (quest_type != 1)
			{
				return null;
			}
			MainQuest current = null;
			foreach (MainQuest quest in this.quests.Values)
			{
				if (!quest.cleared && (current == null || quest.quest_record.quest_order < current.quest_record.quest_order))
				{
					current = quest;
				}
			}
			return current;
		}

		public MainQuest GetQuest(int quest_type)
		{
			return this.GetCurQuestData(quest_type);
		}

		/// <summary>
		/// Null for a quest the user does not have.
		/// </summary>
		public MainQuest FindQuest(int quest_ref_id)
		{
			MainQuest quest = null;
			this.quests.TryGetValue(quest_ref_id, out quest);
			return quest;
		}

		/// <summary>
		/// Each record of _user_quest_main updates its quest, made on first sight from the table.
		/// </summary>
		public void Parse(List<object> user_quest_main)
		{
			if (user_quest_main == null)
			{
				return;
			}
			foreach (JsonDic data in user_quest_main)
			{
				int quest_ref_id = data.GetInt("quest_ref_id");
				MainQuest quest = this.FindQuest(quest_ref_id);
				if (quest == null)
				{
					RefQuestMain.RefQuestMain_Record record = RefQuestMain.GetInstance().Get(quest_ref_id);
					if (record == null)
					{
						continue;
					}
					quest = new MainQuest(record);
					this.quests[quest_ref_id] = quest;
				}
				quest.Parse(data);
			}
			this.revision += 1;
		}
	}
}
