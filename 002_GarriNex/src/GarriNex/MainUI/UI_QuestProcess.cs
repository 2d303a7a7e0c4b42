using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The quest progress on the HUD: a line for each goal of the accepted main quests and sub
	/// quest missions not yet rewarded. A goal reached waits in the confirm list (its kind id,
	/// "mission_type:map_ref_id:target_ref_id") until its reward is taken; while any waits, the
	/// open button shows and leads to the quest building.
	/// </summary>
	public class UI_QuestProcess : MonoBehaviour
	{
		public TextLabel txt_process;
		public ButtonControl btn_open;

		static UI_QuestProcess _instance;
		List<string> confirm_list = new List<string>();
		int quest_revision = -1;
		int mission_revision = -1;

		public static UI_QuestProcess instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_QuestProcess", typeof(GameObject)));
					obj.name = "UI_QuestProcess";
					_instance = obj.GetComponent<UI_QuestProcess>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		void InitSingleton()
		{
			btn_open.SetCallback(gameObject, "OnBtnOpen");
			btn_open.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}

		void Update()
		{
			A.GameSession user = A.GameServerClient.GetInstance().GetSession();
			if (quest_revision != user.GetQuestMain().revision || mission_revision != user.GetSubQuestMission().revision)
			{
				Check_n_Show();
			}
		}

		/// <summary>
		/// Shows the goals as they are now; a goal newly reached joins the confirm list.
		/// </summary>
		public void Check_n_Show()
		{
			A.GameSession user = A.GameServerClient.GetInstance().GetSession();
			quest_revision = user.GetQuestMain().revision;
			mission_revision = user.GetSubQuestMission().revision;

			StringBuilder lines = new StringBuilder();
			foreach (A.MainQuest quest in user.GetQuestMain().quests.Values)
			{
				if (!quest.IsAccepted() || quest.cleared)
				{
					continue;
				}
				RefQuestSub.RefQuestSub_Record[] subs = quest.quest_record._sub_list;
				for (int i = 0; i < subs.Length; ++i)
				{
					int count = i < quest.sub_counts.Length ? quest.sub_counts[i] : 0;
					AddLine(lines, quest.GetName(), subs[i].ToString(), count, subs[i].goal_count);
				}
			}
			foreach (SubQuestMission mission in user.GetSubQuestMission().slot.Values)
			{
				if (mission.accepted == 1 && mission.recieved_reward == 0)
				{
					AddLine(lines, MultiLangTable.GetString("SUB_QUEST_MISSION_TYPE_" + (mission.mission_type == MissionType.Train ? 4 : mission.mission_type)),
					        string.Format("{0}:{1}:{2}", mission.mission_type, mission.map_ref_id, mission.target_ref_id), mission.current_count, mission.goal_count);
				}
			}

			txt_process.SetText(lines.ToString());
			btn_open.gameObject.SetActive(confirm_list.Count > 0);
			gameObject.SetActive(true);
		}

		void AddLine(StringBuilder lines, string name, string kind_id, int count, int goal)
		{
			if (lines.Length > 0)
			{
				lines.Append('\n');
			}
			lines.Append(string.Format(MultiLangTable.GetString("QUEST_PROCESS_GOAL"), name, count, goal));
			if (count >= goal && !confirm_list.Contains(kind_id))
			{
				confirm_list.Add(kind_id);
			}
		}

		/// <summary>
		/// The goal's reward was taken: it leaves the confirm list.
		/// </summary>
		public void DeleteConfirm(string kind_id)
		{
			confirm_list.Remove(kind_id);
			btn_open.gameObject.SetActive(confirm_list.Count > 0);
		}

		/// <summary>
		/// Hides the progress (a battle starting or ending); with no fade of its own, at once
		/// either way.
		/// </summary>
		public void Hide(bool immediately)
		{
			gameObject.SetActive(false);
		}

		void OnBtnOpen(ButtonControl b)
		{
			if (BgManager.instance != null)
			{
				BgManager.instance.Start_Quest();
				UI_QuestList.instance.gameObject.SetActive(true);
			}
		}
	}
}
