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

		/// <summary>
		/// A skill's description as text blocks: each of its figures (the skill's at its level)
		/// set in the description between the value mark and the end mark (the text's colours).
		/// </summary>
		public static TelteLor.UI.TextLabel.TextBlock[] GetDesc_TextBlock(int ref_id, int level, string value_mark, string end_mark, object[] desc_params)
		{
			object[] args = new object[desc_params.Length];
			for(int i = 0; i < desc_params.Length; ++i)
			{
				args[i] = value_mark + desc_params[i] + end_mark;
			}
			return TelteLor.UI.TextLabel.MakeTextBlocks(GetDesc(ref_id, args), false);
		}

		public class RefGameText_Record : RefDataRecord
		{
			public int		ref_id;
			public string	name;
			public string	desc;
		}
	}
}
