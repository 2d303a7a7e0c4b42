using GarriNex.SandBox;

namespace GarriNex.Field
{
	/// <summary>
	/// The base parameters of the battle by name (ref_base_param): the challenge's kill point and
	/// last attack bonus rates.
	/// </summary>
	public class AMU_BaseParam : RefDataTable
	{
		public class AMU_BaseParam_Record : RefDataRecord
		{
			public string name;
			public float value;
		}

		public System.Collections.Generic.Dictionary<string, AMU_BaseParam_Record> _table_data = new System.Collections.Generic.Dictionary<string, AMU_BaseParam_Record>();

		public static AMU_BaseParam GetInstance()
		{
			return (AMU_BaseParam)RefData.GetInstance().GetRefTableData("ref_base_param");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			AMU_BaseParam_Record record = new AMU_BaseParam_Record();
			_table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// The parameter's value, 0 when the table has none.
		/// </summary>
		public float GetSkillEffect(string name)
		{
			AMU_BaseParam_Record r;
			if (!_table_data.TryGetValue(name, out r))
			{
				return 0f;
			}
			return r.value;
		}
	}
}
