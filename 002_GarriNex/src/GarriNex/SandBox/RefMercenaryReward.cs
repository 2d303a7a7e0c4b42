/*
 * Reference table of mercenary reward rows keyed by an integer parsed from each row key.
 * GetDisplayList sorts rows by base_level. FindLeveledReward uses that order to pick the highest
 * row not above a given level and to count its position. The instance comes from the RefData
 * registry by table name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	public class RefMercenaryReward : RefDataTable
	{
		private Dictionary<int, RefMercenaryReward_Record> table_data = new Dictionary<int, RefMercenaryReward_Record>();

		public static RefMercenaryReward GetInstance()
		{
			return (RefMercenaryReward)RefData.GetInstance().GetRefTableData("ref_mercenary_reward");
		}

		public override void StartParse()
		{
			table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			var record = new RefMercenaryReward_Record();
			// int.Parse throws on a non-numeric key; Add throws on a duplicate.
			table_data.Add( int.Parse( key), record);
			return record;
		}

		/// <summary>
		/// Looks up by the parsed row key, not by the record's base_level field.
		/// </summary>
		public RefMercenaryReward_Record Get(int base_level)
		{
			RefMercenaryReward_Record record = null;
			table_data.TryGetValue( base_level, out record);
			return record;
		}

		public override void PostLinkDatas2()
		{
			foreach (var x in table_data.Values)
			{
				Debug.LogWarning("RefMercenaryReward : " + x.base_level + ":" + x.reward_group_ref_id);
			}
		}

		//list로 뽑아서 알맞게 정렬한 후에 보여줘야한다.
		public RefMercenaryReward_Record[] GetDisplayList()
		{
			List<RefMercenaryReward_Record> rslt = new List<RefMercenaryReward_Record>();
			rslt.AddRange(table_data.Values);

			// Sorts ascending by base_level on a fresh copy, leaving table_data untouched.
			rslt.Sort(new CompairReward());

			return rslt.ToArray();
		}

		private sealed class CompairReward : IComparer<RefMercenaryReward_Record>
		{
			public int Compare(RefMercenaryReward_Record x, RefMercenaryReward_Record y)
			{
				// The short values are promoted to int before subtracting, so the difference
				// cannot overflow.
				return x.base_level - y.base_level;
			}
		}

		/// <summary>
		/// Walks the ascending list and returns the last row whose base_level is at or below
		/// base_level, setting level to its 1-based position. With rows at 10, 20 and 30 and input
		/// 25, it returns the 20 row with level 2. An input below the first row gives null and
		/// level 0.
		/// </summary>
		public RefMercenaryReward_Record FindLeveledReward(int base_level, out int level)
		{
			level = 0;
			RefMercenaryReward_Record reward = null;

			// Sorts a new copy on every call.
			RefMercenaryReward_Record[] list = GetDisplayList();
			foreach (RefMercenaryReward_Record r in list)
			{
				if (r.base_level > base_level)
					break;

				reward = r;
				++level;
			}
			return reward;
		}

		/// <summary>
		/// A reward row's grade: its place in the display list plus one.
		/// </summary>
		public enum GRADE
		{
			/// <summary>
			/// The following members take 2, 3 and 4.
			/// </summary>
			NORMAL = 1,
			ADVANCED,
			MASTER,
			ELITE,
		}

		public class RefMercenaryReward_Record : RefDataRecord
		{
			public short base_level;          // 용병용 리스트에 노출될 용사의 레벨
			public int reward_group_ref_id; //매스터에 대한 보상 id  
		}
	}
}
