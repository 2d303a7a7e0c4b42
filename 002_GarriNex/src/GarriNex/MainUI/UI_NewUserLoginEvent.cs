/*
 * Runs a singleton popup for a day-by-day attendance event. Check_n_Show finds the player's first
 * attendance record that is available or marked rewarded, and opens the popup only if it is
 * rewarded. Show reloads the reward table when the event changes, marks the days already earned
 * and fades in. OnFadeEnd (or Show itself, if the popup is already open) then starts _ShowMark,
 * which marks today, shows the common reward popup, waits for it to close and re-enables closing.
 * Update drives a once-per-second countdown through next_update_time, and press-and-hold tooltips
 * through ProcessInput.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor;
using TelteLor.Scene;
using TelteLor.UI;
using GarriNex.SandBox;
using GameitemList = A.GameItem;

namespace GarriNex.MainUI
{
	using Popup;

	public class UI_NewUserLoginEvent : PopupPanel
	{
		static UI_NewUserLoginEvent	_instance = null;
		/// <summary>
		/// On first access this loads and instantiates the prefab, attaches it to the camera and
		/// activates it. It then sends InitSingleton, which deactivates it again. If the prefab has
		/// no such component, it returns null and retries on the next access.
		/// </summary>
		public static UI_NewUserLoginEvent instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = GameObject.Instantiate(Resources.Load(@"ui/UI_NewUserLoginEvent", typeof(GameObject))) as GameObject;
					_instance = obj.GetComponent<UI_NewUserLoginEvent>();
					if (_instance != null)
					{
						MainUI_AttachData.AttachToCamera(_instance);
						obj.SetActive(true);
						_instance.SendMessage("InitSingleton");
					}
				}

				return _instance;
			}
		}

		/// <summary>
		/// Show compares this record's ref_id with the incoming attendance to decide whether the
		/// reward table must be reloaded.
		/// </summary>
		RefEventAttendance.RefEventAttendance_Record current_attendance_event = null;

		public TextLabel txt_title;
		public TextLabel txt_desc;

		public TextLabel txt_remain_duration;
		public TextLabel txt_d_ay_desc;
		public TextLabel txt_d_day;
		public TextLabel txt_remain_time_to_next_reward;

		/// <summary>
		/// Set in Show from reward_available_time() and counted down against DateTime.UtcNow.
		/// </summary>
		System.DateTime next_rewardable_time;

		/// <summary>
		/// This is a Time.time deadline for the next countdown refresh. A value of 0 stops the
		/// refreshes.
		/// </summary>
		float next_update_time;

		public Transform desc_root;
		public UI_ItemGrid_Desc_Potion desc_potion;
		public UI_ItemGrid_Desc_Summon_Stone desc_stone;
		/// <summary>
		/// Chosen on touch down and hidden again on touch up.
		/// </summary>
		UI_ItemGrid_Desc_Base sel_desc;

		public UI_NewUserLoginEvent_Item[] day_items;

		public ButtonControl btn_close;

		/// <summary>
		/// Saves the language index from the last reload, so a later Show can tell whether only the
		/// texts need redrawing.
		/// </summary>
		int language_index = -1;

		public const int D7_LOGIN_EVENT_LAUNCHING = 1;
		PlayerAttendance.PlayerAttendance_Record.attendance_info cur_user_event_attendance;
		/// <summary>
		/// This is the 1-based current day, read from the record's method field. Callers subtract 1
		/// to index day_items.
		/// </summary>
		int current_day_mark
		{
			get { return cur_user_event_attendance.method; }
		}

		public Texture[] reward_icons;

		/// <summary>
		/// Reached through SendMessage from the instance getter. It starts the popup hidden with
		/// both tooltips off and binds the close button to OnBtnClose by name.
		/// </summary>
		void InitSingleton()
		{
			gameObject.SetActive(false);

			desc_potion.gameObject.SetActive(false);
			desc_stone.gameObject.SetActive(false);

			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		/// <summary>
		/// The countdown refreshes only when a deadline is set and has passed.
		/// </summary>
		public override void Update()
		{
			base.Update();
			ProcessInput();

			if (next_update_time != 0)
				if (Time.time > next_update_time)
					RefresAvailableRemainTime();
		}

		/// <summary>
		/// Lowers the input layer that Show raised, and locks the back button until OnFadeEnd
		/// unlocks it.
		/// </summary>
		void Hide()
		{
			InputModule.LayerDown();

			AlphaFader.SceneChangeBackButtonLock = true;
			this.FadeOut();
		}

		/// <summary>
		/// After a fade-in with a reward pending, the claim sequence starts here.
		/// </summary>
		void OnFadeEnd(bool is_fade_out)
		{
			AlphaFader.SceneChangeBackButtonLock = false;
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
			else
			{
				if (cur_user_event_attendance.rewarded)
				{
					StartCoroutine(_ShowMark());
				}
			}
		}

		UI_NewUserLoginEvent_Item down_item;
		/// <summary>
		/// Input is handled only while the input layer is the close button's layer. _ShowMark
		/// raises the layer, so taps are ignored while the reward popup is open.
		/// </summary>
		void ProcessInput()
		{
			if (InputModule.layer != btn_close.input_layer)
				return;

			TouchData d = InputModule.SingleTouchDown();
			if (d != null)
			{
				Collider c = InputModule.HitCollider(d.pos);
				foreach (UI_NewUserLoginEvent_Item item in day_items)
				{
					if (item.col == c)
					{
						// A null RewardItem counts as type 0. Only inventory types 2 and 4 open a
						// tooltip.
						switch (item.RewardItem != null ? item.RewardItem.InventoryType : 0)
						{
							case 2:
								down_item = item;
								sel_desc = desc_potion;
								break;
							case 4:
								down_item = item;
								sel_desc = desc_stone;
								break;
						}
						if (down_item != null)
						{
							// The tooltip is moved to the pressed day's local position before it
							// opens.
							desc_root.localPosition = item.transform.localPosition;
							down_item.OnSelected();
							sel_desc.gameObject.SetActive(true);
							sel_desc.Setup(down_item.reward);
						}

						break;
					}
				}
			}
			// A touch release anywhere closes the tooltip and clears the selection.
			d = InputModule.SingleTouchUp();
			if (d != null)
			{
				if (down_item != null)
					down_item.OnDeselected();
				if (sel_desc != null)
					sel_desc.gameObject.SetActive(false);				
				down_item = null;
				sel_desc = null;
			}
		}

		/// <summary>
		/// Raises the input layer, marks today's cell and clears rewarded, then shows the common
		/// reward popup. Rewards of type 50 show the item itself. Gold, type 30 and light stone
		/// show type and amount. Any other type opens no popup.
		/// </summary>
		IEnumerator _ShowMark()
		{
			InputModule.LayerUp();

			day_items[current_day_mark - 1].ApplyMarking();

			// Clearing the flag keeps the next Show or fade-in from playing the marking a second
			// time.
			cur_user_event_attendance.rewarded = false;

			switch (day_items[current_day_mark - 1].RewardInfo.reward_type)
			{
				case 50:
					GameitemList item = day_items[current_day_mark - 1].RewardItem;
					UI_Popup_CommonReward.instance.AddReward(item);
					UI_Popup_CommonReward.instance.Show(UI_Popup_CommonReward.ShowType.DailyLogin, RefGameText.GetName(cur_user_event_attendance.ref_id));
				break;
				case RefDailyAttendanceReward.COM_REWARD_TYPE_GOLD:
				case 30:
				case RefDailyAttendanceReward.COM_REWARD_TYPE_LIGHT_STONE:
					UI_Popup_CommonReward.instance.AddReward(day_items[current_day_mark - 1].RewardInfo.reward_type, day_items[current_day_mark - 1].RewardInfo.amount);
					UI_Popup_CommonReward.instance.Show(UI_Popup_CommonReward.ShowType.DailyLogin, RefGameText.GetName(cur_user_event_attendance.ref_id));
				break;
			}

			// Polls once per frame and ends as soon as the reward popup's object is inactive.
			while (UI_Popup_CommonReward.instance.gameObject.activeSelf == true)
				yield return 0;

			btn_close.btn_enable = true;
			InputModule.LayerDown();
		}

		/// <summary>
		/// server_now equals the server time in value: now plus (ServerTime minus now). For
		/// example, if the server is 30 s ahead, server_now is now + 30 s, and to_close is dtEnd
		/// minus that time.
		/// </summary>
		void RefresAvailableRemainTime()
		{
			System.DateTime now = System.DateTime.UtcNow;
			System.DateTime server_now = now.AddSeconds((A.GameServerClient.GetInstance().ServerTime - now).TotalSeconds);
			System.TimeSpan to_close = System.DateTime.Parse(cur_user_event_attendance.dtEnd) - server_now;
			// Once the end time has passed, the refreshes stop and the popup closes.
			if (to_close.TotalSeconds >= 0)
			{
				next_update_time = Time.time + 1;
				txt_remain_duration.SetText(MultiLangTable.GetString("STAGE_EVENT_REMAIN_TIME_TO_CLOSE", to_close.Format()));

				// next_update_time was already set above, so the event countdown keeps ticking
				// even after the reward is claimed.
				if (cur_user_event_attendance.reward_received)
				{
					txt_remain_time_to_next_reward.SetText(MultiLangTable.GetString("DESC_CLAIMED_COMPLETE"));
				}
				else
				{
					// Keeps the per-second refresh running for the countdown.
					next_update_time = Time.time + 1;
					System.TimeSpan reward_remain = next_rewardable_time - System.DateTime.UtcNow;
					if (reward_remain.TotalSeconds >= 0)
						txt_remain_time_to_next_reward.SetText(reward_remain.Format());
					else
						txt_remain_time_to_next_reward.SetText(" - ");
				}
			}
			else
			{
				next_update_time = 0;
				OnBtnClose(null);
			}
		}


		/// <summary>
		/// Returns true only when it opened the popup.
		/// </summary>
		public static bool Check_n_Show()
		{
			PlayerAttendance.PlayerAttendance_Record.attendance_info event_attendance = null;

			PlayerAttendance.PlayerAttendance_Record record_attendance = SingleTone.instance.get_main_instance().record_attendance;
			List<PlayerAttendance.PlayerAttendance_Record.attendance_info> events = record_attendance.info();
			foreach (PlayerAttendance.PlayerAttendance_Record.attendance_info att in events)
			{
				if (att == null)
					continue;
				// The first non-null record that is available or rewarded wins, in the order
				// info() returns them.
				if (att.Is_Available() || att.rewarded)
				{
					event_attendance = att;
					break;
				}
			}

			if (event_attendance != null)
			{
				// An available event without a pending reward opens nothing and returns false.
				if (event_attendance.rewarded)
				{
					if (UI_Chat.instance != null)
						UI_Chat.instance.OnBtnMinus(null);
					instance.Show(event_attendance);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Marks the first pre_login_day_count cells and never unmarks any. For example, 3 marks
		/// cells 0, 1 and 2.
		/// </summary>
		private void RefreshMarkState( int pre_login_day_count )
		{
			for ( int i=0;i< day_items.Length;i++)
			{
				if (i < pre_login_day_count)
					day_items[i].ApplyMarking();			
			}
		}

		/// <summary>
		/// Each reward goes into the cell at days_to_reward - 1. For example, day 4 fills
		/// day_items[3]. This needs at least day_items.Length rewards, with days between 1 and
		/// day_items.Length.
		/// </summary>
		void RefreshDatas()
		{
			current_attendance_event = RefEventAttendance.GetInstance().Get(cur_user_event_attendance.ref_id);

			txt_title.SetText(RefGameText.GetName(current_attendance_event.ref_id));
			txt_desc.SetText(RefGameText.GetDesc(current_attendance_event.ref_id));

			List<RefEventAttendanceReward.RefEventAttendanceReward_Record> rewards = RefEventAttendanceReward.GetInstance().Get(current_attendance_event.ref_id);
			rewards.Sort(new Compair_reward_by_day());

			RefEventAttendanceReward.RefEventAttendanceReward_Record[] r = rewards.ToArray();
			for (int i = 0; i < day_items.Length; i++)
			{
				day_items[r[i].days_to_reward - 1].Setup(r[i]);
			}
		}

		public void Show(PlayerAttendance.PlayerAttendance_Record.attendance_info user_attendance)
		{
			// Reload only when the event changes. For the same event, only a language change
			// redraws the texts.
			if (current_attendance_event == null || current_attendance_event.ref_id != user_attendance.ref_id)
			{
				cur_user_event_attendance = user_attendance;

				language_index = MultiLangTable.GetCurLanguageIndex();

				RefreshDatas();
			}
			else
			{
				if (language_index != MultiLangTable.GetCurLanguageIndex())
				{
					language_index = MultiLangTable.GetCurLanguageIndex();

					txt_title.SetText(RefGameText.GetName(current_attendance_event.ref_id));
					txt_desc.SetText(RefGameText.GetDesc(current_attendance_event.ref_id));

					foreach (UI_NewUserLoginEvent_Item item in day_items)
						item.RefreshMultiLanguage();
				}
			}

			next_rewardable_time = cur_user_event_attendance.reward_available_time();

			// With current_day_mark 3 and a reward pending, cells 0 and 1 are marked and cell 2
			// waits for _ShowMark, with closing disabled until then. Without a pending reward,
			// cells 0 to 2 are marked.
			if (cur_user_event_attendance.rewarded)
			{
				RefreshMarkState(current_day_mark - 1);
				btn_close.btn_enable = false;
			}
			else
			{
				RefreshMarkState(current_day_mark);
				btn_close.btn_enable = true;
			}


			// Refreshing right away fills the labels and schedules the next tick itself.
			next_update_time = 0;
			RefresAvailableRemainTime();

			// When the popup is already visible there is no fade-in to trigger OnFadeEnd, so the
			// marking starts here.
			if (gameObject.activeSelf == false)
			{
				InputModule.LayerUp();
				BaseControl.SetInputLayer(transform, InputModule.layer);

				AlphaFader.SceneChangeBackButtonLock = true;
				gameObject.SetActive(true);
				this.FadeIn();
			}
			else
			{
				if (cur_user_event_attendance.rewarded)
				{
					StartCoroutine(_ShowMark());
				}
			}
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		/// <summary>
		/// Sorts ascending by days_to_reward using integer subtraction.
		/// </summary>
		private sealed class Compair_reward_by_day : IComparer<RefEventAttendanceReward.RefEventAttendanceReward_Record>
		{
			public int Compare(RefEventAttendanceReward.RefEventAttendanceReward_Record x, RefEventAttendanceReward.RefEventAttendanceReward_Record y)
			{
				return x.days_to_reward - y.days_to_reward;
			}
		}
	}
}
