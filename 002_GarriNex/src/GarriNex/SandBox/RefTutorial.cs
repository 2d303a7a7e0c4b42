using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The tutorial: its actors, each a row naming the scene change (start_hint, a SceneChangeHint
	/// name) that starts its part, its place in that part, the actor class with its constructor
	/// arguments, and the id of its first text.
	/// </summary>
	public class RefTutorial : RefDataTable
	{
		public Dictionary<int, RefTutorial_Record> _table_data = new Dictionary<int, RefTutorial_Record>();

		public RefTutorial() : base()
		{
		}

		public static RefTutorial GetInstance()
		{
			return (RefTutorial)RefData.GetInstance().GetRefTableData("ref_tutorial");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefTutorial_Record record = new RefTutorial_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// The actors of the part the scene change starts, by order.
		/// </summary>
		public List<RefTutorial_Record> GetByStartHint(SceneChangeHint hint)
		{
			List<RefTutorial_Record> list = new List<RefTutorial_Record>();
			foreach(RefTutorial_Record record in _table_data.Values)
			{
				if(record.start_hint == hint.ToString())
				{
					list.Add(record);
				}
			}
			list.Sort((a, b) => a.order.CompareTo(b.order));
			return list;
		}

		public class RefTutorial_Record : RefDataRecord
		{
			public int		ref_id;
			public string	start_hint;
			public int		order;
			public string	actor;
			public string	actor_args;
			public int		string_ui_id;
		}
	}
}
