using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// What a mission shows of its rewards before the claim: a reward group (REWARD_TYPE_MISSION,
	/// its ref_id the group) or a hidden reward (REWARD_TYPE_UNKNOWNITEM).
	/// </summary>
	public class RefGuardianExpeditionMissionRewardSynopsis : RefDataTable
	{
		public Dictionary<int, RefGuardianExpeditionMissionRewardSynopsis_Record> _table_data = new Dictionary<int, RefGuardianExpeditionMissionRewardSynopsis_Record>();

		public RefGuardianExpeditionMissionRewardSynopsis() : base()
		{
		}

		public static RefGuardianExpeditionMissionRewardSynopsis GetInstance()
		{
			return (RefGuardianExpeditionMissionRewardSynopsis)RefData.GetInstance().GetRefTableData("ref_guardian_expedition_mission_reward_synopsis");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianExpeditionMissionRewardSynopsis_Record record = new RefGuardianExpeditionMissionRewardSynopsis_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The mission's rows, in table order.
		/// </summary>
		public List<RefGuardianExpeditionMissionRewardSynopsis_Record> Get(int mission_ref_id)
		{
			List<RefGuardianExpeditionMissionRewardSynopsis_Record> list = new List<RefGuardianExpeditionMissionRewardSynopsis_Record>();
			foreach(RefGuardianExpeditionMissionRewardSynopsis_Record record in _table_data.Values)
			{
				if(record.mission_ref_id == mission_ref_id)
				{
					list.Add(record);
				}
			}
			return list;
		}

		public class RefGuardianExpeditionMissionRewardSynopsis_Record : RefDataRecord
		{
			public int		ref_id;
			public int		mission_ref_id;
			public int		type;
		}
	}
}
