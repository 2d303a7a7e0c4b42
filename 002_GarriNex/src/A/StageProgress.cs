using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The user's progress on the stage maps, kept on the session: the trophies won on each,
	/// as the login's stage progress or the server's stage win last told them.
	/// </summary>
	public sealed class StageProgress : ModelData
	{
		public sealed class MapProgress
		{
			public int map_ref_id;
			// 획득한 트로피 수
			public int trophy_count;
		}

		Dictionary<int, MapProgress> maps = new Dictionary<int, MapProgress>();

		// 세션의 스테이지 진행 (StageData.instance)
		public static StageProgress instance
		{
			get { return GameServerClient.GetInstance().GetSession().GetStageProgress(); }
		}

		// 맵 진행 (처음 보는 맵은 트로피 0)
		public MapProgress GetMapProgress(int map_ref_id)
		{
			MapProgress progress;
			if (!this.maps.TryGetValue(map_ref_id, out progress))
			{
				progress = new MapProgress();
				progress.map_ref_id = map_ref_id;
				this.maps[map_ref_id] = progress;
			}
			return progress;
		}

		// 맵 오픈: a map won, or the next in play order (season, floor, stage) after one of its
		// type won; the first of a type is open from the start
		public bool IsMapOpen(int map_ref_id)
		{
			GarriNex.SandBox.RefMap.RefMap_Record map = GarriNex.SandBox.RefMap.GetInstance().GetMap(map_ref_id);
			if (map == null)
			{
				return false;
			}
			if (this.GetMapProgress(map_ref_id).trophy_count > 0)
			{
				return true;
			}
			GarriNex.SandBox.RefMap.RefMap_Record prev = null;
			foreach (GarriNex.SandBox.RefMap.RefMap_Record r in GarriNex.SandBox.RefMap.GetInstance()._table_data.Values)
			{
				if (r.map_type == map.map_type && CompareMapOrder(r, map) < 0 && (prev == null || CompareMapOrder(r, prev) > 0))
				{
					prev = r;
				}
			}
			return prev == null || this.GetMapProgress(prev.ref_id).trophy_count > 0;
		}

		// 맵 순서: season, floor, stage
		public static int CompareMapOrder(GarriNex.SandBox.RefMap.RefMap_Record a, GarriNex.SandBox.RefMap.RefMap_Record b)
		{
			return a.season_id != b.season_id ? a.season_id.CompareTo(b.season_id) : a.floor != b.floor ? a.floor.CompareTo(b.floor) : a.stage.CompareTo(b.stage);
		}

		public void SetTrophyCount(int map_ref_id, int trophy_count)
		{
			this.GetMapProgress(map_ref_id).trophy_count = trophy_count;
			this.revision += 1;
		}
	}
}
