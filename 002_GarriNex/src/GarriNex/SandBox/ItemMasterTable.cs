namespace GarriNex.SandBox
{
	/// <summary>
	/// The item table (RefItem) under the name the friend invitation rewards read: an item's kind,
	/// grade, element and, for a guardian piece, its guardian.
	/// </summary>
	public static class ItemMasterTable
	{
		public class ItemMasterData
		{
			RefItem.RefItem_Record record;

			public ItemMasterData(RefItem.RefItem_Record record)
			{
				this.record = record;
			}

			// 아이템 분류 (ItemType: RefItem 의 category)
			public int item_type { get { return record.category; } }
			// 등급
			public int color { get { return record.grade; } }
			// 속성 (룬, 재료)
			public int rare_parameter_1 { get { return record.socket_option; } }
			// 정령 조각의 가디언 ref id
			public int rare_parameter_2 { get { return record.effect_value; } }
			public string img_url { get { return "ui/icon/icon_item_" + record.ref_id; } }
		}

		/// <summary>
		/// Null (and the table's error logged) for an unknown id.
		/// </summary>
		public static ItemMasterData GetItemRecord(int ref_id)
		{
			RefItem.RefItem_Record record = RefItem.GetItem(ref_id);
			return record == null ? null : new ItemMasterData(record);
		}
	}
}
