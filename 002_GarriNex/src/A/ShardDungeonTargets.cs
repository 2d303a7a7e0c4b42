using System.Collections.Generic;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The shard dungeons' target guardians: per map, the guardian pieces it gives (the schedule
	/// shows them as the map's rewards).
	/// </summary>
	public class ShardDungeonTargets : RefDataTable
	{
		public Dictionary<int, ShardDungeonTarget> _table_data = new Dictionary<int, ShardDungeonTarget>();

		public static ShardDungeonTargets smethod_0()
		{
			return (ShardDungeonTargets)RefData.GetInstance().GetRefTableData("ref_map_target_guardian");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			ShardDungeonTarget record = new ShardDungeonTarget();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The map's target guardians, in table order.
		/// </summary>
		public List<ShardDungeonTarget> method_0(int map_ref_id)
		{
			List<ShardDungeonTarget> list = new List<ShardDungeonTarget>();
			foreach (ShardDungeonTarget record in _table_data.Values)
			{
				if (record.map_ref_id == map_ref_id)
				{
					list.Add(record);
				}
			}
			return list;
		}

		public class ShardDungeonTarget : RefDataRecord
		{
			public int ref_id;
			public int map_ref_id;
			public int piece_item_ref_id;

			public int int_3 { get { return piece_item_ref_id; } }
		}
	}
}
