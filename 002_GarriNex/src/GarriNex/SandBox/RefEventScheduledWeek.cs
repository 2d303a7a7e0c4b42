/*
 * Holds the ref_event_scheduled_week rows keyed by their numeric row key. IsWeekMap tells whether
 * any row names a map. GetInstance returns null until RefData has loaded the table.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The day-of-week event dungeons: each row a map of the week's schedule and its day.
	/// </summary>
	public class RefEventScheduledWeek : RefDataTable
	{
		public Dictionary<int, RefEventScheduledWeek_Record> _table_data = new Dictionary<int, RefEventScheduledWeek_Record>();

		public RefEventScheduledWeek() : base()
		{
		}

		public static RefEventScheduledWeek GetInstance()
		{
			return (RefEventScheduledWeek)RefData.GetInstance().GetRefTableData("ref_event_scheduled_week");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefEventScheduledWeek_Record record = new RefEventScheduledWeek_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public bool IsWeekMap(int map_ref_id)
		{
			// Any row with the map counts, whatever its day_of_week; an empty table gives false.
			foreach (RefEventScheduledWeek_Record record in _table_data.Values)
			{
				if (record.map_ref_id == map_ref_id)
					return true;
			}
			return false;
		}

		public class RefEventScheduledWeek_Record : RefDataRecord
		{
			public int ref_id;
			public int map_ref_id;
			public int day_of_week;
		}
	}
}
