/*
 * Holds the ref_guardian_grade_info rows keyed by grade and looks one up directly. GetInstance
 * returns null until RefData has loaded the table.
 */
using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// What a guardian's grade (its stars) allows, keyed by the grade.
	/// </summary>
	public class RefGuardianGradeInfo : RefDataTable
	{
		public Dictionary<byte, RefGuardianGradeInfo_Record> _table_data = new Dictionary<byte, RefGuardianGradeInfo_Record>();

		public static RefGuardianGradeInfo GetInstance()
		{
			return (RefGuardianGradeInfo)RefData.GetInstance().GetRefTableData("ref_guardian_grade_info");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianGradeInfo_Record record = new RefGuardianGradeInfo_Record();
			// byte.Parse accepts only 0 to 255, so a larger or non-numeric key throws and the
			// whole table is dropped.
			_table_data.Add(byte.Parse(key), record);
			return record;
		}

		public RefGuardianGradeInfo_Record Get(byte grade)
		{
			RefGuardianGradeInfo_Record record = null;
			// TryGetValue leaves record null for a grade with no row, so callers get null rather
			// than an exception.
			_table_data.TryGetValue(grade, out record);
			return record;
		}

		public class RefGuardianGradeInfo_Record : RefDataRecord
		{
			public byte grade;
			public int max_level;	// 최대 레벨
		}
	}
}
