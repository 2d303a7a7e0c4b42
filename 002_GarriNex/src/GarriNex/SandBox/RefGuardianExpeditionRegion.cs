using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The expedition's regions: the region of each place on the map (region_index, 1 first) and
	/// its name.
	/// </summary>
	public class RefGuardianExpeditionRegion : RefDataTable
	{
		public Dictionary<int, RefGuardianExpeditionRegion_Record> _table_data = new Dictionary<int, RefGuardianExpeditionRegion_Record>();

		public RefGuardianExpeditionRegion() : base()
		{
		}

		public static RefGuardianExpeditionRegion GetInstance()
		{
			return (RefGuardianExpeditionRegion)RefData.GetInstance().GetRefTableData("ref_guardian_expedition_region");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianExpeditionRegion_Record record = new RefGuardianExpeditionRegion_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Null when no region has that index.
		/// </summary>
		public RefGuardianExpeditionRegion_Record GetByIndex(int region_index)
		{
			foreach (RefGuardianExpeditionRegion_Record record in _table_data.Values)
			{
				if (record.region_index == region_index)
				{
					return record;
				}
			}
			return null;
		}

		public class RefGuardianExpeditionRegion_Record : RefDataRecord
		{
			public int		ref_id;
			public int		region_index;
			public string	name;
		}
	}
}
