/*
 * Reference table of rune grade costs keyed by a grade byte parsed from each row key. StartParse
 * empties it, MakeNewRecord registers a blank record per key, and Get looks a record up by grade.
 * The instance comes from the RefData registry by table name.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	public class RefRuneGradeInfoV1 : RefDataTable
	{
		public Dictionary<byte, RefRuneGradeInfoV1_Record> table_data = new Dictionary<byte, RefRuneGradeInfoV1_Record>();

		public RefRuneGradeInfoV1() : base()
		{
		}

		public static RefRuneGradeInfoV1 GetInstance()
		{
			return (RefRuneGradeInfoV1)RefData.GetInstance().GetRefTableData("ref_rune_grade_info_v1");
		}

		public override void StartParse()
		{
			table_data.Clear();
		}
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefRuneGradeInfoV1_Record record = new RefRuneGradeInfoV1_Record();
			// byte.Parse accepts only 0 to 255 and throws otherwise; Add throws on a duplicate
			// grade.
			table_data.Add(byte.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Returns null when no row has this grade.
		/// </summary>
		public RefRuneGradeInfoV1_Record Get(byte grade)
		{
			RefRuneGradeInfoV1_Record record = null;
			table_data.TryGetValue(grade, out record);
			return record;
		}

		public class RefRuneGradeInfoV1_Record : RefDataRecord
		{
			public sec_byte grade;
			public sec_long enchant_cost;
			public sec_long unequip_cost;
		}
	}
}
