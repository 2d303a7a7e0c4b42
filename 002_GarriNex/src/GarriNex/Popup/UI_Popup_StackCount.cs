/*
 * Shows one stack's item with a count the player picks and the money that many would sell for,
 * then sends the sale to the game server. The panel is built once from the ui/UI_Popup_StackCount
 * prefab on first use of instance. Show fills it for one GameItem and raises the input layer. The
 * buttons change count only through SetCount, and OK or close lowers the layer and fades out. The
 * item and count stay in fields from Show until the handlers use them.
 */
using UnityEngine;
using System.Collections;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.Popup
{
	/// <summary>
	/// Sells some of a stack: the count goes from 1 to the stack's count with minus, plus and max,
	/// the price is the count times the item's price, and OK sells that many.
	/// </summary>
	public class UI_Popup_StackCount : PopupPanel
	{
		private static UI_Popup_StackCount _instance;
		public static UI_Popup_StackCount instance
		{
			get
			{
				// Unity's == null is also true once the object has been destroyed, so access after
				// that builds a fresh panel.
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_StackCount", typeof(GameObject)));
					obj.name = "UI_Popup_StackCount";
					_instance = obj.GetComponent<UI_Popup_StackCount>();
					MainUI.MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_name;
		public TextLabel txt_count;
		public TextLabel txt_price;
		public ButtonControl btn_minus;
		public ButtonControl btn_plus;
		public ButtonControl btn_max;
		public ButtonControl btn_ok;
		public ButtonControl btn_close;

		GameItem item;
		int count;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			// The handlers are bound by name, so these strings must keep matching the method names
			// below.
			btn_minus.SetCallback(gameObject, "OnBtnMinus");
			btn_plus.SetCallback(gameObject, "OnBtnPlus");
			btn_max.SetCallback(gameObject, "OnBtnMax");
			btn_ok.SetCallback(gameObject, "OnBtnOK");
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void Show(GameItem game_item)
		{
			item = game_item;
			txt_name.SetText(item.GetName());
			// Every Show starts again at 1, whatever count was picked last time.
			SetCount(1);
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		void SetCount(int c)
		{
			// Every change goes through this clamp: minus at 1 stays at 1, and plus at the stack's
			// count stays there.
			count = Mathf.Clamp(c, 1, item.GetCount());
			txt_count.SetText(count.ToString());
			// For example, count 3 with a sell_price of 1500 shows 4,500: N0 groups the digits and
			// drops decimals.
			txt_price.SetText((count * item.GetItemData().sell_price).ToString("N0"));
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

		void OnBtnMinus(ButtonControl b) { SetCount(count - 1); }

		void OnBtnPlus(ButtonControl b) { SetCount(count + 1); }

		void OnBtnMax(ButtonControl b) { SetCount(item.GetCount()); }

		void OnBtnClose(ButtonControl b) { Close(); }

		IEnumerator OnBtnOK(ButtonControl b)
		{
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().SellItem(item.GetItemUid(), count, result);
			// The popup closes once the server answers, whatever the result; only a result other
			// than "ok" opens the error popup with that result text.
			Close();
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
			}
		}
	}
}
