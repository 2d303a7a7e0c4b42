using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The pieces an evolving material (an item) needs to be made, keyed by the item's ref id.
	/// </summary>
	public class RefGuardianMakingEvolvingMaterial : RefDataTable
	{
		public Dictionary<int, RefGuardianMakingEvolvingMaterial_Record> _table_data = new Dictionary<int, RefGuardianMakingEvolvingMaterial_Record>();

		public static RefGuardianMakingEvolvingMaterial GetInstance()
		{
			return (RefGuardianMakingEvolvingMaterial)RefData.GetInstance().GetRefTableData("ref_guardian_making_evolving_material");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianMakingEvolvingMaterial_Record record = new RefGuardianMakingEvolvingMaterial_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Null for an item with no row.
		/// </summary>
		public RefGuardianMakingEvolvingMaterial_Record Get(int ref_id)
		{
			RefGuardianMakingEvolvingMaterial_Record record = null;
			_table_data.TryGetValue(ref_id, out record);
			return record;
		}

		public class RefGuardianMakingEvolvingMaterial_Record : RefDataRecord
		{
			public int ref_id;
			public int result_item_ref_id;
			public int require_count;
		}
	}
}
