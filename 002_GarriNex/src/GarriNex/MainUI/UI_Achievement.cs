using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The achievement screen: the achievement focused (SetFocusAchievemtnt) with the user's count
	/// against its current step's goal and its steps, each marked when its reward is taken. Its
	/// reward icons (tex_reward, by reward type 10, 20, 30, 40, 70, 130) also serve the stage map's
	/// achievement strip and the GarriNex rewards.
	/// </summary>
	public class UI_Achievement : PopupPanel
	{
		private static UI_Achievement _instance;
		public static UI_Achievement instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Achievement", typeof(GameObject)));
					obj.name = "UI_Achievement";
					_instance = obj.GetComponent<UI_Achievement>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public ButtonControl btn_close;
		public TextLabel txt_title;
		public TextLabel txt_progress;
		/// <summary>
		/// One row per step from sequence 1; steps beyond the rows are not shown.
		/// </summary>
		public TextLabel[] txt_steps;
		public Texture[] tex_reward;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void Show()
		{
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		public void Hide()
		{
			InputModule.LayerDown();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		/// <summary>
		/// Shows that achievement: with no record from the server the user is on step 1 with a
		/// count of 0; past the last step the count is shown against the last goal.
		/// </summary>
		public void SetFocusAchievemtnt(int achievement_ref_id)
		{
			A.AchievementRecord record = A.GameServerClient.GetInstance().GetSession().method_71().method_8(achievement_ref_id);
			int sequence = record != null ? record.sec_int_1 : 1;
			int progress = record != null ? record.sec_int_2 : 0;

			List<RefAchievement.RefAchievement_Record> steps = new List<RefAchievement.RefAchievement_Record>();
			RefAchievement.RefAchievement_Record step = RefAchievement.GetInstance().GetRefData(achievement_ref_id, 1);
			while (step != null)
			{
				steps.Add(step);
				step = RefAchievement.GetInstance().GetRefData(achievement_ref_id, steps.Count + 1);
			}

			txt_title.SetText(RefGameText.GetName(achievement_ref_id));
			int goal = 0;
			foreach (RefAchievement.RefAchievement_Record s in steps)
			{
				goal = s.goal_count;
				if (s.sequence >= sequence)
					break;
			}
			txt_progress.SetText(string.Format("{0}/{1}", progress, goal));

			for (int i = 0; i < txt_steps.Length; ++i)
			{
				bool shown = i < steps.Count;
				txt_steps[i].gameObject.SetActive(shown);
				if (shown)
				{
					string key = steps[i].sequence < sequence ? "ACHIEVEMENT_STEP_DONE" : "ACHIEVEMENT_STEP";
					txt_steps[i].SetText(MultiLangTable.GetString(key, steps[i].sequence, steps[i].goal_count));
				}
			}
		}
	}
}
