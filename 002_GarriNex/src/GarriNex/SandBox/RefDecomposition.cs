using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// What breaking an item down costs and gives, keyed "grade:enchant:skill:count" (skill 1 for
	/// an item with a skill, count the slot chosen): gold, seconds, the result item and its count.
	/// </summary>
	public class RefDecomposition : RefDataTable
	{
		public Dictionary<string, RefDecomposition_Record> _table_data = new Dictionary<string, RefDecomposition_Record>();

		public static RefDecomposition GetInstance()
		{
			return (RefDecomposition)RefData.GetInstance().GetRefTableData("ref_decomposition");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefDecomposition_Record record = new RefDecomposition_Record();
			_table_data.Add(key, record);
			return record;
		}

		public class RefDecomposition_Record : RefDataRecord
		{
			public int required_gold;
			public int required_time;
			public int result_item_ref_id;
			public int result_count;
		}
	}
}
