using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The slots of the expedition's regions: the region (its ref id and index on the map) each
	/// stands in.
	/// </summary>
	public class RefGuardianExpeditionRegionSlot : RefDataTable
	{
		public Dictionary<int, RefGuardianExpeditionRegionSlot_Record> _table_data = new Dictionary<int, RefGuardianExpeditionRegionSlot_Record>();

		public RefGuardianExpeditionRegionSlot() : base()
		{
		}

		public static RefGuardianExpeditionRegionSlot GetInstance()
		{
			return (RefGuardianExpeditionRegionSlot)RefData.GetInstance().GetRefTableData("ref_guardian_expedition_region_slot");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianExpeditionRegionSlot_Record record = new RefGuardianExpeditionRegionSlot_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Logs an error and returns null for an unknown row.
		/// </summary>
		public RefGuardianExpeditionRegionSlot_Record Get(int ref_id)
		{
			RefGuardianExpeditionRegionSlot_Record record = null;
			if(!_table_data.TryGetValue(ref_id, out record))
			{
				Debug.LogError("can't find ref_guardian_expedition_region_slot : " + ref_id);
				return null;
			}
			return record;
		}

		/// <summary>
		/// The region's slots in table order.
		/// </summary>
		public List<RefGuardianExpeditionRegionSlot_Record> GetByRegion(int region_ref_id)
		{
			List<RefGuardianExpeditionRegionSlot_Record> list = new List<RefGuardianExpeditionRegionSlot_Record>();
			foreach(RefGuardianExpeditionRegionSlot_Record record in _table_data.Values)
			{
				if(record.region_ref_id == region_ref_id)
				{
					list.Add(record);
				}
			}
			return list;
		}

		public class RefGuardianExpeditionRegionSlot_Record : RefDataRecord
		{
			public int		ref_id;
			public int		region_ref_id;
			public int		region_index;
		}
	}
}
