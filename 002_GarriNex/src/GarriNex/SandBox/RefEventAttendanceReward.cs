using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// Each attendance event's reward per day: its type, the item for an item reward, and the
	/// amount.
	/// </summary>
	public class RefEventAttendanceReward : RefDataTable
	{
		public Dictionary<string, RefEventAttendanceReward_Record> table_data = new Dictionary<string, RefEventAttendanceReward_Record>();
		Dictionary<int, List<RefEventAttendanceReward_Record>> by_event = new Dictionary<int, List<RefEventAttendanceReward_Record>>();

		public static RefEventAttendanceReward GetInstance()
		{
			return RefData.GetInstance().GetRefTableData("ref_event_attendance_reward") as RefEventAttendanceReward;
		}

		public override void StartParse()
		{
			table_data.Clear();
			by_event.Clear();
		}

		/// <summary>
		/// The row key is "event_ref_id:days_to_reward".
		/// </summary>
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefEventAttendanceReward_Record record = new RefEventAttendanceReward_Record();
			table_data.Add(key, record);
			return record;
		}

		public override void PostLinkDatas()
		{
			by_event.Clear();
			foreach (RefEventAttendanceReward_Record r in table_data.Values)
			{
				List<RefEventAttendanceReward_Record> list;
				if (!by_event.TryGetValue(r.event_ref_id, out list))
				{
					list = new List<RefEventAttendanceReward_Record>();
					by_event.Add(r.event_ref_id, list);
				}
				list.Add(r);
			}
		}

		/// <summary>
		/// The event's day rewards, in no set order; null for an event with none.
		/// </summary>
		public List<RefEventAttendanceReward_Record> Get(int event_ref_id)
		{
			List<RefEventAttendanceReward_Record> list;
			by_event.TryGetValue(event_ref_id, out list);
			return list;
		}

		public class RefEventAttendanceReward_Record : RefDataRecord
		{
			public int event_ref_id;
			public int days_to_reward;
			public int reward_type;
			public int item_ref_id;
			public int amount;
		}
	}
}
