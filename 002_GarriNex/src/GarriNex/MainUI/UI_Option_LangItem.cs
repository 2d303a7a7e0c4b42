using UnityEngine;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One language of the language board, or its extra entry (every language); a tap hands it
	/// to the screen that holds the board (OnLanguageSelected).
	/// </summary>
	public class UI_Option_LangItem : MonoBehaviour
	{
		public ButtonControl btn;
		public TextLabel txt_name;

		MultiLangType lang_type;
		bool extra_type;

		void Awake()
		{
			btn.SetCallback(gameObject, "OnBtn");
		}

		public void Setup(MultiLangType lang, bool extra)
		{
			lang_type = lang;
			extra_type = extra;
			if (extra)
				txt_name.SetText(MultiLangTable.GetString("GUARDIAN_COMMENT_BOARD_ALL_LANGUAGE"));
			else
				txt_name.SetText(SandBox.RefSysLanguage.GetInstance().GetLanguageName(lang.ToString()));
		}

		public bool IsExtraType()
		{
			return extra_type;
		}

		public MultiLangType GetLangType()
		{
			return lang_type;
		}

		void OnBtn(ButtonControl b)
		{
			SendMessageUpwards("OnLanguageSelected", this);
		}
	}
}
