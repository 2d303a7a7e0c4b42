/*
 * Reference table of mercenary NPC speech records keyed by their raw row key string. The instance
 * is fetched from the RefData registry by table name rather than kept in a static field. After
 * linking it only logs its records, and Gets hands out every record.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.SandBox
{
	public class RefMercenaryNpcSpeech : RefDataTable
	{
		private Dictionary<string, RefMercenaryNpcSpeech_Record> table_data = new Dictionary<string, RefMercenaryNpcSpeech_Record>();

		public static RefMercenaryNpcSpeech GetInstance()
		{
			// The cast throws if the table registered under this name is of another type.
			return (RefMercenaryNpcSpeech)RefData.GetInstance().GetRefTableData("ref_mercenary_npc_speech");
		}

		public override void StartParse()
		{
			table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			var record = new RefMercenaryNpcSpeech_Record();
			table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// Only logs each record's type and speech code as a warning; it builds no index.
		/// </summary>
		public override void PostLinkDatas2()
		{
			foreach (var x in table_data.Values)
			{
				Debug.LogWarning("RefMercenaryNpcSpeech : " + x.type + ":" + x.speech_code);
			}
		}

		/// <summary>
		/// Copies the values into a new array; order follows dictionary enumeration, not type or
		/// npcid.
		/// </summary>
		public RefMercenaryNpcSpeech_Record[] Gets()
		{
			List<RefMercenaryNpcSpeech_Record> rslt = new List<RefMercenaryNpcSpeech_Record>();
			rslt.AddRange(table_data.Values);
			return rslt.ToArray();
		}

		public class RefMercenaryNpcSpeech_Record : RefDataRecord
		{
			public int  type;    //타입
			public int npcid;
			public int count;
			public int cycle;
			public string npc_icon;
			public string  speech_code;    //말풍선 코드
		}

	}
}
