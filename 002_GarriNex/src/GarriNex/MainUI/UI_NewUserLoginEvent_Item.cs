/*
 * Fills one day cell of the attendance popup from an event reward record. Setup stores the record
 * and day number, clears the slot and fills it by reward type. Gold, type 30 and light stone use
 * the popup's reward_icons plus an amount, and type 50 builds an item. The popup toggles the
 * highlight on touch, calls ApplyMarking to show the claimed mark, and reads RewardItem to choose
 * tooltips and reward popups.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;
using GameitemList = A.GameItem;

namespace GarriNex.MainUI
{
	public class UI_NewUserLoginEvent_Item : MonoBehaviour
	{
		public TextLabel txt_day;

		public Transform mark_root;

		public UI_ItemSlot reward;

		public Transform selected;
		public Collider col;

		/// <summary>
		/// Kept so RefreshMultiLanguage can rebuild the label without the record.
		/// </summary>
		int day_num;

		RefEventAttendanceReward.RefEventAttendanceReward_Record _reward_info_ref;
		public RefEventAttendanceReward.RefEventAttendanceReward_Record RewardInfo { get { return _reward_info_ref; } }

		/// <summary>
		/// Cells start without a highlight.
		/// </summary>
		void Awake()
		{
			OnDeselected();
		}

		public void RefreshMultiLanguage()
		{
			txt_day.SetText(MultiLangTable.GetString("DAY_7_LOGIN_EVENT_DAY", day_num));
		}

		public void Setup(RefEventAttendanceReward.RefEventAttendanceReward_Record reward_info_ref)
		{
			_reward_info_ref = reward_info_ref;
			day_num = reward_info_ref.days_to_reward;

			RefreshMultiLanguage();

			// Every Setup hides the mark. The popup marks cells again through RefreshMarkState.
			mark_root.gameObject.SetActive(false);

			// Any reward type outside the four cases leaves the slot empty.
			reward.MakeEmpty();

			switch (reward_info_ref.reward_type)
			{
				case RefDailyAttendanceReward.COM_REWARD_TYPE_GOLD:
					{
						reward.icon.gameObject.SetActive(true);
						reward.stock_count.gameObject.SetActive(true);
						// Reading UI_NewUserLoginEvent.instance creates the popup if it does not
						// exist yet.
						reward.icon.SetTexture(UI_NewUserLoginEvent.instance.reward_icons[0]);
						// "N0" adds group separators and drops decimals, so 12500 shows as
						// "12,500" under an English culture.
						reward.stock_count.SetText(reward_info_ref.amount.ToString("N0"));
					}
					break;
				case 30:
					{
						reward.icon.gameObject.SetActive(true);
						reward.stock_count.gameObject.SetActive(true);
						reward.icon.SetTexture(UI_NewUserLoginEvent.instance.reward_icons[1]);
						reward.stock_count.SetText(reward_info_ref.amount.ToString("N0"));
					}
					break;
				case 50:
					{
						GameitemList game_item = new GameitemList();
						game_item.StockUp(reward_info_ref.item_ref_id, reward_info_ref.amount);
						game_item.is_first_receive = true;
						reward.MakeEmpty();
						reward.Setup(game_item);
					}
					break;
				case RefDailyAttendanceReward.COM_REWARD_TYPE_LIGHT_STONE:
					{
						reward.icon.gameObject.SetActive(true);
						reward.stock_count.gameObject.SetActive(true);
						reward.icon.SetTexture(UI_NewUserLoginEvent.instance.reward_icons[2]);
						reward.stock_count.SetText(reward_info_ref.amount.ToString("N0"));
					}
					break;
			}
		}

		/// <summary>
		/// The popup checks this for null before reading InventoryType.
		/// </summary>
		public GameitemList RewardItem { get { return reward.game_item; } }

		public void OnSelected()
		{
			selected.gameObject.SetActive(true);
		}

		public void OnDeselected()
		{
			selected.gameObject.SetActive(false);
		}

		public void ApplyMarking()
		{
			mark_root.gameObject.SetActive(true);
		}
	}
}
