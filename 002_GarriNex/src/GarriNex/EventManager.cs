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

		List<EventScheduleInfo> events = new List<EventScheduleInfo>();

		/// <summary>
		/// Loads the schedules from the server (get_event_schedule_req); on "ok" they replace
		/// the ones held, and the user's event dungeon entries left come with them.
		/// </summary>
		public IEnumerator LoadEventSchedules(JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return A.ahb.kxx().kye("get_event_schedule_req", new JsonDic(), response);
			if (response.GetString("result") == "ok")
			{
				events.Clear();
				foreach (JsonDic info in response.GetArray("events"))
				{
					events.Add(new EventScheduleInfo(info));
				}
				A.ahb.kxx().sws().GetStageRestraints().Parse(response.GetArray("stage_restraints"));
			}
			result.CopyFrom(response);
		}

		public EventScheduleInfo[] GetEventsByType(int event_type)
		{
			return events.FindAll(e => e.event_type == event_type).ToArray();
		}

		public static EventManager smethod_0() { return GetInstance(); }
		public EventScheduleInfo[] method_6(int event_type) { return GetEventsByType(event_type); }
	}
}
