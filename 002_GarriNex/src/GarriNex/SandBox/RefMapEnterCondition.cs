using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// What a map asks of the deck that enters it, by condition type: 2 the guardians' grades
	/// allowed, 3 their types allowed, 5 the cost cap of one guardian, 7 the deck's cost budget
	/// (values a comma list).
	/// </summary>
	public class RefMapEnterCondition : RefDataTable
	{
		public Dictionary<int, RefMapEnterCondition_Record> _table_data = new Dictionary<int, RefMapEnterCondition_Record>();

		public static RefMapEnterCondition GetInstance()
		{
			return (RefMapEnterCondition)RefData.GetInstance().GetRefTableData("ref_map_enter_condition");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefMapEnterCondition_Record record = new RefMapEnterCondition_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The values of the map's condition of that type; null when it has none.
		/// </summary>
		public List<int> GetCondition(int map_ref_id, int condition_type)
		{
			foreach (RefMapEnterCondition_Record r in _table_data.Values)
			{
				if (r.map_ref_id == map_ref_id && r.condition_type == condition_type)
				{
					List<int> values = new List<int>();
					foreach (string v in r.condition_value.Split(','))
						values.Add(int.Parse(v));
					return values;
				}
			}
			return null;
		}

		public class RefMapEnterCondition_Record : RefDataRecord
		{
			public int map_ref_id;
			public int condition_type;
			public string condition_value;
		}
	}
}
