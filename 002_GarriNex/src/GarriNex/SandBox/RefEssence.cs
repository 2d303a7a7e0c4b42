/*
 * Holds the ref_essence rows keyed by their numeric row key and finds the row for a grade and
 * essence type. GetInstance returns null until RefData has loaded the table.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The essences, a guardian recipe's materials: the item of each grade and essence type.
	/// </summary>
	public class RefEssence : RefDataTable
	{
		public Dictionary<int, RefEssence_Record> _table_data = new Dictionary<int, RefEssence_Record>();

		public RefEssence() : base()
		{
		}

		public static RefEssence GetInstance()
		{
			return (RefEssence)RefData.GetInstance().GetRefTableData("ref_essence");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefEssence_Record record = new RefEssence_Record();
			// A non-numeric or repeated key throws, which makes RefData drop this whole table.
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public static RefEssence_Record GetRef(int grade, int essence_type)
		{
			// A linear scan that returns the first matching row, or null when no row has that
			// grade and type.
			foreach (RefEssence_Record record in GetInstance()._table_data.Values)
			{
				if (record.grade == grade && record.essence_type == essence_type)
					return record;
			}
			return null;
		}

		public class RefEssence_Record : RefDataRecord
		{
			public int ref_id;
			public int grade;
			public int essence_type;
			public int item_ref;
		}
	}
}
