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

		RefShopPurchase.RefShopPurchase_Record product;

		public void Setup(RefShopPurchase.RefShopPurchase_Record record)
		{
			product = record;
			RefShopProductGroup.RefShopProductGroup_Record group = RefShopProductGroup.GetInstance().Get(record.product_group_id);
			txt_name.SetText(MultiLangTable.GetString(group.title_script_main));
			txt_count.SetText(string.Format("x{0}", record.count.ToString("N0")));
			double price;
			if (UI_PremiumShop.instance.prices.TryGetValue(record.resource, out price))
			{
				txt_price.SetText(price.ToString("N0"));
			}
			else
			{
				txt_price.SetText(" - ");
			}
			btn_buy.SetCallback(gameObject, "OnBtnBuy");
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
			UI_PremiumShop.instance.StartCoroutine(UI_PremiumShop.instance.Purchase(product));
		}
	}
}
