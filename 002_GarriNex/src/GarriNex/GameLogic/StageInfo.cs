using System.Collections.Generic;
using GarriNex.SandBox;

namespace GarriNex.GameLogic
{
	/// <summary>
	/// The user's progress on the normal stage maps (map_type 2), from the session's stage
	/// progress: a map counts as cleared once it has won a trophy.
	/// </summary>
	public class StageInfo
	{
		/// <summary>
		/// The normal stage maps in play order: season, floor, stage.
		/// </summary>
		public static List<RefMap.RefMap_Record> NormalMaps()
		{
			List<RefMap.RefMap_Record> maps = new List<RefMap.RefMap_Record>();
			foreach (RefMap.RefMap_Record map in RefMap.GetInstance()._table_data.Values)
			{
				if (map.map_type == 2)
				{
					maps.Add(map);
				}
			}
			maps.Sort(A.StageProgress.CompareMapOrder);
			return maps;
		}

		public static bool IsCleared(RefMap.RefMap_Record map)
		{
			return A.GameServerClient.GetInstance().GetSession().GetStageProgress().GetMapProgress(map.ref_id).trophy_count > 0;
		}

		/// <summary>
		/// The number, in play order from 1, of the furthest normal stage cleared; 0 before any.
		/// </summary>
		public int GetMaxStageNo()
		{
			List<RefMap.RefMap_Record> maps = NormalMaps();
			for (int i = maps.Count - 1; i >= 0; i--)
			{
				if (IsCleared(maps[i]))
				{
					return i + 1;
				}
			}
			return 0;
		}
	}
}
