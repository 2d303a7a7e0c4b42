using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The guild buffs: each its kind (buff_type, eGuildBuffType), what it applies to
	/// (buff_target: a map type, 0 for none) and its value (attr_param1).
	/// </summary>
	public class RefGuildBuff : RefDataTable
	{
		public Dictionary<int, RefGuildBuff_Record> _table_data = new Dictionary<int, RefGuildBuff_Record>();

		public static RefGuildBuff GetInstance()
		{
			return (RefGuildBuff)RefData.GetInstance().GetRefTableData("ref_guild_buff");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGuildBuff_Record record = new RefGuildBuff_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public RefGuildBuff_Record Get(int ref_id)
		{
			RefGuildBuff_Record record;
			_table_data.TryGetValue(ref_id, out record);
			return record;
		}

		public class RefGuildBuff_Record : RefDataRecord
		{
			public int ref_id;
			public int buff_type;
			public int buff_target;
			public int attr_param1;
		}
	}
}
