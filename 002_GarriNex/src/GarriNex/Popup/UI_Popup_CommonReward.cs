using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using GarriNex.MainUI;
using GameitemList = A.GameItem;

namespace GarriNex.Popup
{
	/// <summary>
	/// What a claim brought (a login day, a quest, a package): each reward added before Show gets
	/// a slot, an item by its slot, gold, cash and the others by their icon and amount. OK closes it
	/// and empties the list.
	/// </summary>
	public class UI_Popup_CommonReward : PopupPanel
	{
		static UI_Popup_CommonReward _instance;
		public static UI_Popup_CommonReward instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_CommonReward", typeof(GameObject)));
					obj.name = "UI_Popup_CommonReward";
					_instance = obj.GetComponent<UI_Popup_CommonReward>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public enum ShowType
		{
			MainUI,
			DailyLogin,
			QuestTrain,
			QuestReward,
		}

		public TextLabel txt_title;
		public UI_ItemSlot[] slots;
		public ButtonControl btn_ok;

		// 재화 아이콘 (보상 종류별: 10 골드, 30 캐시, 70 빛의 돌)
		public Texture[] reward_icons;

		class Reward
		{
			public GameitemList item;
			public int type;
			public long amount;
		}

		List<Reward> rewards = new List<Reward>();

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_ok.SetCallback(gameObject, "OnBtnOk");
		}

		public void AddReward(GameitemList item)
		{
			rewards.Add(new Reward { item = item });
		}

		public void AddReward(int reward_type, long amount)
		{
			rewards.Add(new Reward { type = reward_type, amount = amount });
		}

		public void Show(ShowType type, string title)
		{
			txt_title.SetText(title);

			for (int i = 0; i < slots.Length; i++)
			{
				UI_ItemSlot slot = slots[i];
				slot.MakeEmpty();
				slot.gameObject.SetActive(i < rewards.Count);
				if (i >= rewards.Count)
					continue;

				Reward r = rewards[i];
				if (r.item != null)
				{
					slot.Setup(r.item);
				}
				else
				{
					slot.icon.gameObject.SetActive(true);
					slot.icon.SetTexture(RewardIcon(r.type));
					slot.stock_count.gameObject.SetActive(true);
					slot.stock_count.SetText(r.amount.ToString("N0"));
				}
			}

			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		Texture RewardIcon(int reward_type)
		{
			switch (reward_type)
			{
				case GarriNex.SandBox.RefDailyAttendanceReward.COM_REWARD_TYPE_GOLD:
					return reward_icons[0];
				case GarriNex.SandBox.RefDailyAttendanceReward.COM_REWARD_TYPE_CASH:
					return reward_icons[1];
				default:
					return reward_icons[2];
			}
		}

		/// <summary>
		/// The rewards reach the money bar as the pop-up closes: the callers lock its counters while
		/// the reward is claimed.
		/// </summary>
		void OnBtnOk(ButtonControl b)
		{
			UI_MoneyInfo.instance.coin.Unlock();
			UI_MoneyInfo.instance.cash.Unlock();
			UI_MoneyInfo.instance.friendship_point.Unlock();
			UI_MoneyInfo.instance.SetVipRankUpdateLock(false);
			InputModule.LayerDown();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				rewards.Clear();
				gameObject.SetActive(false);
			}
		}
	}
}
