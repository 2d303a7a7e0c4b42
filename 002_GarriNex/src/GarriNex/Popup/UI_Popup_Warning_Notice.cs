/*
 * Shows queued text messages one at a time, each for show_duration seconds, and hides itself when
 * the queue is empty. PushNotice starts the display only when the panel is hidden; while it shows,
 * Update moves to the next message once hide_time passes.
 */
using System.Collections.Generic;
using UnityEngine;
using TelteLor.UI;

namespace GarriNex.Popup
{
	/// <summary>
	/// A short warning over the screen: each notice pushed shows for a while, in turn.
	/// </summary>
	public class UI_Popup_Warning_Notice : MonoBehaviour
	{
		private static UI_Popup_Warning_Notice _instance;
		public static UI_Popup_Warning_Notice instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_Warning_Notice", typeof(GameObject)));
					obj.name = "UI_Popup_Warning_Notice";
					_instance = obj.GetComponent<UI_Popup_Warning_Notice>();
					MainUI.MainUI_AttachData.AttachToCamera(_instance);
					_instance.gameObject.SetActive(false);
				}
				return _instance;
			}
		}

		public TextLabel txt_notice;
		public float show_duration = 2f;

		Queue<string> notices = new Queue<string>();
		float hide_time;

		public void PushNotice(string message)
		{
			notices.Enqueue(message);
			// For example, with show_duration 2, pushes at t=10 and t=11 show the first message
			// until 12 and the second until 14.
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				ShowNext();
			}
		}

		void ShowNext()
		{
			txt_notice.SetText(notices.Dequeue());
			hide_time = Time.time + show_duration;
		}

		void Update()
		{
			if (Time.time < hide_time)
			{
				return;
			}
			if (notices.Count > 0)
			{
				ShowNext();
			}
			else
			{
				// Update does not run while the object is inactive, so the next PushNotice is what
				// wakes it.
				gameObject.SetActive(false);
			}
		}
	}
}
