using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The gold a guardian's enchant costs, keyed by the enchant grade it reaches.
	/// </summary>
	public class RefGuardianEnchant : RefDataTable
	{
		public Dictionary<int, RefGuardianEnchant_Record> _table_data = new Dictionary<int, RefGuardianEnchant_Record>();

		public static RefGuardianEnchant GetInstance()
		{
			return (RefGuardianEnchant)RefData.GetInstance().GetRefTableData("ref_guardian_enchant");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianEnchant_Record record = new RefGuardianEnchant_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Null for a grade with no row.
		/// </summary>
		public RefGuardianEnchant_Record Get(int enchant_grade)
		{
			RefGuardianEnchant_Record record = null;
			_table_data.TryGetValue(enchant_grade, out record);
			return record;
		}

		public class RefGuardianEnchant_Record : RefDataRecord
		{
			public int enchant_grade;
			public int gold;
		}
	}
}
