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
		}
	}
}
