using System.Collections.Generic;
using UnityEngine;

namespace GarriNex.SandBox
{
	/// <summary>
	/// Names and descriptions of the game's things (maps, seasons, items, NPCs, ...), keyed by the
	/// thing's ref id.
	/// </summary>
	public class RefGameText : RefDataTable
	{
		public Dictionary<int, RefGameText_Record> _table_data = new Dictionary<int, RefGameText_Record>();

		public RefGameText() : base()
		{
		}

		public static RefGameText GetInstance()
		{
			return (RefGameText)RefData.GetInstance().GetRefTableData("ref_game_text");
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefGameText_Record record = new RefGameText_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		/// <summary>
		/// Logs an error and returns null for an unknown id.
		/// </summary>
		public RefGameText_Record Get(int ref_id)
		{
			RefGameText_Record record = null;
			if(!_table_data.TryGetValue(ref_id, out record))
			{
				Debug.LogError("can't find game text : " + ref_id);
				return null;
			}
			return record;
		}

		/// <summary>
		/// The id itself as text when the table has no such row.
		/// </summary>
		public static string GetName(int ref_id)
		{
			RefGameText_Record record = GetInstance().Get(ref_id);
			if(record == null)
			{
				return ref_id.ToString();
			}
			return record.name;
		}

		/// <summary>
		/// With args, the description is a format. The id itself as text when the table has no
		/// such row.
		/// </summary>
		public static string GetDesc(int ref_id, params object[] args)
		{
			RefGameText_Record record = GetInstance().Get(ref_id);
			if(record == null)
			{
				return ref_id.ToString();
			}
			if(args == null || args.Length == 0)
			{
				return record.desc;
			}
			return string.Format(record.desc, args);
		}

		/// <summary>
		/// The description of a skill of that level as text blocks: the text in text_tag's colour,
		/// each parameter ({0}, {1}, ...) in value_tag's (tags are "^" and a palette code). The id
		/// itself as text when the table has no such row.
		/// </summary>
		public static TelteLor.UI.TextLabel.TextBlock[] GetDesc_TextBlock(int ref_id, int level, string text_tag, string value_tag, object[] args)
		{
			RefGameText_Record record = GetInstance().Get(ref_id);
			string desc = record != null ? record.desc : ref_id.ToString();
			if(args != null && args.Length > 0)
			{
				object[] marked = new object[args.Length];
				for(int i = 0; i < args.Length; i++)
				{
					marked[i] = value_tag + args[i] + text_tag;
				}
				desc = string.Format(desc, marked);
			}
			return TelteLor.UI.TextLabel.MakeTextBlocks(text_tag + desc);
		}

		/// <summary>
		/// The description's lines (a script or a talk); null when the table has no such row.
		/// </summary>
		public static string[] GetDescLines(int ref_id)
		{
			RefGameText_Record record = null;
			if(ref_id == 0 || !GetInstance()._table_data.TryGetValue(ref_id, out record))
			{
				return null;
			}
			return record.desc.Split('\n');
		}

		public class RefGameText_Record : RefDataRecord
		{
			public int		ref_id;
			public string	name;
			public string	desc;
		}
	}
}
