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
				string[] scripts = RefGameText.GetDescLines(record.script_text_id);
				record._scripts = scripts != null ? scripts : new string[0];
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
			public int		script_text_id;	// 필드에서 보여 주는 퀘스트 대본

			public RefQuestSub.RefQuestSub_Record[] _sub_list;
			public string[] _scripts;

			/// <summary>
			/// The field's older name (AVJ_QuestSeriesMapData): the main quest with a goal on the
			/// map, first in the quests' order; null when no quest is on it.
			/// </summary>
			public static RefQuestMain_Record getQuestSeriesMapDataByMapId(int map_ref_id)
			{
				RefQuestMain_Record found = null;
				foreach(RefQuestMain_Record record in GetInstance()._table_data.Values)
				{
					foreach(RefQuestSub.RefQuestSub_Record sub in record._sub_list)
					{
						if(sub.assoc_map_ref_id == map_ref_id && (found == null || record.quest_order < found.quest_order))
						{
							found = record;
						}
					}
				}
				return found;
			}

			/// <summary>
			/// Where the map comes in the quest series: the quest's order.
			/// </summary>
			public int GetOpenLevel()
			{
				return quest_order;
			}
		}
	}
}
