using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The stage maps, keyed by map ref id.
	/// </summary>
	public class RefMap : RefDataTable
	{
		public Dictionary<int, RefMap_Record> _table_data = new Dictionary<int, RefMap_Record>();

		public RefMap() : base()
		{
		}

		public static RefMap GetInstance()
		{
			return (RefMap)RefData.GetInstance().GetRefTableData("ref_map");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefMap_Record record = new RefMap_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Logs an error and returns null for an unknown map.
		/// </summary>
		public RefMap_Record GetMap(int map_ref_id)
		{
			RefMap_Record record = null;
			if(!_table_data.TryGetValue(map_ref_id, out record))
			{
				Debug.LogError("can't find ref map : " + map_ref_id);
				return null;
			}
			return record;
		}

		/// <summary>
		/// The season of the infinite dungeon: the season of the maps of type 21.
		/// </summary>
		public RefMap_Season _infinite_season = new RefMap_Season();

		public override void PostLinkDatas()
		{
			_infinite_season = new RefMap_Season();
			foreach (RefMap_Record r in _table_data.Values)
			{
				if (r.map_type == 21)
				{
					_infinite_season.season = r.season_id;
					break;
				}
			}
		}

		/// <summary>
		/// A floor of an event's season (any season: an event floor is its season's floor);
		/// null when the season has no maps on that floor.
		/// </summary>
		public RefMap_Floor GetFloorEvent(int season_id, int floor)
		{
			RefMap_Floor f = new RefMap_Floor();
			f.season_id = season_id;
			f.floor = floor;
			foreach (RefMap_Record r in _table_data.Values)
			{
				if (r.season_id == season_id && r.floor == floor)
				{
					f.maps.Add(r);
				}
			}
			if (f.maps.Count == 0)
			{
				return null;
			}
			f.maps.Sort((a, b) => a.stage.CompareTo(b.stage));
			return f;
		}

		/// <summary>
		/// A season's floor: its maps in stage order.
		/// </summary>
		public class RefMap_Floor
		{
			public int season_id;
			public int floor;
			public List<RefMap_Record> maps = new List<RefMap_Record>();

			public RefMap_Record GetFirstMap()
			{
				return maps[0];
			}
		}

		public class RefMap_Season
		{
			public int season;

			public RefMap_Floor GetFloor(int floor)
			{
				return RefMap.GetInstance().GetFloorEvent(season, floor);
			}
		}

		public class RefMap_Record : RefDataRecord
		{
			// ribMapKind 값 (맵 종류)
			public const int MAP_KIND_NORMAL = 1;
			public const int MAP_KIND_DEEP_SEA = 2;
			public const int MAP_KIND_STONE = 3;
			public const int MAP_KIND_DESERT = 4;
			public const int MAP_KIND_GABRIEL_RUINS = 5;
			public const int MAP_KIND_SAND_TEMPLE = 6;
			public const int MAP_KIND_TIME = 7;
			public const int MAP_KIND_FLAME = 8;
			public const int MAP_KIND_MONTOWA = 9;
			public const int MAP_KIND_GIGANTIC_DARKNESS = 10;

			public int		ref_id;
			public int		season_id;
			public int		floor;
			public int		stage;
			public int		map_type;
			public string	res_obj;			// 필드 씬 리소스
			public int		play_energy;
			public int		play_rp;
			public int		deck_group_id;
			public int		ribCourseId;
			public int		ribMapKind;
			public int		monster_ref_id;		// 보스 몬스터
			public int		battle_group1;
			public int		battle_group2;
			public int		battle_group3;
			public int		battle_group4;
			public int		battle_group5;
			public int		battle_group6;
			public int		battle_group7;
			public int		battle_group8;
			public int		battle_group9;
			public int		battle_group10;
			public int		mlv1;				// battle_group1 의 몬스터 레벨
			public int		mlv2;
			public int		mlv3;
			public int		mlv4;
			public int		mlv5;
			public int		mlv6;
			public int		mlv7;
			public int		mlv8;
			public int		mlv9;
			public int		mlv10;

			/// <summary>
			/// The boss's portrait: its monster's icon image.
			/// </summary>
			public string _GetRefMonsterImagePath()
			{
				return RefMonster.GetInstance().GetMonster(monster_ref_id).icon_image;
			}
		}
	}
}
