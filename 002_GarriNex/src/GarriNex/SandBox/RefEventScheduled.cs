using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The scheduled events, keyed by the event's ref id: its type and the season it belongs to.
	/// </summary>
	public class RefEventScheduled : RefDataTable
	{
		public Dictionary<int, RefEventScheduled_Record> _table_data = new Dictionary<int, RefEventScheduled_Record>();

		public static RefEventScheduled GetInstance()
		{
			return (RefEventScheduled)RefData.GetInstance().GetRefTableData("ref_event_scheduled");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefEventScheduled_Record record = new RefEventScheduled_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public class RefEventScheduled_Record : RefDataRecord
		{
			public int ref_id;
			public int event_type;
			public int season_id;
		}
	}
}
