/*
 * Client-side reward group table: rows keyed by row key string and grouped by group_ref_id into
 * linked lists once PostLinkDatas2 runs. Get returns one group's list. It follows the same build
 * order as the server-side group table, without logging.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	public class RefMercenaryRewardGroupClient : RefDataTable
	{
		private Dictionary<string, RefMercenaryRewardGroupClient_Record> table_data = new Dictionary<string, RefMercenaryRewardGroupClient_Record>();
		/// <summary>
		/// Filled only by PostLinkDatas2; stays as built until the next call.
		/// </summary>
		private Dictionary<int, LinkedList<RefMercenaryRewardGroupClient_Record>> map_group = new Dictionary<int, LinkedList<RefMercenaryRewardGroupClient_Record>>();


		public static RefMercenaryRewardGroupClient GetInstance()
		{
			return (RefMercenaryRewardGroupClient)RefData.GetInstance().GetRefTableData("ref_mercenary_reward_group_client");
		}

		public override void StartParse()
		{
			table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			var record = new RefMercenaryRewardGroupClient_Record();
			table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// Returns the stored list itself, or null for an unknown group or before linking.
		/// </summary>
		public LinkedList<RefMercenaryRewardGroupClient_Record> Get(int _group_ref_id)
		{
			LinkedList<RefMercenaryRewardGroupClient_Record> record = null;
			map_group.TryGetValue(_group_ref_id, out record);
			return record;
		}

		public override void PostLinkDatas2()
		{
			// Cleared first so a reload replaces the groups rather than appending to them.
			map_group.Clear();
			foreach (var x in table_data.Values)
			{
				LinkedList<RefMercenaryRewardGroupClient_Record> list = null;
				if (!map_group.TryGetValue(x.group_ref_id, out list))
				{
					list = new LinkedList<RefMercenaryRewardGroupClient_Record>();
					map_group.Add(x.group_ref_id, list);
				}
				// Records keep dictionary enumeration order inside a group, not reward_index
				// order.
				list.AddLast(x);
			}
		}
		public class RefMercenaryRewardGroupClient_Record : RefDataRecord
		{
			public int group_ref_id;          // 그룹 ref_id
			public int reward_index;          // 행번호
			public int reward_info;           // 아이템 ref_id or 화폐 type
		}
	}
}
