/*
 * Holds the ref_socket_slot_open_cost rows keyed by their numeric row key and finds the gold cost
 * for an equipment item and grade. GetInstance returns null until RefData has loaded the table.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// What opening a socket slot of an equipment costs in gold, by the equipment's kind and grade.
	/// </summary>
	public class RefSocketSlotOpenCost : RefDataTable
	{
		public Dictionary<int, RefSocketSlotOpenCost_Record> _table_data = new Dictionary<int, RefSocketSlotOpenCost_Record>();

		public RefSocketSlotOpenCost() : base()
		{
		}

		public static RefSocketSlotOpenCost GetInstance()
		{
			return (RefSocketSlotOpenCost)RefData.GetInstance().GetRefTableData("ref_socket_slot_open_cost");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefSocketSlotOpenCost_Record record = new RefSocketSlotOpenCost_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		// 없으면 null
		public RefSocketSlotOpenCost_Record Get(int item_ref_id, byte grade)
		{
			// A linear scan returning the first row whose item_ref_id and grade both match; the
			// byte grade widens to int for the comparison.
			foreach (RefSocketSlotOpenCost_Record record in _table_data.Values)
			{
				if (record.item_ref_id == item_ref_id && record.grade == grade)
					return record;
			}
			return null;
		}

		public class RefSocketSlotOpenCost_Record : RefDataRecord
		{
			public int ref_id;
			public int item_ref_id;
			public int grade;
			/// <summary>
			/// A long, so costs beyond the int range still fit.
			/// </summary>
			public long cost;
		}
	}
}
