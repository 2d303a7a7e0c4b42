using UnityEngine;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The contents guide: a screen's help opens it straight at its page, by the content (type),
	/// its topic (sort), the page and the page's part (none: 0); the texts are the string table's
	/// CONTENTS_GUIDE_&lt;type&gt;_&lt;sort&gt; (title) and _&lt;page&gt;[_&lt;part&gt;] (text).
	/// </summary>
	public class UI_ContentsGuide : PopupPanel
	{
		static UI_ContentsGuide _instance;
		public static UI_ContentsGuide instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_ContentsGuide", typeof(GameObject)));
					obj.name = "UI_ContentsGuide";
					_instance = obj.GetComponent<UI_ContentsGuide>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_title;
		public TextLabel txt_desc;
		public ButtonControl btn_close;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void ShowDirectGuide(int type, int sort, int page, int part = 0)
		{
			string key = string.Format("CONTENTS_GUIDE_{0}_{1}", type, sort);
			txt_title.SetText(MultiLangTable.GetString(key));
			txt_desc.SetText(MultiLangTable.GetString(key + "_" + page + (part > 0 ? "_" + part : string.Empty)));
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				InputModule.LayerUp();
				BaseControl.SetInputLayer(transform, InputModule.layer);
			}
			FadeIn();
		}

		void OnBtnClose(ButtonControl b)
		{
			InputModule.LayerDown();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
				gameObject.SetActive(false);
		}
	}
}
