using System.Collections;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The challenge mode's lobby (the Sky's building): the challenge's boss with the user's best
	/// score, grade and tries left (boss_info, whose button enters the challenge: GameServerClient.EnterChallenge),
	/// as the server's challenge mode record gives them (LoadChallengeModInfo); the rank reward
	/// button shows the grades (UI_NewChallenge_Grade).
	/// </summary>
	public class UI_NewChallenge : PopupPanel
	{
		private static UI_NewChallenge _instance;
		public static UI_NewChallenge instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_NewChallenge", typeof(GameObject)));
					obj.name = "UI_NewChallenge";
					_instance = obj.GetComponent<UI_NewChallenge>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public ButtonControl btn_close;
		public ButtonControl btn_rank_reward;
		public UI_Challenge_BossInfo boss_info;
		public UI_NewChallenge_Ranking challenge_ranking;
		public Collider scroll_col;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
			btn_rank_reward.SetCallback(gameObject, "OnBtnRankReward");
			boss_info.Init();
			UI_NewChallenge_Ranking.instance = challenge_ranking;
		}

		/// <summary>
		/// The challenge mode the lobby shows (its ref id).
		/// </summary>
		public int GetCurChallengeID()
		{
			return A.GameServerClient.GetInstance().GetSession().GetChallengeMode().GetChallengeModeRefId();
		}

		/// <summary>
		/// The place of the challenge's boss among the bosses the ranking keeps pages for (the
		/// mode's ref id from 1); -1 with no challenge.
		/// </summary>
		public int GetCurrentBossIndex()
		{
			return GetCurChallengeID() - 1;
		}

		public void Show()
		{
			if (gameObject.activeSelf)
			{
				return;
			}
			gameObject.SetActive(true);
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			FadeIn();
			boss_info.Show();
			LoadChallengeModInfo();
			challenge_ranking.SetRefresh();
			challenge_ranking.Show();
		}

		/// <summary>
		/// Asks the server for the challenge mode again and shows it.
		/// </summary>
		public void LoadChallengeModInfo()
		{
			StartCoroutine(_LoadChallengeModInfo());
		}

		IEnumerator _LoadChallengeModInfo()
		{
			boss_info.SetLoading(true);
			JsonDic recv = new JsonDic();
			yield return A.GameServerClient.GetInstance().load_user_new_challenge_mode_req(recv);
			boss_info.SetLoading(false);
			if (recv.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(recv.GetString("result"));
				yield break;
			}
			boss_info.Refresh();
		}

		public void Hide()
		{
			if (!gameObject.activeSelf)
			{
				return;
			}
			InputModule.LayerDown();
			boss_info.Hide();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Back to the town's swipe.
		/// </summary>
		void OnBtnClose(ButtonControl b)
		{
			BgManager.instance.Start_Transition(BgManager.Step.Swipe);
			Hide();
		}

		/// <summary>
		/// The grades and their rewards.
		/// </summary>
		void OnBtnRankReward(ButtonControl b)
		{
			UI_NewChallenge_Grade.instance.Show();
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
