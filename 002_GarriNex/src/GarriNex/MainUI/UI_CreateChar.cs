using System;
using UnityEngine;
using TelteLor.UI;
using GarriNex.Popup;

namespace GarriNex.MainUI
{
	/// <summary>
	/// Character creation: a model and a button per class (1-based, in class order); a tap asks
	/// the name of a character of that class.
	/// </summary>
	public class UI_CreateChar : MonoBehaviour
	{
		private static UI_CreateChar _instance;
		public static UI_CreateChar instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_CreateChar", typeof(GameObject)));
					obj.name = "UI_CreateChar";
					_instance = obj.GetComponent<UI_CreateChar>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public ButtonControl[] btn_chars;
		public CreateCharModel[] char_models;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			foreach (ButtonControl b in btn_chars)
			{
				b.SetCallback(gameObject, "OnBtnChar");
			}
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		void OnBtnChar(ButtonControl b)
		{
			UI_Popup_CreateChar.instance.Show(0, Array.IndexOf(btn_chars, b) + 1, "", 0);
		}
	}
}
