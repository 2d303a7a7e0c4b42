using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// What each refresh of a goblin shop costs in cash, by the shop's kind and the refresh's
	/// count since the shop was last drawn at its time; a count with no row is past the quota.
	/// </summary>
	public class RefGoblinShopRefresh : RefDataTable
	{
		public Dictionary<int, RefGoblinShopRefresh_Record> _table_data = new Dictionary<int, RefGoblinShopRefresh_Record>();

		public RefGoblinShopRefresh() : base()
		{
		}

		public static RefGoblinShopRefresh GetInstance()
		{
			return (RefGoblinShopRefresh)RefData.GetInstance().GetRefTableData("ref_goblin_shop_refresh");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGoblinShopRefresh_Record record = new RefGoblinShopRefresh_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public RefGoblinShopRefresh_Record GetRefData(byte shop_type, int refresh_count)
		{
			foreach (RefGoblinShopRefresh_Record record in _table_data.Values)
			{
				if (record.shop_type == shop_type && record.refresh_count == refresh_count)
					return record;
			}
			return null;
		}

		public class RefGoblinShopRefresh_Record : RefDataRecord
		{
			public int ref_id;
			public int shop_type;
			public int refresh_count;
			public int price;
		}
	}
}
