/*
 * Keeps a TextLabel showing the localized string for text_id. It refreshes only when text_id or
 * MultiLangTable.revision_id has changed since the last successful update. While the table
 * instance is missing or the label's revision id is negative, nothing is recorded, so the update
 * is retried every frame.
 */
using UnityEngine;

namespace TelteLor.UI
{
	[RequireComponent(typeof(TextLabel))]
	public class MultiLangTextLabel : MonoBehaviour
	{
		private TextLabel label;
		public string text_id;

		private string last_text_id;
		private int lang_revision_id = -1;
		private void Init()
		{
			label = gameObject.GetComponent(typeof(TextLabel)) as TextLabel;
			// maybe customshader
			if (label == null) {
				label = GetComponent(typeof(TextLabel_CustomShader)) as TextLabel;
			}
		}
		void Awake()
		{
			// Awake overwrites any tag set in the editor.
			gameObject.tag = "MultiLanguage";
			Init();
			
			lang_revision_id = -1;
		}

		// 元々のLanguageに最初から存在しなかった場合、起動時に最初に更新されないので。
		public void RefreshMultiLanguage(){
			Update();
		}

		void Update()		// 実行順にトラブルがおきた
		{
			// The cached revision starts at −1, so the first Update with a table present always
			// writes the text.
			if (last_text_id == text_id && lang_revision_id == MultiLangTable.revision_id) {
				return;
			}
			// suspend
			if (MultiLangTable.instance != null) {
				UpdateText();
			}
		}

		void UpdateText()
		{
			if (label.GetRevisionID() < 0) {
				return;
			}
			
			label.SetText(MultiLangTable.GetString(text_id));
			last_text_id = text_id;
			lang_revision_id = MultiLangTable.revision_id;
		}
	}
}
