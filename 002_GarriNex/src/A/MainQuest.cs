using System.Collections.Generic;
using TelteLor.MiniJSON;
using TelteLor.UI;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// A main quest of the user: its table record, whether it is accepted and cleared, and the
	/// count of each of its goals.
	/// </summary>
	public sealed class MainQuest : ModelData
	{
		public RefQuestMain.RefQuestMain_Record quest_record;
		public bool accepted;
		public bool cleared;
		public int[] sub_counts = new int[0];

		public MainQuest(RefQuestMain.RefQuestMain_Record record)
		{
			this.quest_record = record;
		}

		/// <summary>
		/// A _user_quest_main record: accepted, cleared and the goal counts in the table's order.
		/// </summary>
		public void Parse(JsonDic data)
		{
			this.accepted = data.GetInt("accepted") == 1;
			this.cleared = data.GetInt("cleared") == 1;
			List<object> counts = data.GetArray("sub_counts");
			this.sub_counts = new int[counts.Count];
			for (int i = 0; i < counts.Count; ++i)
			{
				this.sub_counts[i] = System.Convert.ToInt32(counts[i]);
			}
			this.revision += 1;
		}

		// 수락했나
		public bool IsAccepted()
		{
			return this.accepted;
		}

		// 목표 (없으면 null)
		public MainQuestGoal GetGoal(int index)
		{
			if (index < 0 || index >= this.quest_record._sub_list.Length)
			{
				return null;
			}
			return new MainQuestGoal(this.quest_record._sub_list[index], index < this.sub_counts.Length ? this.sub_counts[index] : 0);
		}

		// 모든 목표 달성 (보상 받을 수 있음)
		public bool AreGoalsReached()
		{
			if (!this.accepted)
			{
				return false;
			}
			for (int i = 0; i < this.quest_record._sub_list.Length; ++i)
			{
				if (i >= this.sub_counts.Length || this.sub_counts[i] < this.quest_record._sub_list[i].goal_count)
				{
					return false;
				}
			}
			return true;
		}

		// 설명
		public TextLabel.TextBlock[] the()
		{
			return TextLabel.MakeTextBlocks(RefGameText.GetDesc(this.quest_record.desc_text_id), false);
		}

		// 이름
		public string GetName()
		{
			return RefGameText.GetName(this.quest_record.name_text_id);
		}

		public string GetRefIdString()
		{
			return this.quest_record.quest_ref_id.ToString();
		}

		// The field's older names (ABR_QuestData, QuestInfo) for the same quest.
		public RefQuestMain.RefQuestMain_Record quest_ref_data
		{
			get { return this.quest_record; }
		}

		/// <summary>
		/// The quest's fight has begun: it is accepted.
		/// </summary>
		public bool isQuestScriptStarted()
		{
			return this.IsAccepted();
		}

		/// <summary>
		/// Nothing is left to fight for: cleared, or every goal reached.
		/// </summary>
		public bool isEnd()
		{
			return this.cleared || this.AreGoalsReached();
		}

		// 보상 받을 수 있음
		public bool IsReady()
		{
			return this.AreGoalsReached();
		}

		/// <summary>
		/// The goal an event of the field stands for (kind: MainQuests.GetMissionType), with that target,
		/// on the map being fought (a goal with no map: any); goals are fought in normal and event
		/// battles only. Null when the quest has none.
		/// </summary>
		public MainQuestGoal GetSubData(int kind, OfflineGameMode battle_mode, int target_ref_id)
		{
			if (battle_mode != OfflineGameMode.Normal && battle_mode != OfflineGameMode.Event)
			{
				return null;
			}
			RefMap.RefMap_Record map = GameServerClient.GetInstance().GetSession().GetBattleContext().map;
			short mission_type = MainQuests.GetMissionType(kind);
			for (int i = 0; i < this.quest_record._sub_list.Length; ++i)
			{
				RefQuestSub.RefQuestSub_Record goal = this.quest_record._sub_list[i];
				if (goal.mission_type == mission_type && goal.target_ref_id == target_ref_id && (goal.assoc_map_ref_id == 0 || (map != null && goal.assoc_map_ref_id == map.ref_id)))
				{
					return this.GetGoal(i);
				}
			}
			return null;
		}
	}
}
