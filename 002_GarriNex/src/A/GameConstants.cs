using System.Collections.Generic;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The game's constants (the data table ref_const: name to value), e.g. the cash a minute of
	/// waiting costs. GetInstance() is the loaded table.
	/// </summary>
	public sealed class GameConstants : RefDataTable
	{
		public Dictionary<string, aub_Record> _table_data = new Dictionary<string, aub_Record>();

		public static GameConstants GetInstance()
		{
			return (GameConstants)RefData.GetInstance().GetRefTableData("ref_const");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			aub_Record record = new aub_Record();
			_table_data.Add(key, record);
			return record;
		}

		public int GetInt(string name)
		{
			return (int)_table_data[name].value;
		}

		public double GetDouble(string name)
		{
			return _table_data[name].value;
		}

		public class aub_Record : RefDataRecord
		{
			public double value;
		}
	}
}
