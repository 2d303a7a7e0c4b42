using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The item as the guardian screens read it (InventoryItem): a guardian stone, piece or
	/// material in a guardian slot, its count and enchant level, whether it is picked as a material,
	/// and the frames and icon the slot draws; as a guardian stone (GuardianStone, Item) its kind
	/// of card (its item type), quality and table id.
	/// </summary>
	public sealed partial class GameItem
	{
		public enum GuardianStoneSubType
		{
			CARD_SELECT_GUARDIAN_SOUL_STONE = 50,	// a guardian's piece: enough of them make the guardian
			CARD_EVOLUTION_GUARDIAN = 51,			// a piece that makes an evolution material
		}

		public bool IsChecked;

		public short GetSubType()
		{
			return (short)this.GetItemData().item_type;
		}

		public int GetQuality()
		{
			return this.GetQualityType();
		}

		public int GetRefId()
		{
			return this.item_ref_id;
		}

		public static string GetQualityString(int quality)
		{
			return TelteLor.UI.MultiLangTable.GetString("ITEM_GRADE_" + quality);
		}

		public RefItem.RefItem_Record GetRefTable()
		{
			return this.GetItemData();
		}

		public int GetItemId()
		{
			return this.item_ref_id;
		}

		public int GetItemCount()
		{
			return this.count;
		}

		public int GetEnchanceLevel()
		{
			return this.enchant;
		}

		public int GetGrade()
		{
			return this.GetItemData().grade;
		}

		/// <summary>
		/// A stacked item shows its count.
		/// </summary>
		public bool IsCheckable
		{
			get { return this.IsStackable(); }
		}

		public void SetChecked(bool b)
		{
			this.IsChecked = b;
		}

		public string GetGradeFrameResourcePath()
		{
			return GetGradeFrameResourcePath(this.GetGrade());
		}

		public static string GetGradeFrameResourcePath(int grade)
		{
			return "ui/guardian/frame_item_grade_" + grade;
		}

		public static string GetMiniFrameResourcePath(int grade)
		{
			return "ui/guardian/frame_mini_grade_" + grade;
		}

		public static string GetIconResourcePath(RefItem.RefItem_Record ref_item)
		{
			return "ui/icon/item_" + ref_item.ref_id;
		}

		/// <summary>
		/// The base under an item's icon: its grade's frame (the reward rows' ItemGradeHelper).
		/// </summary>
		public static string GetGradeBaseTexture(int grade)
		{
			return GetGradeFrameResourcePath(grade);
		}
	}
}
