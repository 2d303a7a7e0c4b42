using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// Named constants of the game's rules, kept as text.
	/// </summary>
	public class RefConstant : RefDataTable
	{
		public Dictionary<string, RefConstant_Record> _table_data = new Dictionary<string, RefConstant_Record>();

		public static RefConstant GetInstance()
		{
			return (RefConstant)RefData.GetInstance().GetRefTableData("ref_constant");
		}

		/// <summary>
		/// The constants as the guardian popups name them (StaticInfo.GetInfo()).
		/// </summary>
		public static RefConstant GetInfo()
		{
			return GetInstance();
		}

		public long Get(string key)
		{
			return (long)GetDouble(key);
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefConstant_Record record = new RefConstant_Record();
			_table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// 0, with an error, for an unknown key.
		/// </summary>
		public double GetDouble(string key)
		{
			RefConstant_Record record = null;
			if(!_table_data.TryGetValue(key, out record))
			{
				Debug.LogError("can't find constant : " + key);
				return 0;
			}
			return double.Parse(record.value, CultureInfo.InvariantCulture);
		}

		public int GetInt(string key)
		{
			return (int)GetDouble(key);
		}

		public float GetFloat(string key)
		{
			return (float)GetDouble(key);
		}

		public class RefConstant_Record : RefDataRecord
		{
			public string key;
			public string value;
		}
	}
}
