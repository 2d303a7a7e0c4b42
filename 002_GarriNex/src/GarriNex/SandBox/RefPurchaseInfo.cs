using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The store price of each cash product, keyed by its product_ref_id, in the build's currency
	/// (won in the Korean build, dollars in the global one).
	/// </summary>
	public class RefPurchaseInfo : RefDataTable
	{
		public Dictionary<int, RefPurchaseInfo_Record> _table_data = new Dictionary<int, RefPurchaseInfo_Record>();

		public RefPurchaseInfo() : base()
		{
		}

		public static RefPurchaseInfo GetInstance()
		{
			return (RefPurchaseInfo)RefData.GetInstance().GetRefTableData("ref_purchase_info");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefPurchaseInfo_Record record = new RefPurchaseInfo_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Logs an error and returns 0 for an unknown product.
		/// </summary>
		public double GetPrice(int product_ref_id)
		{
			RefPurchaseInfo_Record record = null;
			if(!_table_data.TryGetValue(product_ref_id, out record))
			{
				Debug.LogError("can't find purchase info : " + product_ref_id);
				return 0;
			}
			return record.price;
		}

		public class RefPurchaseInfo_Record : RefDataRecord
		{
			public int product_ref_id;
			public double price;
		}
	}
}
