using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace TelteLor.UI
{
	/// <summary>
	/// The game's strings in every language, read from MultiLangTable.json: per language its code,
	/// an optional font (a Resources path) and the strings by key. Starts in the device language.
	/// </summary>
	public class MultiLangTable
	{
		static MultiLangTable _instance;

		/// <summary>
		/// Bumped on every language change, so labels know to fetch their text again.
		/// </summary>
		public static int revision_id = 0;

		public MultiLangType cur_language = MultiLangType.KOREAN;

		JsonDic table;
		Dictionary<MultiLangType, Font> lang_fonts = new Dictionary<MultiLangType, Font>();
		/// <summary>
		/// A language font given out by RenewFont, to the font it replaced.
		/// </summary>
		Dictionary<Font, Font> org_fonts = new Dictionary<Font, Font>();

		public static MultiLangTable instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new MultiLangTable();
					_instance.Load(Path.Combine(Application.dataPath, "TelteLor/MultiLangTable.json"));
				}
				return _instance;
			}
		}

		void Load(string path)
		{
			table = Json.Deserialize(File.ReadAllText(path)) as JsonDic;
			MultiLangType device_lang;
			if(Enum.TryParse(Application.systemLanguage.ToString().ToUpperInvariant(), out device_lang) && table.ContainsKey(device_lang.ToString()))
				cur_language = device_lang;
		}

		JsonDic GetStrings()
		{
			return table.GetDic(cur_language.ToString()).GetDic("strings");
		}

		/// <summary>
		/// The key itself when the table has no such string. With args, the string is a format.
		/// </summary>
		public static string GetString(string key, params object[] args)
		{
			object str;
			if(key == null || instance.GetStrings().TryGetValue(key, out str) == false)
				return key;
			if(args == null || args.Length == 0)
				return (string)str;
			return string.Format((string)str, args);
		}

		public static bool HasString(string key)
		{
			return key != null && instance.GetStrings().ContainsKey(key);
		}

		public void SetLanguage(MultiLangType lang)
		{
			if(table.ContainsKey(lang.ToString()) == false)
			{
				Debug.LogError("no language in the string table : " + lang);
				return;
			}
			cur_language = lang;
			revision_id++;
		}

		public string GetLanguageCode()
		{
			return table.GetDic(cur_language.ToString()).GetString("code");
		}

		public static MultiLangType GetCurLanguage()
		{
			return instance.cur_language;
		}

		public static int GetCurLanguageIndex()
		{
			return (int)instance.cur_language;
		}

		/// <summary>
		/// The current language's font in place of the given one; the font it first replaced when
		/// the language names none.
		/// </summary>
		public static Font RenewFont(Font font)
		{
			MultiLangTable t = instance;
			Font org;
			if(font != null && t.org_fonts.TryGetValue(font, out org))
				font = org;

			Font lang_font;
			if(t.lang_fonts.TryGetValue(t.cur_language, out lang_font) == false)
			{
				string path = t.table.GetDic(t.cur_language.ToString()).GetString("font");
				lang_font = string.IsNullOrEmpty(path) ? null : Resources.Load<Font>(path);
				t.lang_fonts[t.cur_language] = lang_font;
			}
			if(lang_font == null)
				return font;
			t.org_fonts[lang_font] = font;
			return lang_font;
		}
	}
}
