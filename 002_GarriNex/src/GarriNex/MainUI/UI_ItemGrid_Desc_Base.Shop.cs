using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The panel in a goblin shop: the product's price on its Buy button.
	/// </summary>
	public partial class UI_ItemGrid_Desc_Base
	{
		public void SetupPrice(A.GameItem item, UI_Shop.ShopType shop_type, int product_group_id, int slot_index)
		{
			GoblinShopProduct product = item.GetShopProduct();
			if (product == null)
			{
				return;
			}
			foreach (UI_ItemGrid_Desc_Button b in op_btns)
			{
				if (b.gameObject.activeSelf && b.btn_type == UI_ItemGrid_Desc_Button.ButtonType.Buy)
				{
					b.button_text.SetText(MultiLangTable.GetString("ITEM_BUTTON_BUY_PRICE", product.price.ToString("N0")));
				}
			}
		}
	}
}
