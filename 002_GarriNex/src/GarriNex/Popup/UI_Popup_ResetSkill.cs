/*
 * Asks whether to reset the current character's skill points. The used point count is placed into
 * the localized message. Confirming closes the popup first and then sends the reset for the
 * character's uid. A refused reset opens the common error popup with the server's result string;
 * success shows nothing further.
 */
using System.Collections;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.Popup
{
	/// <summary>
	/// Asks whether to take back every skill point put into the character's skills; yes resets
	/// them on the server (for cash), and a refusal shows the server's reason.
	/// </summary>
	public class UI_Popup_ResetSkill : PopupPanel
	{
		private static UI_Popup_ResetSkill _instance;
		public static UI_Popup_ResetSkill instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_ResetSkill", typeof(GameObject)));
					obj.name = "UI_Popup_ResetSkill";
					_instance = obj.GetComponent<UI_Popup_ResetSkill>();
					MainUI.MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_message;
		public ButtonControl btn_ok;
		public ButtonControl btn_cancel;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_ok.SetCallback(gameObject, "OnBtnOK");
			btn_cancel.SetCallback(gameObject, "OnBtnCancel");
		}

		/// <summary>
		/// The only way in, since Show is private.
		/// </summary>
		public static void Spawn_ResetSkillPoint(int used_point)
		{
			instance.Show(used_point);
		}

		void Show(int used_point)
		{
			// The count fills the template's first placeholder, so with 12 used points, {0} in the
			// message becomes 12.
			txt_message.SetText(string.Format(MultiLangTable.GetString("POPUP_RESET_SKILL_POINT"), used_point));
			// The layer is raised on every Show, unguarded, so each Show must be paired with one
			// Close.
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		void Close()
		{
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

		IEnumerator OnBtnOK(ButtonControl b)
		{
			// Closing before the request means the popup is already fading out while the reset is
			// in flight.
			Close();
			JsonDic result = new JsonDic();
			yield return A.GameServerClient.GetInstance().reset_skill_active_req(A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetPcUid(), result);
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
			}
		}

		void OnBtnCancel(ButtonControl b)
		{
			Close();
		}
	}
}
