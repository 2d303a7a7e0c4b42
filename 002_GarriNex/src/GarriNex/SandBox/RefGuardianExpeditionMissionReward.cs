/*
 * Keeps the expedition mission reward rows keyed by row id and hands out the rewards of one reward
 * group. RefData drives the fill: StartParse empties the table, then MakeNewRecord runs once per
 * row, and RefData sets the fields by column name. Get reads only what is already in the table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The rewards of a mission's reward group: the kind (PlayerCharacter.EnumRewardType), the item for an item
	/// reward, the amount.
	/// </summary>
	public class RefGuardianExpeditionMissionReward : RefDataTable
	{
		public Dictionary<int, RefGuardianExpeditionMissionReward_Record> _table_data = new Dictionary<int, RefGuardianExpeditionMissionReward_Record>();

		public RefGuardianExpeditionMissionReward() : base()
		{
		}

		public static RefGuardianExpeditionMissionReward GetInstance()
		{
			return (RefGuardianExpeditionMissionReward)RefData.GetInstance().GetRefTableData("ref_guardian_expedition_mission_reward");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianExpeditionMissionReward_Record record = new RefGuardianExpeditionMissionReward_Record();
			// int.Parse throws on a non-numeric key, and Add throws on a repeated key, so either
			// one stops the parse.
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The rewards of the group, in table order.
		/// </summary>
		public List<RefGuardianExpeditionMissionReward_Record> Get(int group_id)
		{
			// A new list is built on each call, and it comes back empty rather than null for a
			// group with no rows.
			List<RefGuardianExpeditionMissionReward_Record> list = new List<RefGuardianExpeditionMissionReward_Record>();
			// Every row is scanned on each call, so the cost grows with the whole table, not with
			// the group's size.
			foreach(RefGuardianExpeditionMissionReward_Record record in _table_data.Values)
			{
				if(record.group_id == group_id)
				{
					list.Add(record);
				}
			}
			return list;
		}

		public class RefGuardianExpeditionMissionReward_Record : RefDataRecord
		{
			public int		ref_id;
			public int		group_id;
			public int		type;
			public int		item_ref_id;
			public long		amount;
		}
	}
}
