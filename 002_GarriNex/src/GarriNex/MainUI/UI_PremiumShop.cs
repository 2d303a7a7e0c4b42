using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVDANO.Renrelia;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.SandBox;
using GarriNex.Popup;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The cash shop: its categories, and the products of the one chosen, bought through the
	/// platform store's payment, then given by the server. Its products' prices are the platform
	/// store's, loaded once.
	/// </summary>
	public class UI_PremiumShop : PopupPanel, RENRELIAPayment.RENRELIAProductInfosCB, RENRELIAPayment.RENRELIAPurchaseCB
	{
		private static UI_PremiumShop _instance;
		public static UI_PremiumShop instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_PremiumShop", typeof(GameObject)));
					obj.name = "UI_PremiumShop";
					_instance = obj.GetComponent<UI_PremiumShop>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The store's price of each product, by product id.
		/// </summary>
		public Dictionary<string, double> prices = new Dictionary<string, double>();

		bool price_info_loaded;
		bool price_info_answered;

		void InitSingleton()
		{
			btn_close.SetCallback(gameObject, "OnBtnClose");
			category_source.gameObject.SetActive(false);
			product_source.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Loads the store's prices unless they are loaded; waits for the store's answer.
		/// </summary>
		public IEnumerator Check_n_Update_RENRELIA_PriceInfo()
		{
			if (price_info_loaded)
			{
				yield break;
			}
			price_info_answered = false;
			RENRELIAPayment.LoadProductInfos(this);
			while (!price_info_answered)
			{
				yield return null;
			}
		}

		public void onProductInfos(List<RENRELIAPaymentProductInfo> productInfos, RENRELIAResult result)
		{
			price_info_answered = true;
			if (!result.IsSuccess())
			{
				Debug.LogError("product infos : " + result);
				return;
			}
			foreach (RENRELIAPaymentProductInfo info in productInfos)
			{
				prices[info.GetProductID()] = info.GetPrice();
			}
			price_info_loaded = true;
		}

		public ButtonControl btn_close;
		public ScrollBoardControlH category_board;
		public UI_CashShopCategorySlot category_source;
		public ScrollBoardControlH product_board;
		public UI_CashShopItemPackage product_source;
		public TextLabel txt_vip_rank;
		public TextLabel txt_vip_point;

		// 지금 보이는 카테고리
		int current_category;

		/// <summary>
		/// The shop's categories, by their number (a product's category).
		/// </summary>
		public enum Category_Type
		{
			Ruby = 10,		// 보석 (캐시)
			Gold = 20,
			Package = 30,
			Event = 100,
		}

		/// <summary>
		/// A category's icon, name and description keys, by the category slot's number (1 to 4 for 10, 20, 30, 100).
		/// </summary>
		public Texture[] category_texture;
		// 재화 아이콘: 골드, 다이아몬드, 루비
		public Texture[] text_cash;
		public string[] category_text;
		public string[] category_desc;

		RENRELIAResult purchase_result;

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
			StartCoroutine(Check_n_Update_RENRELIA_PriceInfo());

			// One slot per category of the products, in the order of the categories.
			SortedDictionary<int, bool> categories = new SortedDictionary<int, bool>();
			foreach (RefShopPurchase.RefShopPurchase_Record r in CashProducts())
			{
				categories[r.category] = true;
			}
			category_board.RemoveAllItems();
			List<ScrollBoardItemH> slots = new List<ScrollBoardItemH>();
			foreach (int category in categories.Keys)
			{
				UI_CashShopCategorySlot slot = Spawn(category_source, category_board.scroll_root);
				// A chosen category empties the product board, then fills it with its products.
				slot.owner = product_board;
				slot.Setup(category);
				slots.Add(slot);
			}
			category_board.items = slots.ToArray();
			category_board.RearrangeNow();
			product_board.RemoveAllItems();
			RefreshVipRank_n_Point();
		}

		/// <summary>
		/// The shown category's products again (after a purchase).
		/// </summary>
		public void RefreshProductList()
		{
			MakeSubShopData(current_category);
		}

		/// <summary>
		/// The user's VIP rank and its points.
		/// </summary>
		public void RefreshVipRank_n_Point()
		{
			GarriNex.ani_premium_club vip = A.GameServerClient.GetInstance().GetSession().premium_club;
			txt_vip_rank.SetText(MultiLangTable.GetString("VIP_RANK", vip.rank));
			txt_vip_point.SetText(vip.accumulated_point.ToString("N0"));
		}

		/// <summary>
		/// Opens the shop on the category's products.
		/// </summary>
		public void Show(Category_Type category)
		{
			Show();
			MakeSubShopData((int)category);
		}

		/// <summary>
		/// Opens the shop on its packages when the server offered a new package (the package
		/// shop, as the common result names it); the offer is shown once.
		/// </summary>
		public void Check_n_Open()
		{
			A.ShopInfo shop = A.GameServerClient.GetInstance().GetSession().GetShopInfo();
			if (shop.new_package_id == 0)
			{
				return;
			}
			shop.SetNewPackage(0);
			Show(Category_Type.Package);
		}

		/// <summary>
		/// The cash products of every product group.
		/// </summary>
		static List<RefShopPurchase.RefShopPurchase_Record> CashProducts()
		{
			List<RefShopPurchase.RefShopPurchase_Record> all = new List<RefShopPurchase.RefShopPurchase_Record>();
			foreach (int group in RefShopProductGroup.GetInstance()._table_data.Keys)
			{
				List<RefShopPurchase.RefShopPurchase_Record> list = RefShopPurchase.GetInstance().GetRefDataList(group);
				if (list != null)
				{
					all.AddRange(list);
				}
			}
			return all;
		}

		static T Spawn<T>(T source, Transform parent) where T : Component
		{
			GameObject obj = (GameObject)Instantiate(source.gameObject, parent);
			obj.SetActive(true);
			return obj.GetComponent<T>();
		}

		public void Hide()
		{
			InputModule.LayerDown();
			FadeOut();
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Takes the chosen look off every category slot.
		/// </summary>
		public void ResetCategoryEffect()
		{
			if (category_board.items == null)
			{
				return;
			}
			foreach (ScrollBoardItemH slot in category_board.items)
			{
				slot.transform.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// The products of the category, in their display order.
		/// </summary>
		public void MakeSubShopData(int category)
		{
			current_category = category;
			List<RefShopPurchase.RefShopPurchase_Record> records = new List<RefShopPurchase.RefShopPurchase_Record>();
			foreach (RefShopPurchase.RefShopPurchase_Record r in CashProducts())
			{
				if (r.category == category)
				{
					records.Add(r);
				}
			}
			records.Sort(delegate(RefShopPurchase.RefShopPurchase_Record a, RefShopPurchase.RefShopPurchase_Record b) { return a.display_order.CompareTo(b.display_order); });
			product_board.RemoveAllItems();
			List<ScrollBoardItemH> items = new List<ScrollBoardItemH>();
			foreach (RefShopPurchase.RefShopPurchase_Record r in records)
			{
				UI_CashShopItemPackage item = Spawn(product_source, product_board.scroll_root);
				item.owner = product_board;
				item.Setup(r);
				BaseControl.SetInputLayer(item.transform, InputModule.layer);
				items.Add(item);
			}
			product_board.items = items.ToArray();
			product_board.RearrangeNow();
		}

		/// <summary>
		/// Pays for the product at the platform store, then has the server give it. A purchase the
		/// store refuses (not paid) gives nothing.
		/// </summary>
		public IEnumerator Purchase(RefShopPurchase.RefShopPurchase_Record product)
		{
			InputModule.LayerUp();
			purchase_result = null;
			if (!RENRELIAPayment.Purchase(product.resource, this))
			{
				InputModule.LayerDown();
				UI_Popup.Spawn_CommonAlert(MultiLangTable.GetString("POPUP_PURCHASE_FAILED"));
				yield break;
			}
			while (purchase_result == null)
			{
				yield return null;
			}
			if (!purchase_result.IsSuccess())
			{
				InputModule.LayerDown();
				UI_Popup.Spawn_CommonAlert(MultiLangTable.GetString("POPUP_PURCHASE_FAILED"));
				yield break;
			}

			JsonDic send = new JsonDic();
			send.Add("product_ref_id", product.product_ref_id);
			JsonDic result = new JsonDic();
			yield return A.GameServerClient.GetInstance().SendRequest("purchase_cash_product_req", send, result);
			InputModule.LayerDown();
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			A.GameSession user = A.GameServerClient.GetInstance().GetSession();
			user.SetUserGame(result.GetDic("_user_game"));
			user.SetVip(result.GetDic("user_vip"));
			user.GetShopInfo().ParseUserProducts(result.GetArray("user_products"));
			// a package's items come in the character's bag
			user.GetCurrentCharacter().ParseItems(result.GetArray("equip_slots"), result.GetArray("items"));
			if (UI_Popup_PackageSet.IsShow())
			{
				UI_Popup_PackageSet.instance.RefreshProductList();
			}
			if (gameObject.activeSelf)
			{
				RefreshVipRank_n_Point();
			}
			double price;
			prices.TryGetValue(product.resource, out price);
			GA_GarriNexEvent.WriteEvent_Shop_BuyCashItem(product.category, product.resource, (int)price);
			UI_Popup.Spawn_CommonAlert(MultiLangTable.GetString("POPUP_PURCHASE_COMPLETE"));
		}

		public void OnPurchase(RENRELIAResult result)
		{
			purchase_result = result;
		}
	}
}
