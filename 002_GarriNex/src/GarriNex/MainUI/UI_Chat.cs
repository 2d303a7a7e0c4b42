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

		void Awake()
		{
			instance = this;
			chat_name = A.ahb.kxx().sws().nickname;
		}

		/// <summary>
		/// Joins the chat again, under the nickname the user has now.
		/// </summary>
		public void ReConnectNow()
		{
			chat_name = A.ahb.kxx().sws().nickname;
		}

		// 채팅창 숨기기
		public void HideChatWnd()
		{
			gameObject.SetActive(false);
		}
	}
}
