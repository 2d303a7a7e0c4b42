using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// Where the event goblin shop's pay item drops: per drop group (the shop event's drop ref id)
	/// the kinds of place (AD.GameConst.ENUM_DROP_TYPE), one row each.
	/// </summary>
	public class RefGoblinShopEventDrop : RefDataTable
	{
		public Dictionary<int, RefGoblinShopEventDrop_Record> _table_data = new Dictionary<int, RefGoblinShopEventDrop_Record>();

		public static RefGoblinShopEventDrop GetInstance()
		{
			return (RefGoblinShopEventDrop)RefData.GetInstance().GetRefTableData("ref_goblin_shop_event_drop");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGoblinShopEventDrop_Record record = new RefGoblinShopEventDrop_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The drop types of the group in row order; null for a group with no row.
		/// </summary>
		public List<int> GetDropList(int drop_ref_id)
		{
			List<int> list = null;
			foreach (RefGoblinShopEventDrop_Record record in _table_data.Values)
			{
				if (record.drop_ref_id != drop_ref_id)
					continue;
				if (list == null)
					list = new List<int>();
				list.Add(record.drop_type);
			}
			return list;
		}

		public class RefGoblinShopEventDrop_Record : RefDataRecord
		{
			public int ref_id;
			public int drop_ref_id;
			public int drop_type;
		}
	}
}
