using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The materials of the guardian recipes, a row each: the recipe, the material's kind and ref
	/// id, and how many.
	/// </summary>
	public class RefGuardianRecipeMaterial : RefDataTable
	{
		public Dictionary<string, RefGuardianRecipeMaterial_Record> _table_data = new Dictionary<string, RefGuardianRecipeMaterial_Record>();

		public static RefGuardianRecipeMaterial GetInstance()
		{
			return (RefGuardianRecipeMaterial)RefData.GetInstance().GetRefTableData("ref_guardian_recipe_material");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianRecipeMaterial_Record record = new RefGuardianRecipeMaterial_Record();
			_table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// The recipe's materials in the table's order; empty for a recipe with none.
		/// </summary>
		public static List<RefGuardianRecipeMaterial_Record> GetGuardianRecipeMaterials(int recipe_ref_id)
		{
			List<RefGuardianRecipeMaterial_Record> list = new List<RefGuardianRecipeMaterial_Record>();
			foreach(RefGuardianRecipeMaterial_Record record in GetInstance()._table_data.Values)
			{
				if(record.recipe_ref_id == recipe_ref_id)
				{
					list.Add(record);
				}
			}
			return list;
		}

		public class RefGuardianRecipeMaterial_Record : RefDataRecord
		{
			public int recipe_ref_id;
			public int material_type;		// 300: 조각 (material_ref_id), 그 밖: 정수 (등급 * 100 + 정수 종류)
			public int material_ref_id;
			public int material_count;
		}
	}
}
