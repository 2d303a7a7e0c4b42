using UnityEngine;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.Popup
{
	/// <summary>
	/// The common message popup: a title, a message, and an OK button or yes and no buttons.
	/// One window serves every Spawn_*; it takes the top input layer while it is open.
	/// </summary>
	public class UI_Popup : PopupPanel
	{
		private static UI_Popup _instance;
		public static UI_Popup instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup", typeof(GameObject)));
					obj.name = "UI_Popup";
					_instance = obj.GetComponent<UI_Popup>();
					MainUI.MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_title;
		public TextLabel txt_message;
		public ButtonControl btn_ok;
		public ButtonControl btn_yes;
		public ButtonControl btn_no;

		/// <summary>
		/// Set while the popup asks whether to leave the field.
		/// </summary>
		public bool leave_field_popup;

		GameObject callback_object;
		string callback_method;
		System.Action yes_action;

		/// <summary>
		/// The cash shop's category a not-enough-money popup offers.
		/// </summary>
		MainUI.UI_PremiumShop.Category_Type shop_category;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_ok.SetCallback(gameObject, "OnBtnOK");
			btn_yes.SetCallback(gameObject, "OnBtnYes");
			btn_no.SetCallback(gameObject, "OnBtnNo");
		}

		void Open(string title, string message, bool yes_no)
		{
			leave_field_popup = false;
			callback_object = null;
			callback_method = null;
			yes_action = null;
			txt_title.SetText(title);
			txt_message.SetText(message);
			btn_ok.gameObject.SetActive(!yes_no);
			btn_yes.gameObject.SetActive(yes_no);
			btn_no.gameObject.SetActive(yes_no);
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		void Close()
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

		void OnBtnOK(ButtonControl b)
		{
			Close();
		}

		void OnBtnYes(ButtonControl b)
		{
			Answer(true);
		}

		void OnBtnNo(ButtonControl b)
		{
			Answer(false);
		}

		/// <summary>
		/// Closes, then tells the asker the answer (its method gets true for yes).
		/// </summary>
		void Answer(bool yes)
		{
			GameObject target = callback_object;
			string method = callback_method;
			System.Action action = yes_action;
			Close();
			if (target != null)
			{
				target.SendMessage(method, yes);
			}
			if (yes && action != null)
			{
				action();
			}
		}

		/// <summary>
		/// Asks yes or no; yes does the asker's action.
		/// </summary>
		static void Confirm(string message, System.Action on_yes)
		{
			instance.Open(MultiLangTable.GetString("POPUP_TITLE_CONFIRM"), message, true);
			instance.yes_action = on_yes;
		}

		public static void Spawn_CommonAlert(string message)
		{
			instance.Open(MultiLangTable.GetString("POPUP_TITLE_ALERT"), message, false);
		}

		/// <summary>
		/// Asks before the user's comment is taken off the guardian's board.
		/// </summary>
		public static void Spawn_DeleteComment(long comment_uid)
		{
			Confirm(MultiLangTable.GetString("GUARDIAN_COMMENT_BOARD_DELETE_CONFIRM"), () => MainUI.UI_GuardianMessageBoard.instance.DeleteComment(comment_uid));
		}

		public static void Spawn_CommonConfirm(string message)
		{
			instance.Open(MultiLangTable.GetString("POPUP_TITLE_CONFIRM"), message, false);
		}

		/// <summary>
		/// Asks yes or no; the answer goes to target's method as a bool.
		/// </summary>
		public static void Spawn_CommonCallbackConfirm(GameObject target, string method, string title, string message)
		{
			instance.Open(title, message, true);
			instance.callback_object = target;
			instance.callback_method = method;
		}

		/// <summary>
		/// A request the server refused: the text for its result ("ERROR_" + result), or the
		/// result itself in the common error text when the table has none.
		/// </summary>
		public static void Spawn_CommonSendReqError(string result)
		{
			string key = "ERROR_" + result;
			string message = MultiLangTable.HasString(key) ? MultiLangTable.GetString(key) : MultiLangTable.GetString("POPUP_SEND_REQ_ERROR", result);
			instance.Open(MultiLangTable.GetString("POPUP_TITLE_ALERT"), message, false);
		}

		public static void Spawn_InternalError(string result)
		{
			instance.Open(MultiLangTable.GetString("POPUP_TITLE_ALERT"), MultiLangTable.GetString("POPUP_INTERNAL_ERROR", result), false);
		}

		public static void Spawn_NotEnoughEnergy()
		{
			Spawn_CommonAlert(MultiLangTable.GetString("POPUP_ENERGY_SHORT_DESCRIPTION"));
		}

		public static void Spawn_MustSelectRewardItem()
		{
			Spawn_CommonAlert(MultiLangTable.GetString("POPUP_MUST_SELECT_REWARD_ITEM"));
		}

		public static void Spawn_BattleExitLocked_Tutorial()
		{
			Spawn_CommonAlert(MultiLangTable.GetString("POPUP_BATTLE_EXIT_LOCKED_TUTORIAL"));
		}

		/// <summary>
		/// Money is short: asks whether to go to the cash shop; yes opens it on the category.
		/// </summary>
		public static void Spawn_NotEnoughMoney(string message, MainUI.UI_PremiumShop.Category_Type category)
		{
			Spawn_CommonCallbackConfirm(instance.gameObject, "OnGoToShop", MultiLangTable.GetString("POPUP_TITLE_CONFIRM"), message);
			instance.shop_category = category;
		}

		void OnGoToShop(bool yes)
		{
			if (yes)
			{
				MainUI.UI_PremiumShop.instance.Show(shop_category);
			}
		}

		/// <summary>
		/// Asks whether to leave the battle; the answer goes to the field (its OnLeaveField).
		/// </summary>
		public static void Spawn_LeaveField()
		{
			Spawn_CommonCallbackConfirm(GameObject.Find("Background"), "OnLeaveField", MultiLangTable.GetString("POPUP_TITLE_CONFIRM"), MultiLangTable.GetString("POPUP_LEAVE_FIELD_DESCRIPTION"));
			instance.leave_field_popup = true;
		}

		/// <summary>
		/// Asks whether to throw count of the item away; yes sends it (a refusal shows its error).
		/// </summary>
		public static void Spawn_BreakItem(A.GameItem item, int count)
		{
			Confirm(MultiLangTable.GetString("POPUP_BREAK_ITEM", item.GetName(), count), delegate
			{
				MainUI.MainControl.instance.StartCoroutine(BreakItem(item, count));
			});
		}

		static System.Collections.IEnumerator BreakItem(A.GameItem item, int count)
		{
			InputModule.LayerUp();
			TelteLor.MiniJSON.JsonDic result = new TelteLor.MiniJSON.JsonDic();
			yield return A.GameServerClient.GetInstance().BreakItem(item.GetItemUid(), count, result);
			InputModule.LayerDown();
			if (result.GetString("result") != "ok")
			{
				Spawn_CommonSendReqError(result.GetString("result"));
			}
		}

		/// <summary>
		/// The enchant material outranks the item enchanted; yes puts it in the material slots anyway.
		/// </summary>
		public static void Spawn_WarningEnchantItemGrade(A.GameItem item)
		{
			Confirm(MultiLangTable.GetString("POPUP_WARNING_ENCHANT_ITEM_GRADE", item.GetName()), delegate
			{
				MainUI.UI_Enchant.instance.SetMaterialItem(item);
			});
		}

		/// <summary>
		/// The enchant material has a stone in its socket, lost with it; yes puts it in the material slots anyway.
		/// </summary>
		public static void Spawn_WarningEnchantItemAttached(A.GameItem item)
		{
			Confirm(MultiLangTable.GetString("POPUP_WARNING_ENCHANT_ITEM_ATTACHED", item.GetName()), delegate
			{
				MainUI.UI_Enchant.instance.SetMaterialItem(item);
			});
		}

		/// <summary>
		/// The potion gives more than there is room for (only use_count of it counts); yes uses it anyway.
		/// </summary>
		public static void Spawn_PotionUseOverflow(A.GameItem item, int use_count)
		{
			Confirm(MultiLangTable.GetString("POPUP_POTION_USE_OVERFLOW", item.GetName(), use_count), delegate
			{
				MainUI.UI_Inventory.instance.ForceUseItem(item);
			});
		}

		/// <summary>
		/// A guardian of a high grade is about to be changed into points; yes changes it.
		/// </summary>
		public static void Spawn_ChangeGuardianConfirm(int star_grade)
		{
			Confirm(MultiLangTable.GetString("POPUP_CHANGE_GUARDIAN_CONFIRM", star_grade), delegate
			{
				UI_Popup_ChangeCrystal.instance.SendMsgChangeCrystal();
			});
		}

		/// <summary>
		/// Asks before a message is deleted (a sale not sold asks as a sale); yes deletes it from
		/// the mailbox.
		/// </summary>
		public static void Spawn_DeleteMessage(long message_id, UserMessageDB.MessageRecord.Category category)
		{
			string key = category == UserMessageDB.MessageRecord.Category.CallOnSales ? "POPUP_DELETE_SALE_MESSAGE" : "POPUP_DELETE_MESSAGE";
			Confirm(MultiLangTable.GetString(key), () => MainUI.UI_ScrollMessage.instance.StartCoroutine(MainUI.UI_Message.instance.DeleteMessage(message_id)));
		}
	}
}
