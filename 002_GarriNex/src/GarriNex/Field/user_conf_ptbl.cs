/*
 * Holds the ref_user_conf table as name-to-record entries. The loader calls StartParse to empty
 * the dictionary, then MakeNewRecord per key to register a record it fills, and threshold looks a
 * value up by name.
 */
using System.Collections.Generic;
using GarriNex.SandBox;

namespace GarriNex.Field
{
	/// <summary>
	/// The user thresholds (ref_user_conf): the levels at which the battle's contents open.
	/// </summary>
	public class user_conf_ptbl : RefDataTable
	{
		public class user_conf_ptbl_Record : RefDataRecord
		{
			public string name;
			public int threshold;
		}

		public Dictionary<string, user_conf_ptbl_Record> _table_data = new Dictionary<string, user_conf_ptbl_Record>();

		public static user_conf_ptbl Get()
		{
			return (user_conf_ptbl)RefData.GetInstance().GetRefTableData("ref_user_conf");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			user_conf_ptbl_Record record = new user_conf_ptbl_Record();
			// Dictionary.Add throws on a duplicate key within one parse.
			_table_data.Add(key, record);
			return record;
		}

		public int threshold(string name)
		{
			user_conf_ptbl_Record r;
			if (!_table_data.TryGetValue(name, out r))
			{
				// An unknown name gives 0.
				return 0;
			}
			return r.threshold;
		}
	}
}
