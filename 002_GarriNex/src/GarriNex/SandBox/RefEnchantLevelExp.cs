using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The enchant exp an item needs in all to reach each enchant level, keyed by the level (the
	/// item's GetEnhanceRefId / GetLimitLevel).
	/// </summary>
	public class RefEnchantLevelExp : RefDataTable
	{
		public Dictionary<int, RefEnchantLevelExp_Record> _table_data = new Dictionary<int, RefEnchantLevelExp_Record>();

		public RefEnchantLevelExp() : base()
		{
		}

		public static RefEnchantLevelExp GetInstance()
		{
			return (RefEnchantLevelExp)RefData.GetInstance().GetRefTableData("ref_enchant_level_exp");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefEnchantLevelExp_Record record = new RefEnchantLevelExp_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public class RefEnchantLevelExp_Record : RefDataRecord
		{
			public int ref_id;
			public long exp;
		}
	}
}
