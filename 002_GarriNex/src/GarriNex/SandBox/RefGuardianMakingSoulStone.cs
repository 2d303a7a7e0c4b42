using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The pieces a guardian soul stone (an item) needs to make its guardian, keyed by the item's ref id.
	/// </summary>
	public class RefGuardianMakingSoulStone : RefDataTable
	{
		public Dictionary<int, RefGuardianMakingSoulStone_Record> _table_data = new Dictionary<int, RefGuardianMakingSoulStone_Record>();

		public static RefGuardianMakingSoulStone GetInstance()
		{
			return (RefGuardianMakingSoulStone)RefData.GetInstance().GetRefTableData("ref_guardian_making_soul_stone");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuardianMakingSoulStone_Record record = new RefGuardianMakingSoulStone_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Null for an item with no row.
		/// </summary>
		public RefGuardianMakingSoulStone_Record Get(int ref_id)
		{
			RefGuardianMakingSoulStone_Record record = null;
			_table_data.TryGetValue(ref_id, out record);
			return record;
		}

		public class RefGuardianMakingSoulStone_Record : RefDataRecord
		{
			public int ref_id;
			public int guardian_ref_id;
			public int require_count;
		}
	}
}
