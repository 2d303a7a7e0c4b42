using UnityEngine;
using System.Collections;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.MainUI;
using GarriNex.SandBox;

namespace GarriNex.Popup
{
	/// <summary>
	/// Asks to buy a shop's product: the item in its slot, its count and price in its coin. OK
	/// buys it from the shop's slot; a refusal is shown with the common error popup.
	/// </summary>
	public class UI_Popup_BuyItem : PopupPanel
	{
		private static UI_Popup_BuyItem _instance;
		public static UI_Popup_BuyItem instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_BuyItem", typeof(GameObject)));
					obj.name = "UI_Popup_BuyItem";
					_instance = obj.GetComponent<UI_Popup_BuyItem>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public UI_ItemSlot item_slot;
		public TextLabel txt_name;
		public TextLabel txt_count;
		public TextLabel txt_price;
		// 골드, 캐시
		public MeshSprite[] coin_icons;
		public ButtonControl btn_ok;
		public ButtonControl btn_cancel;

		byte shop_type;
		short slot;
		// 우편의 판매 제안 (0: 고블린 상점)
		long sale_message_id;
		// Whether this popup holds the input layer it raised (it stays active while it fades out).
		bool holds_layer;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_ok.SetCallback(gameObject, "OnBtnOK");
			btn_cancel.SetCallback(gameObject, "OnBtnCancel");
		}

		/// <summary>
		/// The shop item's product (GameItem.GetShopProduct) names its slot and price.
		/// </summary>
		public static void Spawn_BuyGoblinShop(byte shop_type, GameItem item, UI_Shop.ShopType type)
		{
			GoblinShopProduct product = item.GetShopProduct();
			instance.sale_message_id = 0;
			instance.shop_type = shop_type;
			instance.slot = product.actual_slot_index;
			instance.item_slot.Setup(item);
			instance.txt_name.SetText(item.GetName());
			instance.txt_count.SetText(product.count.ToString());
			instance.txt_price.SetText(product.price.ToString("N0"));
			for (int i = 0; i < instance.coin_icons.Length; ++i)
				instance.coin_icons[i].gameObject.SetActive(i == product.coin_type - 1);
			instance.Open();
		}

		/// <summary>
		/// A sale offer of the mail: the message's package at its premium product's price (a
		/// price in gold shows the gold coin, else the cash's).
		/// </summary>
		public static void Spawn_BuyCallSales(long message_id, int premium_ref_id)
		{
			RefShopPremium.RefShopPremium_Record record = RefShopPremium.GetInstance().GetRefData(premium_ref_id);
			instance.sale_message_id = message_id;
			instance.item_slot.MakeEmpty();
			instance.txt_name.SetText(UserSession.instance.GetUserAsset().message_db.Get(message_id).title);
			instance.txt_count.SetText(record.count.ToString());
			instance.txt_price.SetText(record.price.ToString("N0"));
			for (int i = 0; i < instance.coin_icons.Length; ++i)
				instance.coin_icons[i].gameObject.SetActive(i == (record.coin_type == 30 ? 0 : 1));
			instance.Open();
		}

		void Open()
		{
			if (!holds_layer)
				InputModule.LayerUp();
			holds_layer = true;
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		void Close()
		{
			if (holds_layer)
				InputModule.LayerDown();
			holds_layer = false;
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
				gameObject.SetActive(false);
		}

		void OnBtnCancel(ButtonControl b)
		{
			Close();
		}

		IEnumerator OnBtnOK(ButtonControl b)
		{
			// The input layer is raised for the length of the server request, so OK runs once.
			InputModule.LayerUp();
			JsonDic result = new JsonDic();
			if (sale_message_id != 0)
			{
				yield return UserSession.instance.RequestBuyCallSales(sale_message_id, result);
				if (result.GetString("result") == "ok")
				{
					UI_ScrollMessage.instance.Setup();
				}
			}
			else
			{
				yield return GameServerClient.GetInstance().BuyGoblinShopItem(shop_type, slot, result);
			}
			InputModule.LayerDown();
			Close();
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
			}
		}
	}
}
