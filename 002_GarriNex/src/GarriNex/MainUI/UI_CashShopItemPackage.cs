using System.Collections;
using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One product of the cash shop: its name, what it gives, its store price and the buy button.
	/// </summary>
	public class UI_CashShopItemPackage : ScrollBoardItemH
	{
		public TextLabel txt_name;
		public TextLabel txt_count;
		public TextLabel txt_price;
		public ButtonControl btn_buy;
		// 패키지 구성품 슬롯
		public UI_CashShopPackageSlot[] package_slots;

		RefShopPurchase.RefShopPurchase_Record product;

		public void Setup(RefShopPurchase.RefShopPurchase_Record record)
		{
			product = record;
			RefShopProductGroup.RefShopProductGroup_Record group = RefShopProductGroup.GetInstance().Get(record.product_group_id);
			txt_name.SetText(MultiLangTable.GetString(group.title_script_main));
			txt_count.SetText(string.Format("x{0}", record.count.ToString("N0")));
			StartCoroutine(SetupPrice(record.resource));
			btn_buy.SetCallback(gameObject, "OnBtnBuy");
			btn_buy.gameObject.SetActive(true);
			SetupPackageSlots(record.product_ref_id);
		}

		/// <summary>
		/// The store's price of the product once the shop has loaded the store's prices; " - " until
		/// then, and for a product the store doesn't sell.
		/// </summary>
		IEnumerator SetupPrice(string resource)
		{
			txt_price.SetText(" - ");
			yield return UI_PremiumShop.instance.Check_n_Update_RENRELIA_PriceInfo();
			double price;
			if (UI_PremiumShop.instance.prices.TryGetValue(resource, out price))
			{
				txt_price.SetText(price.ToString("N0"));
			}
		}

		/// <summary>
		/// A premium product (a package set's bonus): its name, count and contents; it is claimed,
		/// not bought here.
		/// </summary>
		public void Setup(RefShopPremium.RefShopPremium_Record record)
		{
			product = null;
			RefShopProductGroup.RefShopProductGroup_Record group = RefShopProductGroup.GetInstance().Get(record.product_group_id);
			txt_name.SetText(MultiLangTable.GetString(group.title_script_main));
			txt_count.SetText(string.Format("x{0}", record.count.ToString("N0")));
			txt_price.SetText(record.price.ToString("N0"));
			btn_buy.gameObject.SetActive(false);
			SetupPackageSlots(record.product_ref_id);
		}

		/// <summary>
		/// The package's products (RefShopPackage, in index order) on its slots: an item, or gold,
		/// diamonds or rubies and their count; the slots left over are hidden.
		/// </summary>
		void SetupPackageSlots(int product_ref_id)
		{
			System.Collections.Generic.List<RefShopPackage.RefShopPackage_Record> list = RefShopPackage.GetInstance().GetPackageProductList(product_ref_id);
			list.Sort(new Sort_By_Index());
			for (int i = 0; i < package_slots.Length; i++)
			{
				UI_CashShopPackageSlot slot = package_slots[i];
				slot.gameObject.SetActive(i < list.Count);
				if (i >= list.Count)
				{
					continue;
				}
				slot.SetProductType(list[i].product_type);
				if (list[i].product_type == 0)
				{
					A.GameItem item = new A.GameItem();
					item.SetData(list[i].product_target_ref_id, list[i].count);
					slot.Setup(item);
				}
				else
				{
					slot.item_count.gameObject.SetActive(true);
					slot.item_count.SetText(list[i].count.ToString("N0"));
				}
			}
		}

		/// <summary>
		/// A package's products in their index order.
		/// </summary>
		public class Sort_By_Index : System.Collections.Generic.IComparer<RefShopPackage.RefShopPackage_Record>
		{
			public int Compare(RefShopPackage.RefShopPackage_Record x, RefShopPackage.RefShopPackage_Record y)
			{
				return x.index.CompareTo(y.index);
			}
		}

		void OnBtnBuy(ButtonControl b)
		{
			// run here: the package set buys through the shop while the shop itself is closed
			StartCoroutine(UI_PremiumShop.instance.Purchase(product));
		}
	}
}
