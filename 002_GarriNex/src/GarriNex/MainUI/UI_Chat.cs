using UnityEngine;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The chat window; instance is set while one exists. It speaks under the user's nickname.
	/// </summary>
	public partial class UI_Chat : MonoBehaviour
	{
		public static UI_Chat instance;

		public string chat_name;

		/// <summary>
		/// The window's place on a screen that hides the bottom HUD.
		/// </summary>
		public Vector3 scene_pos;

		/// <summary>
		/// The last lines of the chat, shown under the window's bar.
		/// </summary>
		public GameObject line_group;

		void Awake()
		{
			instance = this;
			chat_name = A.GameServerClient.GetInstance().GetSession().nickname;
		}

		/// <summary>
		/// Joins the chat again, under the nickname the user has now.
		/// </summary>
		public void ReConnectNow()
		{
			chat_name = A.GameServerClient.GetInstance().GetSession().nickname;
		}

		public void SetScenePos()
		{
			transform.localPosition = scene_pos;
		}

		public void ShowLineGroup(bool show)
		{
			line_group.SetActive(show);
		}

		// 채팅창 숨기기
		public void HideChatWnd()
		{
			gameObject.SetActive(false);
		}
	}
}
