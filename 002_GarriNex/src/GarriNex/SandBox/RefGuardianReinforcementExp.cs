using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// How much a material guardian of a grade (its stars) weighs in an enchant's exp, keyed by
	/// the grade.
	/// </summary>
	public class RefGuardianReinforcementExp : RefDataTable
	{
		public Dictionary<int, RefGuardianReinforcementExp_Record> _table_data = new Dictionary<int, RefGuardianReinforcementExp_Record>();

		public static RefGuardianReinforcementExp GetInstance()
		{
			return (RefGuardianReinforcementExp)RefData.GetInstance().GetRefTableData("ref_guardian_reinforcement_exp");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianReinforcementExp_Record record = new RefGuardianReinforcementExp_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Null for a grade with no row.
		/// </summary>
		public RefGuardianReinforcementExp_Record Get(int star_grade)
		{
			RefGuardianReinforcementExp_Record record = null;
			_table_data.TryGetValue(star_grade, out record);
			return record;
		}

		public class RefGuardianReinforcementExp_Record : RefDataRecord
		{
			public int star_grade;
			public double evolution_material_exp_factor;
		}
	}
}
