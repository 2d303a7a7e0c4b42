using System;
using System.Collections.Generic;
using System.Globalization;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// One scheduled event as the server gives it (get_event_schedule_req): its type, category,
	/// name and icon texts, the season of its floors, and its window (event_schedule: the map and
	/// the current or next open and close times). A day-of-week event also holds its days
	/// (day_of_week).
	/// </summary>
	public partial class EventScheduleInfo
	{
		public class Schedule
		{
			public int map_id;
			public DateTime open_time;
			public DateTime close_time;
		}

		public class DayOfWeekSchedule
		{
			public int map_id;
			public List<int> days = new List<int>();
		}

		public int ref_id;
		public int event_type;
		public int event_category;
		public int season_id;
		public int name_text_id;
		public int icon_text_id;
		public Schedule event_schedule;
		public DayOfWeekSchedule day_of_week;
		public EnergyReduce energy_reduce;

		public EventScheduleInfo(JsonDic info)
		{
			ref_id = info.GetInt("ref_id");
			event_type = info.GetInt("event_type");
			event_category = info.GetInt("event_category");
			season_id = info.GetInt("season_id");
			name_text_id = info.GetInt("name_text_id");
			icon_text_id = info.GetInt("icon_text_id");
			energy_reduce = new EnergyReduce();
			energy_reduce.map_type = info.GetInt("map_type");
			energy_reduce.rate = info.GetInt("reduce_rate");
			energy_reduce.value = info.GetInt("reduce_value");
			event_schedule = new Schedule();
			event_schedule.map_id = info.GetInt("map_id");
			event_schedule.open_time = ParseTime(info.GetString("open_time"));
			event_schedule.close_time = ParseTime(info.GetString("close_time"));
			if (info.ContainsKey("days"))
			{
				day_of_week = new DayOfWeekSchedule();
				day_of_week.map_id = info.GetInt("map_id");
				foreach (object day in info.GetArray("days"))
				{
					day_of_week.days.Add(Convert.ToInt32(day));
				}
			}
		}

		static DateTime ParseTime(string time)
		{
			return DateTime.ParseExact(time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Open while the server's clock is within its window.
		/// </summary>
		public bool IsOpened()
		{
			DateTime now = A.GameServerClient.GetInstance().ServerTime;
			return event_schedule.open_time <= now && now < event_schedule.close_time;
		}

		public DateTime GetOpenTime()
		{
			return event_schedule.open_time;
		}

		/// <summary>
		/// Closed for good: the server's clock is past its window.
		/// </summary>
		public bool IsClosed()
		{
			return A.GameServerClient.GetInstance().ServerTime >= event_schedule.close_time;
		}

		/// <summary>
		/// The time left until it opens (zero once open).
		/// </summary>
		public TimeSpan GetTimeToOpen()
		{
			TimeSpan left = event_schedule.open_time - A.GameServerClient.GetInstance().ServerTime;
			return left < TimeSpan.Zero ? TimeSpan.Zero : left;
		}

		public bool method_1() { return IsOpened(); }
		public bool method_4() { return IsClosed(); }
		public TimeSpan method_8() { return GetTimeToOpen(); }
		public string method_9() { return GetTimeToOpen().Format(); }
		public RefMap.RefMap_Floor[] refMap_Floor_0 { get { return floors; } }
		public EnergyReduce gclass146_0 { get { return energy_reduce; } }

		/// <summary>
		/// An energy event's (event type 511) discount on a map type's play energy: a percent of
		/// it (rate), else a flat amount (value).
		/// </summary>
		public class EnergyReduce
		{
			public int map_type;
			public int rate;
			public int value;

			public int int_1 { get { return map_type; } }
			public int int_2 { get { return rate; } }
			public int int_3 { get { return value; } }
		}
	}
}
