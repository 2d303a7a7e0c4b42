using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The occupations of the expedition: what an occupied slot pays (reward_kind as A.RewardCurrency.CurrencyType:
	/// coin, cash or friendship points) and how much per hour held.
	/// </summary>
	public class RefGuardianExpeditionMissionOccupation : RefDataTable
	{
		public Dictionary<int, RefGuardianExpeditionMissionOccupation_Record> _table_data = new Dictionary<int, RefGuardianExpeditionMissionOccupation_Record>();

		public RefGuardianExpeditionMissionOccupation() : base()
		{
		}

		public static RefGuardianExpeditionMissionOccupation GetInstance()
		{
			return (RefGuardianExpeditionMissionOccupation)RefData.GetInstance().GetRefTableData("ref_guardian_expedition_mission_occupation");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianExpeditionMissionOccupation_Record record = new RefGuardianExpeditionMissionOccupation_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public static RefGuardianExpeditionMissionOccupation instance
		{
			get { return GetInstance(); }
		}

		/// <summary>
		/// Logs an error and returns null for an unknown row.
		/// </summary>
		public RefGuardianExpeditionMissionOccupation_Record Get(int ref_id)
		{
			RefGuardianExpeditionMissionOccupation_Record record = null;
			if(!_table_data.TryGetValue(ref_id, out record))
			{
				Debug.LogError("can't find ref_guardian_expedition_mission_occupation : " + ref_id);
				return null;
			}
			return record;
		}

		public class RefGuardianExpeditionMissionOccupation_Record : RefDataRecord
		{
			public int		ref_id;
			public int		reward_kind;
			public int		reward_per_hour;

			// 보상 종류 (reward_kind)
			public A.RewardCurrency.CurrencyType reward_type
			{
				get { return (A.RewardCurrency.CurrencyType)reward_kind; }
			}
		}
	}
}
