using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The words a message written by a user may not show, keyed by a number.
	/// </summary>
	public class RefSlang : RefDataTable
	{
		public Dictionary<int, RefSlang_Record> _table_data = new Dictionary<int, RefSlang_Record>();

		public static RefSlang GetInstance()
		{
			return (RefSlang)RefData.GetInstance().GetRefTableData("ref_slang");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefSlang_Record record = new RefSlang_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public class RefSlang_Record : RefDataRecord
		{
			public string word;
		}
	}
}
