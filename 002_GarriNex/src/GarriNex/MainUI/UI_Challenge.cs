/*
 * Shows the challenge-mode popup, built once from the "ui/UI_Challenge" prefab, attached to the
 * camera and set up on first access to the static instance. InitSingleton hooks the close, reward
 * and tab buttons to this object and leaves the popup hidden. Show refreshes the ranking, reopens
 * the last chosen tab, shows boss info, starts a server request for the reward badge count and
 * fades in. Hide fades out, and OnFadeEnd turns the object off. Only one of the boss panel and the
 * deck panel is visible at a time.
 */
namespace GarriNex.MainUI
{
	using TelteLor;
	using TelteLor.MiniJSON;
	using TelteLor.UI;
	using GarriNex.Popup;
	using GarriNex.SandBox;
	using System;
	using System.Collections;
	using UnityEngine;
	using UI_Challenge_Ranking = GarriNex.MainUI.UI_NewChallenge_Ranking;
	using GameServer = DS.GameServer;
	public class UI_Challenge : PopupPanel
	{
		private static UI_Challenge _instance;
		public MeshSprite back_image;
		public ButtonControl btn_close;
		public ButtonControl btn_reward_info;
		public ButtonControl btn_reward;
		public UI_Challenge_Ranking ranking;
		public UI_Stage_Tab[] btn_tabs;
		public UI_Challenge_DeckInfo deck_info;
		public UI_Challenge_BossInfo boss_info;
		public TextLabel reward_count;
		public Light char_light;
		private int cur_tab;
		public static UI_Challenge instance
		{
			get
			{
				if (UI_Challenge._instance == null)
				{
					// If the prefab has no UI_Challenge component, _instance stays null, so the
					// next access instantiates the prefab again.
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("ui/UI_Challenge", typeof(GameObject)));
					UI_Challenge._instance = gameObject.GetComponent<UI_Challenge>();
					if (UI_Challenge._instance != null)
					{
						MainUI_AttachData.AttachToCamera(UI_Challenge._instance);
						gameObject.SetActive(true);
						// SendMessage reaches the private InitSingleton, which turns the object
						// off right after it was turned on, so the popup stays hidden until Show.
						UI_Challenge._instance.SendMessage("InitSingleton");
					}
				}
				return UI_Challenge._instance;
			}
		}
		private void InitSingleton()
		{
			base.gameObject.SetActive(false);
			this.btn_close.SetCallback(base.gameObject, "OnBtnClose");
			this.btn_reward_info.SetCallback(base.gameObject, "OnBtnRewardInfo");
			this.btn_reward.SetCallback(base.gameObject, "OnBtnReward");
			UI_Challenge_Ranking.instance = this.ranking;
			UI_Stage_Tab[] array = this.btn_tabs;
			for (int i = 0; i < array.Length; i++)
			{
				UI_Stage_Tab uI_Stage_Tab = array[i];
				// Every tab shares one handler; OnBtnTab tells the tabs apart by their tab_index.
				uI_Stage_Tab.SetCallback(base.gameObject, "OnBtnTab");
			}
			this.deck_info.Init();
			this.boss_info.Init();
		}
		public void Show()
		{
			this.ranking.SetRefresh();
			// cur_tab starts at 0, so the first Show opens the first tab and later calls reopen
			// the tab last picked.
			this.SetTab(this.cur_tab);
			base.gameObject.SetActive(true);
			this.ShowBossInfo();
			base.StartCoroutine(this.CheckChallengeModeReward());
			this.FadeIn();
		}
		/// <summary>
		/// The server call fills req. Any result other than "ok" shows that string as an alert and
		/// leaves the badge as it was. Otherwise the badge shows the size of the reward list and is
		/// hidden when the list is empty.
		/// </summary>
		private IEnumerator CheckChallengeModeReward()
		{
			JsonDic req = new JsonDic();
			yield return GameServer.GetInstance().RequestChallengeModeReward(req);
			if (req.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonAlert(req.GetString("result"));
				yield break;
			}
			if (ChallengeRewardData.GetInstance().reward_list.Count > 0)
			{
				this.reward_count.gameObject.SetActive(true);
				this.reward_count.SetText(ChallengeRewardData.GetInstance().reward_list.Count.ToString());
			}
			else
			{
				this.reward_count.gameObject.SetActive(false);
			}
			yield break;
		}
		public void Hide()
		{
			this.boss_info.Hide();
			this.FadeOut();
		}
		private void OnFadeEnd(bool is_fade_out)
		{
			// Only the end of a fade-out turns the object off; the end of a fade-in changes
			// nothing.
			if (is_fade_out)
			{
				base.gameObject.SetActive(false);
			}
		}
		public void OnBtnClose(ButtonControl b)
		{
			BgManager.instance.Start_Transition(BgManager.Step.Swipe);
			if (UI_MenuShortCut.instance != null)
			{
				UI_MenuShortCut.instance.Show();
			}
			this.Hide();
		}
		private void SetTab(int t)
		{
			this.cur_tab = t;
			for (int i = 0; i < this.btn_tabs.Length; i++)
			{
				this.btn_tabs[i].SetSelect(i == this.cur_tab);
			}
			// The tab index is cast straight to RankType, so the order of btn_tabs must match that
			// enum's values.
			this.ranking.Setup((UI_Challenge_Ranking.RankType)this.cur_tab);
		}
		private void OnBtnTab(UI_Stage_Tab t)
		{
			this.SetTab(t.tab_index);
		}
		private void OnBtnRewardInfo(ButtonControl b)
		{
			UI_Challenge_Reward_Info.instance.Show(UI_Challenge_Reward_Info.RewardType.Challenge);
		}
		private void OnBtnReward(ButtonControl b)
		{
			UI_Challenge_Reward.instance.Show(UI_Challenge_Reward.RewardType.Challenge);
		}
		public void ShowDeckInfo(string account_id, string account_type, int pc_uid)
		{
			this.boss_info.Hide();
			this.deck_info.Show(account_id, account_type, pc_uid, UI_Challenge_DeckInfo.ShowType.Challenge);
		}
		public void ShowBossInfo()
		{
			// The guardian sub-panel of the deck view is turned off before the swap, so it cannot
			// stay visible over the boss panel.
			this.deck_info.root_guardian_info.gameObject.SetActive(false);
			this.boss_info.Show();
			this.deck_info.Hide();
		}
	}
}
