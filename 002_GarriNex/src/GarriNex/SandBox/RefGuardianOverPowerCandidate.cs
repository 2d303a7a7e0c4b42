using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The over-power guardian vote's seasons: the evolution groups a season's vote runs over and
	/// how many of them are chosen, keyed by the season's ref id.
	/// </summary>
	public class RefGuardianOverPowerCandidate : RefDataTable
	{
		public Dictionary<int, RefGuardianOverPowerCandidate_Record> _table_data = new Dictionary<int, RefGuardianOverPowerCandidate_Record>();

		public static RefGuardianOverPowerCandidate GetInstance()
		{
			return (RefGuardianOverPowerCandidate)RefData.GetInstance().GetRefTableData("ref_guardian_over_power_candidate");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianOverPowerCandidate_Record record = new RefGuardianOverPowerCandidate_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public RefGuardianOverPowerCandidate_Record Get(int ref_id)
		{
			RefGuardianOverPowerCandidate_Record record = null;
			_table_data.TryGetValue(ref_id, out record);
			return record;
		}

		/// <summary>
		/// The season's candidate columns in order, empty ones (0) included; null for an unknown
		/// season.
		/// </summary>
		public List<int> GetEvolutionGroupIdsByVote(int ref_id)
		{
			RefGuardianOverPowerCandidate_Record record = Get(ref_id);
			if(record == null)
			{
				return null;
			}
			return new List<int> { record.candidate_1, record.candidate_2, record.candidate_3, record.candidate_4, record.candidate_5, record.candidate_6 };
		}

		public class RefGuardianOverPowerCandidate_Record : RefDataRecord
		{
			public int ref_id;
			public int max_order;		// 선정되는 가디언 수
			public int candidate_1;		// 후보 진화 그룹
			public int candidate_2;
			public int candidate_3;
			public int candidate_4;
			public int candidate_5;
			public int candidate_6;
			public int over_power_stat_ref_id;	// 선정된 가디언의 능력 (game text: 한 줄에 하나)
		}
	}
}
