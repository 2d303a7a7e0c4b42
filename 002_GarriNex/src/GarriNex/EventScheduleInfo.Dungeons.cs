using System.Collections.Generic;
using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// The event as the old event menu (UI_Stage_Event_Menu) reads it: its name and icon texts,
	/// its category (its event type), its dungeon (its map, season and floor) and its floors'
	/// dungeons, open now (IsActivated) or today (IsSrc).
	/// </summary>
	public partial class EventScheduleInfo
	{
		public class DungeonInfo
		{
			public int map_id;
			public int dungeon_id;
			public int season;
			public int floor;
		}

		public int name { get { return name_text_id; } }
		public int menu_icon { get { return icon_text_id; } }
		public EventCategory category { get { return (EventCategory)event_type; } }
		public RefMap.RefMap_Floor[] map_groups { get { return floors; } }

		/// <summary>
		/// The event's map as a dungeon; null for an event without one.
		/// </summary>
		public DungeonInfo dungeon_info
		{
			get
			{
				if (event_schedule.map_id == 0)
				{
					return null;
				}
				return Dungeon(RefMap.GetInstance().GetMap(event_schedule.map_id));
			}
		}

		/// <summary>
		/// The first map of each of its floors, as dungeons.
		/// </summary>
		public List<DungeonInfo> dungeon_list
		{
			get
			{
				List<DungeonInfo> list = new List<DungeonInfo>();
				foreach (RefMap.RefMap_Floor floor in floors)
				{
					list.Add(Dungeon(floor.GetFirstMap()));
				}
				return list;
			}
		}

		DungeonInfo Dungeon(RefMap.RefMap_Record map)
		{
			DungeonInfo info = new DungeonInfo();
			info.map_id = map.ref_id;
			info.dungeon_id = ref_id;
			info.season = map.season_id;
			info.floor = map.floor;
			return info;
		}

		public bool IsActivated()
		{
			return IsOpened();
		}

		/// <summary>
		/// Its window is today's (a day-of-week dungeon of today), open yet or not.
		/// </summary>
		public bool IsSrc()
		{
			return event_schedule.open_time.Date == A.GameServerClient.GetInstance().ServerTime.Date;
		}
	}
}
