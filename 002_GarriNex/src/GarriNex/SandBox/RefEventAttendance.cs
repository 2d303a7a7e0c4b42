using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The attendance events (the new user's 7-day login event, ...), by ref_id.
	/// </summary>
	public class RefEventAttendance : RefDataTable
	{
		public Dictionary<int, RefEventAttendance_Record> table_data = new Dictionary<int, RefEventAttendance_Record>();

		public static RefEventAttendance GetInstance()
		{
			return RefData.GetInstance().GetRefTableData("ref_event_attendance") as RefEventAttendance;
		}

		public override void StartParse()
		{
			table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefEventAttendance_Record record = new RefEventAttendance_Record();
			table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The event of that ref_id, else null.
		/// </summary>
		public RefEventAttendance_Record Get(int ref_id)
		{
			RefEventAttendance_Record r;
			table_data.TryGetValue(ref_id, out r);
			return r;
		}

		public class RefEventAttendance_Record : RefDataRecord
		{
			public int ref_id;
			public int days;
		}
	}
}
