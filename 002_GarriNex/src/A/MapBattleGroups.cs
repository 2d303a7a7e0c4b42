using System.Collections.Generic;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The maps' battle groups: the monsters of each step (1 to 3) of a group.
	/// </summary>
	public class MapBattleGroups : RefDataTable
	{
		public Dictionary<int, BattleSet> _table_data = new Dictionary<int, BattleSet>();

		public static MapBattleGroups GetInstance()
		{
			return (MapBattleGroups)RefData.GetInstance().GetRefTableData("ref_battle_group");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			BattleSet record = new BattleSet();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// A group's step; null when the group has no such step.
		/// </summary>
		public static BattleSet smethod_1(int group_id, int step)
		{
			foreach (BattleSet record in GetInstance()._table_data.Values)
			{
				if (record.group_id == group_id && record.step == step)
				{
					return record;
				}
			}
			return null;
		}

		// The monster strip's names (DeckGroup, UI_Stage_FieldMonsterDeck): a group's step and its monsters.
		public static BattleSet Value(int group_id, int step)
		{
			return smethod_1(group_id, step);
		}

		public class BattleSet : RefDataRecord
		{
			public int ref_id;
			public int group_id;
			public int step;
			public int monster1;
			public int monster2;
			public int monster3;

			/// <summary>
			/// The step's monsters (0: an empty place).
			/// </summary>
			public List<int> method_1()
			{
				List<int> list = new List<int>();
				foreach (int id in new int[] { monster1, monster2, monster3 })
				{
					if (id != 0)
					{
						list.Add(id);
					}
				}
				return list;
			}

			public List<int> GetMobRefIDList()
			{
				return method_1();
			}
		}
	}
}
