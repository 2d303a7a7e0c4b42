using System;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The user's attendance events (the new user's 7-day login event, ...) as the server's
	/// event attendance answer gives them; the session (A.GameSession.record_attendance) holds the record.
	/// </summary>
	public class PlayerAttendance
	{
		public class PlayerAttendance_Record
		{
			List<attendance_info> events = new List<attendance_info>();

			public List<attendance_info> info()
			{
				return events;
			}

			/// <summary>
			/// Takes an event_attendance record: the event's entry is replaced. A claim just made
			/// (claimed) stays pending (rewarded) until the event pop-up has shown it.
			/// </summary>
			public attendance_info Parse(JsonDic data, bool claimed)
			{
				int ref_id = data.GetInt("ref_id");
				attendance_info att = events.Find(e => e.ref_id == ref_id);
				if (att == null)
				{
					att = new attendance_info();
					events.Add(att);
				}
				att.ref_id = ref_id;
				att.method = data.GetInt("day");
				att.dtEnd = data.GetString("end");
				att.dtLast = data.GetString("last");
				att.reward_received = data.GetBool("received_today");
				if (claimed)
					att.rewarded = true;
				return att;
			}

			public class attendance_info
			{
				public int ref_id;
				// 출석한 날 (1부터)
				public int method;
				public string dtEnd;
				public string dtLast;
				// 오늘 보상을 받음
				public bool reward_received;
				// 받은 보상을 아직 보여주지 않음
				public bool rewarded;

				/// <summary>
				/// The event is still open by the server's clock.
				/// </summary>
				public bool Is_Available()
				{
					return A.GameServerClient.GetInstance().ServerTime < DateTime.Parse(dtEnd);
				}

				/// <summary>
				/// The next server day after the last attendance, when the next day's reward can be
				/// received.
				/// </summary>
				public DateTime reward_available_time()
				{
					return DateTime.Parse(dtLast).Date.AddDays(1);
				}
			}
		}
	}
}
