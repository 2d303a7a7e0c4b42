using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	/// <summary>
	/// How often a product group can be bought (its available_count), by the product group id.
	/// </summary>
	public class RefShopBoughtCondition : RefDataTable
	{
		public class RefShopBoughtCondition_Record : RefDataRecord
		{
			public int product_group_id;
			public int available_count;
		}

		private Dictionary<int, RefShopBoughtCondition_Record> _table_data = new Dictionary<int, RefShopBoughtCondition_Record>();

		public static RefShopBoughtCondition GetInstance()
		{
			return (RefShopBoughtCondition)RefData.GetInstance().GetRefTableData("ref_shop_bought_condition");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefShopBoughtCondition_Record record = new RefShopBoughtCondition_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Null for a product group with no condition.
		/// </summary>
		public RefShopBoughtCondition_Record GetRefData(int product_group_id)
		{
			RefShopBoughtCondition_Record record = null;
			_table_data.TryGetValue(product_group_id, out record);
			return record;
		}
	}
}
