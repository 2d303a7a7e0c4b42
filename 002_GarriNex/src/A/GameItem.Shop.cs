using GarriNex.SandBox;
using GarriNex.SandBox.GSpiType;

namespace A
{
	/// <summary>
	/// The item as the crystal shop and its sort name it (AttitudeItem): a shop's goods made from a
	/// table id and count, its kind, and the series (item type) and guardian class (the guardian type
	/// a stone belongs to) keys (grade and level are the forge's).
	/// </summary>
	public sealed partial class GameItem
	{
		public bool is_crystalshop_item;

		public void set_item_resource(int item_ref_id, int count)
		{
			SetRefIdAndCount(item_ref_id, count);
		}

		public int series_id
		{
			get { return GetItemData().item_type; }
		}

		/// <summary>
		/// The table's row, as the guardian enchant reads a stone's type and element.
		/// </summary>
		// 가디언 튜토리얼의 옛 이름 (refItem)
		public RefItem.RefItem_Record refItem
		{
			get { return GetRecord(); }
		}

		public RefItem.RefItem_Record GetRecord()
		{
			return GetItemData();
		}

		/// <summary>
		/// A stone of the guardians: a summon stone (category 4) or a guardian's piece (8).
		/// </summary>
		public bool IsGuardianStone()
		{
			int category = GetItemData().category;
			return category == 4 || category == 8;
		}

		public int item_guardian_class
		{
			get { return GetItemData().guardian_group; }
		}

		/// <summary>
		/// The kind by the table's category: 5 a rune, 4 a summon stone (a lucky guardian scroll),
		/// 7 and 8 pieces.
		/// </summary>
		public GSpiItemKind GetItemKind()
		{
			switch (GetItemData().category)
			{
				case 5:
					return GSpiItemKind.en_Item_Kind_Rune;
				case 4:
					return GSpiItemKind.en_Item_Kind_Lucky_Guardian_Scroll;
				case 7:
				case 8:
					return GSpiItemKind.en_Item_Kind_Guardian_PieceBox;
				default:
					return GSpiItemKind.en_Item_Kind_Etc;
			}
		}
	}
}
