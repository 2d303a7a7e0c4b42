using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The main quests, keyed by quest ref id, each with its sub goals (RefQuestSub) linked after
	/// loading.
	/// </summary>
	public class RefQuestMain : RefDataTable
	{
		public Dictionary<int, RefQuestMain_Record> _table_data = new Dictionary<int, RefQuestMain_Record>();

		public RefQuestMain() : base()
		{
		}

		public static RefQuestMain GetInstance()
		{
			return (RefQuestMain)RefData.GetInstance().GetRefTableData("ref_quest_main");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefQuestMain_Record record = new RefQuestMain_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Each quest gets its sub goals, in the sub table's order.
		/// </summary>
		public override void PostLinkDatas()
		{
			RefQuestSub subs = (RefQuestSub)RefData.GetInstance().GetRefTableData("ref_quest_sub");
			foreach(RefQuestMain_Record record in _table_data.Values)
			{
				List<RefQuestSub.RefQuestSub_Record> list = new List<RefQuestSub.RefQuestSub_Record>();
				foreach(RefQuestSub.RefQuestSub_Record sub in subs._table_data.Values)
				{
					if(sub.assoc_quest_ref_id == record.quest_ref_id)
					{
						list.Add(sub);
					}
				}
				record._sub_list = list.ToArray();
			}
		}

		/// <summary>
		/// Logs an error and returns null for an unknown quest.
		/// </summary>
		public RefQuestMain_Record Get(int quest_ref_id)
		{
			RefQuestMain_Record record = null;
			if(!_table_data.TryGetValue(quest_ref_id, out record))
			{
				Debug.LogError("can't find ref quest main : " + quest_ref_id);
				return null;
			}
			return record;
		}

		public class RefQuestMain_Record : RefDataRecord
		{
			public int		quest_ref_id;
			public int		quest_order;
			public int		name_text_id;
			public int		desc_text_id;

			public RefQuestSub.RefQuestSub_Record[] _sub_list;
		}
	}
}
