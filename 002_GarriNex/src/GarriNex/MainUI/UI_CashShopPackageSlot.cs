using UnityEngine;
using A;
using TelteLor.UI;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One product of a package: an item or a guardian on its grade's board, or gold, diamonds or
	/// rubies and their count. A held slot opens the tooltip: the item's, else the product's text.
	/// </summary>
	[RequireComponent(typeof(UI_ItemSlot))]
	public class UI_CashShopPackageSlot : MonoBehaviour
	{
		// 패키지 상품 종류
		private const int PRODUCT_TYPE_ITEM = 0;
		private const int PRODUCT_TYPE_GOLD = 10;
		private const int PRODUCT_TYPE_DIAMOND = 20;
		private const int PRODUCT_TYPE_GUARDIAN = 70;
		private const int PRODUCT_TYPE_RUBY = 100;

		public MeshSprite board;
		public MeshSprite icon;
		public MeshSprite single_star;
		public MeshSprite type_icon;
		public TextLabel txt_enchant;
		public TextLabel txt_level;
		public TextLabel item_count;

		int product_type;
		GameItem game_item;
		Guardian guardian;

		public void SetProductType(int type)
		{
			product_type = type;
			game_item = null;
			guardian = null;
		}

		public void Setup(Guardian g)
		{
			guardian = g;
			SandBox.RefGuardian.RefGuardian_Record record = g.GetRefRecord();
			board.SetTexture(Guardian.GetBoardKey(record.grade), AssetType.UI);
			icon.gameObject.SetActive(true);
			icon.SetTexture(record.icon_asset, AssetType.UI);
			single_star.gameObject.SetActive(true);
			single_star.SetTexture(Guardian.GetStarIcon(record.star_step), AssetType.UI);
			type_icon.gameObject.SetActive(true);
			type_icon.SetTexture(Guardian.GetTypeIcon(record.element_type), AssetType.UI);
			txt_level.gameObject.SetActive(true);
			txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", g.level.ToString()));
			txt_enchant.gameObject.SetActive(false);
			item_count.gameObject.SetActive(false);
		}

		public void Setup(GameItem item)
		{
			game_item = item;
			board.SetTexture(GameItem.GetBoardTexture(item.GetItemGrade()), AssetType.UI);
			icon.gameObject.SetActive(true);
			icon.SetTexture(GameItem.GetIconResourcePath(item.GetItemData()), AssetType.UI);
			single_star.gameObject.SetActive(false);
			type_icon.gameObject.SetActive(false);
			txt_level.gameObject.SetActive(false);
			txt_enchant.gameObject.SetActive(false);
			item_count.gameObject.SetActive(true);
			item_count.SetText(item.count.ToString("N0"));
		}

		public GameItem GetGameItem()
		{
			return game_item;
		}

		/// <summary>
		/// What the product gives, for a slot that holds no item: the guardian's name, or the
		/// money and its count.
		/// </summary>
		public string GetInPackageItemDesc()
		{
			switch (product_type)
			{
				case PRODUCT_TYPE_GUARDIAN:
					return guardian != null ? guardian.GetName() : string.Empty;
				case PRODUCT_TYPE_GOLD:
					return MultiLangTable.GetString("PACKAGE_ITEM_DESC_GOLD", item_count.text);
				case PRODUCT_TYPE_DIAMOND:
					return MultiLangTable.GetString("PACKAGE_ITEM_DESC_DIAMOND", item_count.text);
				case PRODUCT_TYPE_RUBY:
					return MultiLangTable.GetString("PACKAGE_ITEM_DESC_RUBY", item_count.text);
			}
			return string.Empty;
		}
	}
}
