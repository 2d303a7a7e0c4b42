namespace GarriNex.SandBox
{
	/// <summary>
	/// The item table (RefItem) under the name the GarriNex rewards read: an item's kind, grade,
	/// name and icon, a guardian piece's guardian and a summon stone's guardian type.
	/// </summary>
	public static class RefItemTable
	{
		// 아이템 분류 (RefItem 의 category)
		public enum ItemType
		{
			Entitlement = 4,	// 소환석
			Guardian = 8,		// 정령 조각
		}

		public class nItemData
		{
			RefItem.RefItem_Record record;

			public nItemData(RefItem.RefItem_Record record)
			{
				this.record = record;
			}

			public ItemType type { get { return (ItemType)record.category; } }
			public int grade { get { return record.grade; } }
			// 이름 (RefGameText)
			public int name { get { return record.name_id; } }
			public string icon_asset_name { get { return record.icon_asset; } }
			// 정령 조각의 가디언 ref id
			public int uniqe_param { get { return record.effect_value; } }
			// 소환석의 가디언 타입
			public int sub_type1 { get { return record.guardian_group; } }
		}

		/// <summary>
		/// Null (and the table's error logged) for an unknown id.
		/// </summary>
		public static nItemData GetItemData(int ref_id)
		{
			RefItem.RefItem_Record record = RefItem.GetItem(ref_id);
			return record == null ? null : new nItemData(record);
		}
	}
}
