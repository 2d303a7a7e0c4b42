/*
 * Reference table of guardian point records keyed by a "grade:usage_type" string. StartParse
 * empties the table and MakeNewRecord registers a blank record under each row key. The constructor
 * stores each new instance in the static field, so GetInstance returns the most recently built
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	public class RefGuardianPoint : RefDataTable
	{
		public static RefGuardianPoint instance;

		public Dictionary<string, RefGuardianPoint_Record> _table_data = new Dictionary<string, RefGuardianPoint_Record>();
		public RefGuardianPoint()
		{
			// A later construction overwrites this, and GetInstance returns null until one exists.
			instance = this;
		}


		public override void StartParse()
		{
			_table_data.Clear();
		}
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianPoint_Record record = new RefGuardianPoint_Record();
			// Dictionary.Add throws on a duplicate row key.
			_table_data.Add(key, record);
			return record;
		}

		public static RefGuardianPoint GetInstance()
		{
			return instance;
		}

		public RefGuardianPoint_Record Get(byte _grade,  byte _usage_type)
		{
			RefGuardianPoint_Record record = null;
			// Builds the key format the row keys must match: grade 3 and usage type 1 give "3:1".
			// A missing key returns null.
			string key = ((int)_grade ) + ":" + _usage_type;
			_table_data.TryGetValue(key, out record);
			return record;
		}

		public class RefGuardianPoint_Record : RefDataRecord
		{
			public sec_byte grade; //등급
			public sec_byte usage_type; //용도 1: 레벨업용 2:강화용
			public sec_int guardian_point; //지급 또는 요구 보급포인트량
		}
	}
}
