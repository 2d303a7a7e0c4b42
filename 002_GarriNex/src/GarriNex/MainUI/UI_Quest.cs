using UnityEngine;
using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The quest panel: a main quest from the quest list, or a sub quest mission from the sub
	/// quest screen, with its description, its rewards and its button (accept, go, reward).
	/// In confirm mode it shows the next quest after a reward is taken.
	/// </summary>
	public class UI_Quest : PopupPanel
	{
		private static UI_Quest _instance;
		public static UI_Quest instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Quest", typeof(GameObject)));
					obj.name = "UI_Quest";
					_instance = obj.GetComponent<UI_Quest>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public UI_Quest_InfoRoot info_root;
		public TextLabel txt_title;
		public UI_Quest_Desc desc;
		public UI_Quest_Control control;
		public UI_Quest_RewardItem_Slot[] reward_slots;
		public ButtonControl btn_close;

		[HideInInspector]
		public bool from_sub_quest;

		bool confirm_mode;
		UI_Quest_RewardItem_Slot selected_slot;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
			foreach (UI_Quest_RewardItem_Slot slot in reward_slots)
			{
				slot.btn.SetCallback(gameObject, "OnBtnReward");
			}
		}

		/// <summary>
		/// The main quest of the list's icon.
		/// </summary>
		public void Show(UI_QuestList_Icon icon)
		{
			A.MainQuest qmd = icon.qmd;
			from_sub_quest = false;
			txt_title.SetText(qmd.GetName());
			desc.Setup(qmd.quest_record, qmd);
			control.Setup(qmd.quest_record, qmd);

			RefQuestReward.RefQuestReward_Record[] rewards = RefQuestReward.GetRewards(qmd.quest_record.quest_ref_id);
			for (int i = 0; i < reward_slots.Length; ++i)
			{
				if (i < rewards.Length)
				{
					reward_slots[i].Setup(rewards[i]);
				}
				else
				{
					reward_slots[i].gameObject.SetActive(false);
				}
			}
			Open();
		}

		/// <summary>
		/// The sub quest mission of the sub quest screen's slot.
		/// </summary>
		public void Show(UI_SubQuest_Icon icon, bool from_sub)
		{
			from_sub_quest = from_sub;
			SubMissionQuest mission = icon.sqm != null ? icon.sqm : icon.sub_mission_quest;
			txt_title.SetText(icon.title.text);
			if (icon.sqm != null)
			{
				desc.Setup(icon.sqm);
				control.Setup(icon.sqm);
			}
			else
			{
				desc.Setup(icon.sub_mission_quest);
				control.Setup(icon.sub_mission_quest);
			}
			for (int i = 0; i < reward_slots.Length; ++i)
			{
				if (i == 0)
				{
					reward_slots[i].Setup(mission.reward_type, mission.reward_ref_id, mission.reward_value);
				}
				else
				{
					reward_slots[i].gameObject.SetActive(false);
				}
			}
			Open();
		}

		void Open()
		{
			selected_slot = null;
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			info_root.gameObject.SetActive(true);
			FadeIn();
			info_root.FadeIn();
			BgManager.HideMainHud_Bottom();
		}

		/// <summary>
		/// Closes the panel; from the quest building, the town swipes again.
		/// </summary>
		public void Hide()
		{
			if (!gameObject.activeSelf)
			{
				return;
			}
			InputModule.LayerDown();
			info_root.FadeOut();
			FadeOut();
			if (BgManager.instance.GetStep() == BgManager.Step.Quest)
			{
				BgManager.instance.End_Quest();
			}
			else
			{
				BgManager.ShowMainHud_Bottom();
			}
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
			SetConfirmMode(false);
			Hide();
		}

		void OnBtnReward(ButtonControl b)
		{
			foreach (UI_Quest_RewardItem_Slot slot in reward_slots)
			{
				if (slot.btn == b && slot.is_select)
				{
					selected_slot = slot;
				}
				slot.SetSelected(slot == selected_slot);
			}
		}

		public void SetConfirmMode(bool b)
		{
			confirm_mode = b;
		}

		public bool IsConfirmMode()
		{
			return confirm_mode;
		}

		/// <summary>
		/// A quest whose rewards include ones to choose from takes one of them.
		/// </summary>
		public bool MustSelectRewardItem()
		{
			foreach (UI_Quest_RewardItem_Slot slot in reward_slots)
			{
				if (slot.gameObject.activeSelf && slot.is_select)
				{
					return true;
				}
			}
			return false;
		}

		public UI_Quest_RewardItem_Slot GetSelectedItemSlot()
		{
			return selected_slot;
		}

		public ButtonControl GetControlButton()
		{
			return control.btn;
		}
	}
}
