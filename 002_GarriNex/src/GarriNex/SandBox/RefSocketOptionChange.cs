using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// What changing the option of a socket stone costs, by the stone's kind and its socket count:
	/// gold and a count of change stones.
	/// </summary>
	public class RefSocketOptionChange : RefDataTable
	{
		public Dictionary<int, RefSocketOptionChange_Record> _table_data = new Dictionary<int, RefSocketOptionChange_Record>();

		public RefSocketOptionChange() : base()
		{
		}

		public static RefSocketOptionChange GetInstance()
		{
			return (RefSocketOptionChange)RefData.GetInstance().GetRefTableData("ref_socket_option_change");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefSocketOptionChange_Record record = new RefSocketOptionChange_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		// 없으면 null
		public RefSocketOptionChange_Record Get(int item_ref_id, byte socket_count)
		{
			foreach (RefSocketOptionChange_Record record in _table_data.Values)
			{
				if (record.item_ref_id == item_ref_id && record.socket_count == socket_count)
					return record;
			}
			return null;
		}

		public class RefSocketOptionChange_Record : RefDataRecord
		{
			public int ref_id;
			public int item_ref_id;
			public int socket_count;
			public int require_item_count;
			public long cost;
		}
	}
}
