using System;
using UnityEngine;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The languages to choose from, one item each in MultiLangType's order, after the extra
	/// entry for every language when it is added; the items left over are hidden.
	/// </summary>
	public class UI_Option_LangBoard : MonoBehaviour
	{
		public UI_Option_LangItem[] items;

		bool extra_all;

		public void AddExtraAllLanguage()
		{
			extra_all = true;
		}

		public void Setup()
		{
			int n = 0;
			if (extra_all && n < items.Length)
				items[n++].Setup(MultiLangType.KOREAN, true);
			foreach (MultiLangType lang in Enum.GetValues(typeof(MultiLangType)))
			{
				if (n < items.Length)
					items[n++].Setup(lang, false);
			}
			for (int i = 0; i < items.Length; i++)
				items[i].gameObject.SetActive(i < n);
		}
	}
}
