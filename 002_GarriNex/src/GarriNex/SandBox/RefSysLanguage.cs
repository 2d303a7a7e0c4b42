using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The languages a comment can be written in: each language's code and its name in itself,
	/// keyed by the language's name in MultiLangType.
	/// </summary>
	public class RefSysLanguage : RefDataTable
	{
		public Dictionary<string, RefSysLanguage_Record> _table_data = new Dictionary<string, RefSysLanguage_Record>();

		public static RefSysLanguage GetInstance()
		{
			return (RefSysLanguage)RefData.GetInstance().GetRefTableData("ref_sys_language");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefSysLanguage_Record record = new RefSysLanguage_Record();
			_table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// The name of a language given by its MultiLangType name or its code; the text itself for
		/// one the table doesn't hold.
		/// </summary>
		public string GetLanguageName(string lang)
		{
			foreach (KeyValuePair<string, RefSysLanguage_Record> row in _table_data)
			{
				if (row.Key == lang || row.Value.code == lang)
					return row.Value.name;
			}
			return lang;
		}

		public class RefSysLanguage_Record : RefDataRecord
		{
			public string code;
			public string name;
		}
	}
}
