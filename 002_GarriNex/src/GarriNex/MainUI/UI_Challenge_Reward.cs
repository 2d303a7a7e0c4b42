using UnityEngine;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The user's own rewards of the season (the lobby's badge counts them): for PvP, the band
	/// of the user's rank or top rate and that of the battles joined (UI_PvP.GetMyRewardList); for
	/// the challenge, the weekly reward band of the user's rank in its row.
	/// The reward rows draw their currency icons from reward_icon.
	/// </summary>
	public class UI_Challenge_Reward : PopupPanel
	{
		public enum RewardType
		{
			Challenge,
			PvP,
		}

		static UI_Challenge_Reward _instance;

		public Texture[] reward_icon;
		public TextLabel[] txt_ranks;
		public TextLabel[] txt_rewards;
		public UI_Challenge_Reward_Item my_challenge_reward;
		public ButtonControl btn_close;

		public static UI_Challenge_Reward instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Challenge_Reward", typeof(GameObject)));
					obj.name = "UI_Challenge_Reward";
					_instance = obj.GetComponent<UI_Challenge_Reward>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void Show(RewardType type)
		{
			List<RefPvpReward.RefPvpReward_Record> list = new List<RefPvpReward.RefPvpReward_Record>();
			if (type == RewardType.PvP)
			{
				list = UI_PvP.instance.GetMyRewardList();
			}
			UI_Challenge_Reward_Info.SetRows(list, txt_ranks, txt_rewards);
			RefNewChallengeModeWeeklyReward.RefNewChallengeModeWeeklyReward_Record band = null;
			if (type == RewardType.Challenge)
			{
				band = RefNewChallengeModeWeeklyReward.GetInstance().GetRankReward(A.GameServerClient.GetInstance().GetSession().GetChallengeData().GetRank());
			}
			my_challenge_reward.gameObject.SetActive(band != null);
			if (band != null)
			{
				my_challenge_reward.Setup(new A.ChallengeMode.RankReward(band));
			}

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
			if (gameObject.activeSelf)
			{
				InputModule.LayerDown();
			}
			gameObject.SetActive(false);
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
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
