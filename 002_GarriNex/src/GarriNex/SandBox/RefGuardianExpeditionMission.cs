using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The expedition's missions: the kind (Type), the region slot it stands in, how many minutes
	/// it takes and how many guardians it takes, and
	/// what a guardian sent must be (condition_kind, condition_value).
	/// </summary>
	public class RefGuardianExpeditionMission : RefDataTable
	{
		public enum Type
		{
			exploration = 1,
			discovery = 2,
			occupy = 3,
		}

		public Dictionary<int, RefGuardianExpeditionMission_Record> _table_data = new Dictionary<int, RefGuardianExpeditionMission_Record>();

		public RefGuardianExpeditionMission() : base()
		{
		}

		public static RefGuardianExpeditionMission GetInstance()
		{
			return (RefGuardianExpeditionMission)RefData.GetInstance().GetRefTableData("ref_guardian_expedition_mission");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianExpeditionMission_Record record = new RefGuardianExpeditionMission_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Logs an error and returns null for an unknown row.
		/// </summary>
		public RefGuardianExpeditionMission_Record Get(int ref_id)
		{
			RefGuardianExpeditionMission_Record record = null;
			if(!_table_data.TryGetValue(ref_id, out record))
			{
				Debug.LogError("can't find ref_guardian_expedition_mission : " + ref_id);
				return null;
			}
			return record;
		}

		public class RefGuardianExpeditionMission_Record : RefDataRecord
		{
			public int		ref_id;
			public int		type;
			public int		slot_ref_id;
			public int		mission_time;
			public int		guardian_count;
			public int		guardian_exp;
			public int		condition_kind;		// UI_Expedition_GuardianCondition.Kind, 0: none
			public int		condition_value;
		}
	}
}
