using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// Named rates (multipliers), e.g. a guardian's ability at an enchant grade
	/// ("gdn_reinforce{grade}").
	/// </summary>
	public class RefRate : RefDataTable
	{
		public Dictionary<string, RefRate_Record> _table_data = new Dictionary<string, RefRate_Record>();

		public static RefRate GetInstance()
		{
			return (RefRate)RefData.GetInstance().GetRefTableData("ref_rate");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefRate_Record record = new RefRate_Record();
			_table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// 1 (no change), with an error, for an unknown key.
		/// </summary>
		public double Get(string key)
		{
			RefRate_Record record = null;
			if(!_table_data.TryGetValue(key, out record))
			{
				Debug.LogError("can't find rate : " + key);
				return 1.0;
			}
			return record.rate;
		}

		public class RefRate_Record : RefDataRecord
		{
			public string key;
			public double rate;
		}
	}
}
