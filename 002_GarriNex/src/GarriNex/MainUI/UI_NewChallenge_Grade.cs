using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The challenge's grades (the lobby's rank reward button): each grade's best score and the
	/// rewards its first reach gives (one row each, made from item_source), the user's grade
	/// marked. A tutorial actor waiting on it hears when it opened.
	/// </summary>
	public class UI_NewChallenge_Grade : PopupPanel
	{
		private static UI_NewChallenge_Grade _instance;
		public static UI_NewChallenge_Grade instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_NewChallenge_Grade", typeof(GameObject)));
					obj.name = "UI_NewChallenge_Grade";
					_instance = obj.GetComponent<UI_NewChallenge_Grade>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public ButtonControl btn_close;
		public UI_NewChallenge_Grade_Item item_source;
		public float row_height = 1f;

		private List<UI_NewChallenge_Grade_Item> items = new List<UI_NewChallenge_Grade_Item>();
		private UI_Tutorial_Actor tutorial_callback;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void SetTutorialCallback(UI_Tutorial_Actor callback)
		{
			tutorial_callback = callback;
		}

		/// <summary>
		/// The grades of the challenge info the server gave last.
		/// </summary>
		public void Show()
		{
			if (gameObject.activeSelf)
			{
				return;
			}
			foreach (UI_NewChallenge_Grade_Item it in items)
			{
				Destroy(it.gameObject);
			}
			items.Clear();
			item_source.gameObject.SetActive(false);
			JsonDic info = A.GameServerClient.GetInstance().GetSession().challenge_info;
			int grade = info.GetInt("grade");
			foreach (JsonDic g in info.GetArray("grades"))
			{
				GameObject go = Instantiate(item_source.gameObject) as GameObject;
				go.transform.SetParent(transform, false);
				go.transform.localPosition = item_source.transform.localPosition - new Vector3(0f, items.Count * row_height, 0f);
				go.SetActive(true);
				UI_NewChallenge_Grade_Item it = go.GetComponent<UI_NewChallenge_Grade_Item>();
				it.Setup(g, g.GetInt("grade") <= grade);
				items.Add(it);
			}
			gameObject.SetActive(true);
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			FadeIn();
			if (tutorial_callback != null)
			{
				tutorial_callback.TutorialCallback(0);
			}
		}

		/// <summary>
		/// The first grade whose reward shows an item; null when none does.
		/// </summary>
		public UI_NewChallenge_Grade_Item FindFirstRewardSlot()
		{
			return items.Find(it => it.source_slot.gameObject.activeSelf);
		}

		public void Hide()
		{
			if (!gameObject.activeSelf)
			{
				return;
			}
			InputModule.LayerDown();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
