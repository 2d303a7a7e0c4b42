using System.Reflection;
using GarriNex.SandBox;

namespace GarriNex.Field
{
	/// <summary>
	/// The map records as the field reads them from the map table: the map after this one in its
	/// chapter, and a map's sequences (battle_group1..10 with their levels mlv1..10).
	/// </summary>
	public class AEW_MapRecord
	{
		public string ID;

		/// <summary>
		/// The stage that comes offset stages after the map in the same season and floor (its
		/// next with offset 0), or null at the chapter's end.
		/// </summary>
		public static AEW_MapRecord sriChapterPostCour(RefMap.RefMap_Record map, int offset)
		{
			if (map == null)
			{
				return null;
			}
			foreach (RefMap.RefMap_Record r in RefMap.GetInstance()._table_data.Values)
			{
				if (r.season_id == map.season_id && r.floor == map.floor && r.stage == map.stage + 1 + offset)
				{
					AEW_MapRecord record = new AEW_MapRecord();
					record.ID = r.ref_id.ToString();
					return record;
				}
			}
			return null;
		}

		public static MapSequenceRecord GetSequenceRecord(RefMap.RefMap_Record map, int sequence_index)
		{
			MapSequenceRecord s = new MapSequenceRecord();
			s.sequence = sequence_index;
			if (map == null || sequence_index < 1 || sequence_index > 10)
			{
				return s;
			}
			s.map_ref_id = map.ref_id;
			s.battle_group = (int)typeof(RefMap.RefMap_Record).GetField("battle_group" + sequence_index).GetValue(map);
			s.monster_level = (int)typeof(RefMap.RefMap_Record).GetField("mlv" + sequence_index).GetValue(map);
			return s;
		}
	}
}
