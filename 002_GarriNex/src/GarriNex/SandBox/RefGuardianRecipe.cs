using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The recipes that make a guardian: the guardian made and the gold it costs, keyed by the
	/// recipe's ref id. Their materials are in RefGuardianRecipeMaterial.
	/// </summary>
	public class RefGuardianRecipe : RefDataTable
	{
		public Dictionary<int, RefGuardianRecipe_Record> _table_data = new Dictionary<int, RefGuardianRecipe_Record>();

		public static RefGuardianRecipe GetInstance()
		{
			return (RefGuardianRecipe)RefData.GetInstance().GetRefTableData("ref_guardian_recipe");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianRecipe_Record record = new RefGuardianRecipe_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public static List<RefGuardianRecipe_Record> GetAllGuardianRecipes()
		{
			return new List<RefGuardianRecipe_Record>(GetInstance()._table_data.Values);
		}

		public class RefGuardianRecipe_Record : RefDataRecord
		{
			public int ref_id;
			public int target_guardian_ref_id;	// 만들어지는 가디언
			public int gold;
		}
	}
}
