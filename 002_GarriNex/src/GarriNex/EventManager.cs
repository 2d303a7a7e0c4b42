using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The scheduled events the server last gave, by event type (0, 1: event dungeons, 51 and 52:
	/// day-of-week dungeons, 53: floor-scheduled dungeons).
	/// </summary>
	public class EventManager
	{
		static EventManager _instance;
		public static EventManager GetInstance()
		{
			if (_instance == null)
			{
				_instance = new EventManager();
			}
			return _instance;
		}

		/// <summary>
		/// The menu groups of the old event menu: the single-map event dungeons (type 0), the
		/// multi-map ones (type 1), the day-of-week dungeons of the first and second map (51, 52).
		/// </summary>
		public enum EventContents
		{
			SINGLE_MAP = 0,
			MULTIPLE_MAP = 1,
			DUNGEON_DAY_OF_WEEK_MAP1 = 51,
			DUNGEON_DAY_OF_WEEK_MAP2 = 52,
		}

		public static EventManager instance { get { return GetInstance(); } }

		List<EventScheduleInfo> events = new List<EventScheduleInfo>();

		/// <summary>
		/// Loads the schedules from the server (get_event_schedule_req); on "ok" they replace
		/// the ones held, and the user's event dungeon entries left come with them.
		/// </summary>
		public IEnumerator LoadEventSchedules(JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return A.GameServerClient.GetInstance().SendRequest("get_event_schedule_req", new JsonDic(), response);
			if (response.GetString("result") == "ok")
			{
				events.Clear();
				foreach (JsonDic info in response.GetArray("events"))
				{
					events.Add(new EventScheduleInfo(info));
				}
				A.GameServerClient.GetInstance().GetSession().GetStageRestraints().Parse(response.GetArray("stage_restraints"));
			}
			result.CopyFrom(response);
		}

		public EventScheduleInfo[] GetEventsByType(int event_type)
		{
			return events.FindAll(e => e.event_type == event_type).ToArray();
		}

		/// <summary>
		/// The events of a menu group that are not over yet.
		/// </summary>
		public EventScheduleInfo[] GetActivMapMenus(EventContents contents)
		{
			return events.FindAll(e => e.event_type == (int)contents && !e.IsClosed()).ToArray();
		}

		/// <summary>
		/// Each event's window, by the event (its dungeon id).
		/// </summary>
		public Dictionary<int, EventScheduleInfo.Schedule> localSchedule_AssocMaplevlTable
		{
			get
			{
				Dictionary<int, EventScheduleInfo.Schedule> table = new Dictionary<int, EventScheduleInfo.Schedule>();
				foreach (EventScheduleInfo e in events)
				{
					table[e.ref_id] = e.event_schedule;
				}
				return table;
			}
		}

		public static EventManager smethod_0() { return GetInstance(); }
		public EventScheduleInfo[] method_6(int event_type) { return GetEventsByType(event_type); }
	}
}
