using UnityEngine;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The season's reward table: each row a band (a rank range, a top rate range, or a number of
	/// battles joined) and what it gives (an amount of a currency, or an item and its count).
	/// The PvP table is RefPvpReward's; the challenge's, its weekly ranking rewards, goes in the
	/// reward rows (RefNewChallengeModeWeeklyReward).
	/// </summary>
	public class UI_Challenge_Reward_Info : PopupPanel
	{
		public enum RewardType
		{
			Challenge,
			PvP,
		}

		static UI_Challenge_Reward_Info _instance;

		public TextLabel[] txt_ranks;
		public TextLabel[] txt_rewards;
		public UI_Challenge_Reward_Item[] challenge_rows;
		public ButtonControl btn_close;

		public static UI_Challenge_Reward_Info instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Challenge_Reward_Info", typeof(GameObject)));
					obj.name = "UI_Challenge_Reward_Info";
					_instance = obj.GetComponent<UI_Challenge_Reward_Info>();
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

		/// <summary>
		/// The table of the kind: the rank bands, then the top rate bands, then the battles joined.
		/// </summary>
		public void Show(RewardType type)
		{
			List<RefPvpReward.RefPvpReward_Record> list = new List<RefPvpReward.RefPvpReward_Record>();
			if (type == RewardType.PvP)
			{
				list.AddRange(RefPvpReward.GetInstance().GetRewardList(RefPvpReward.RankType.Rank));
				list.AddRange(RefPvpReward.GetInstance().GetRewardList(RefPvpReward.RankType.Toprate));
				list.AddRange(RefPvpReward.GetInstance().GetRewardList(RefPvpReward.RankType.JoinCount));
			}
			SetRows(list, txt_ranks, txt_rewards);
			List<int> weekly = type == RewardType.Challenge ? RefNewChallengeModeWeeklyReward.GetInstance().GetRefIds() : new List<int>();
			for (int i = 0; i < challenge_rows.Length; i++)
			{
				challenge_rows[i].gameObject.SetActive(i < weekly.Count);
				if (i < weekly.Count)
					challenge_rows[i].Setup_NewChallenge(weekly[i]);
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

		/// <summary>
		/// One row a record, as far as the rows go; the rows left over are empty.
		/// </summary>
		public static void SetRows(List<RefPvpReward.RefPvpReward_Record> list, TextLabel[] ranks, TextLabel[] rewards)
		{
			for (int i = 0; i < ranks.Length; i++)
			{
				ranks[i].SetText(i < list.Count ? GetRankText(list[i]) : string.Empty);
				rewards[i].SetText(i < list.Count ? GetRewardText(list[i]) : string.Empty);
			}
		}

		/// <summary>
		/// The band: one rank or rate when the bounds meet, else the range; battles joined from
		/// rank_min on.
		/// </summary>
		public static string GetRankText(RefPvpReward.RefPvpReward_Record r)
		{
			switch (r.rank_type)
			{
			case 1:
				if (r.rank_min == r.rank_max)
					return string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_1"), r.rank_max);
				return string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_RANKING_2"), r.rank_min, r.rank_max);
			case 2:
				if (r.rank_min == r.rank_max)
					return string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_1"), r.rank_max);
				return string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_TOPRATE_2"), r.rank_min, r.rank_max);
			case 3:
				return string.Format(MultiLangTable.GetString("CHALLENGE_REWARD_REWARD_JOIN_COUNT"), r.rank_min);
			}
			return string.Empty;
		}

		/// <summary>
		/// Reward types 10, 20, 30, 40 and 70 are currencies (reward_param1 the amount); any other
		/// is an item (reward_param1 its ref id, reward_param2 its count, shown above 1).
		/// </summary>
		public static string GetRewardText(RefPvpReward.RefPvpReward_Record r)
		{
			switch (r.reward_type)
			{
			case 10:
			case 20:
			case 30:
			case 40:
			case 70:
				return r.reward_param1.ToString("N0");
			}
			RefItem.RefItem_Record item = RefItem.GetItem(r.reward_param1);
			if (item == null)
				return string.Empty;
			if (r.reward_param2 > 1)
				return item.name + " x" + r.reward_param2;
			return item.name;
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
