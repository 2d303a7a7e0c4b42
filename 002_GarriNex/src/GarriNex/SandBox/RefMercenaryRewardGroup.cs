/*
 * Reference table of mercenary reward group rows keyed by row key string. PostLinkDatas2 groups
 * the records by group_ref_id into linked lists in map_group. Get reads from that index, so
 * lookups return null until PostLinkDatas2 has run after parsing.
 */
using UnityEngine;

using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	public class RefMercenaryRewardGroup : RefDataTable
	{
		private Dictionary<string, RefMercenaryRewardGroup_Record> table_data = new Dictionary<string, RefMercenaryRewardGroup_Record>();
		/// <summary>
		/// Rebuilt only in PostLinkDatas2; StartParse does not clear it.
		/// </summary>
		private Dictionary<int, LinkedList<RefMercenaryRewardGroup_Record>> map_group = new Dictionary<int, LinkedList<RefMercenaryRewardGroup_Record>>();

		public static RefMercenaryRewardGroup GetInstance()
		{
			return (RefMercenaryRewardGroup)RefData.GetInstance().GetRefTableData("ref_mercenary_reward_group");
		}

		public override void StartParse()
		{
			table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			var record = new RefMercenaryRewardGroup_Record();
			table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// Returns the stored list itself, so changes made by a caller alter the table. An unknown
		/// group gives null.
		/// </summary>
		public LinkedList<RefMercenaryRewardGroup_Record> Get(int _group_ref_id)
		{
			LinkedList<RefMercenaryRewardGroup_Record> record = null;
			map_group.TryGetValue(_group_ref_id, out record);
			return record;
		}


		public override void PostLinkDatas2()
		{
			// Cleared first so a reload does not append to the old groups.
			map_group.Clear();
			foreach( var x in table_data.Values)
			{
				LinkedList<RefMercenaryRewardGroup_Record> list = null;
				if( !map_group.TryGetValue( x.group_ref_id, out list))
				{
					list = new LinkedList<RefMercenaryRewardGroup_Record>();
					map_group.Add(x.group_ref_id, list);
				}
				// Order within a group follows dictionary enumeration of table_data, not
				// reward_index.
				list.AddLast( x);
				Debug.LogWarning("RefMercenaryRewardGroup : " + x.group_ref_id + ":" + x.reward_index);
			}
		}

		public class RefMercenaryRewardGroup_Record : RefDataRecord
		{
			public int group_ref_id;          // 그룹 ref_id
			public int reward_index;          // 특정 보상 ref_id
			public int weight_value;          // 그룹 내 확률 (ref_mercenary_reward 안에 함께 있던 항목)
			public int reward_type;           // 0 item 1 gold 2 dia 3 pc_exp 4 cb
			public int reward_ref_id;         // 보상 아이템 ref_id
			public int reward_count;          // 보상 개수
		}
	}
}
