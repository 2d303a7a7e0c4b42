/*
 * Routes taps on the quest building's list icons to the quest panel. Every icon shares one
 * handler, and only icons that hold quest data open it.
 */
using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The quest list at the quest building: its icons open the quest panel.
	/// </summary>
	public class UI_QuestList : MonoBehaviour
	{
		private static UI_QuestList _instance;
		public static UI_QuestList instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_QuestList", typeof(GameObject)));
					obj.name = "UI_QuestList";
					_instance = obj.GetComponent<UI_QuestList>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public UI_QuestList_Icon[] icons;

		void InitSingleton()
		{
			foreach (UI_QuestList_Icon icon in icons)
			{
				icon.SetCallback(gameObject, "OnBtnIcon");
			}
		}

		void OnBtnIcon(ButtonControl b)
		{
			// The cast holds because each icon is a ButtonControl registered in InitSingleton;
			// icons whose qmd is null ignore the tap.
			UI_QuestList_Icon icon = (UI_QuestList_Icon)b;
			if (icon.qmd != null)
			{
				UI_Quest.instance.Show(icon);
			}
		}
	}
}
