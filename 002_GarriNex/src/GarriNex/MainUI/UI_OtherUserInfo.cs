/*
 * Fills a popup that lists other players beside a guardian: either one user's row for a tagged
 * guardian, or every user the game server reports as having summoned a guardian. The singleton is
 * built on first access from the "ui/UI_OtherUserInfo" prefab, attached to the camera and left
 * hidden. Show raises the input layer and fades in, Hide lowers it and fades out, and the object
 * is deactivated only once the fade-out ends. The Load methods clear every row before filling any,
 * so rows from an earlier load never linger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// Other users: those who have summoned a guardian, a row each.
	/// </summary>
	public class UI_OtherUserInfo : PopupPanel
	{
		private static UI_OtherUserInfo _instance;
		public static UI_OtherUserInfo instance
		{
			get
			{
				// Built lazily, so the prefab is loaded and the close button wired only the first
				// time any caller touches instance.
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_OtherUserInfo", typeof(GameObject)));
					obj.name = "UI_OtherUserInfo";
					_instance = obj.GetComponent<UI_OtherUserInfo>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public ButtonControl btn_close;
		public TextLabel txt_title;
		/// <summary>
		/// One row per user; users beyond the rows are not shown.
		/// </summary>
		public TextLabel[] txt_users;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void Show()
		{
			// The layer is raised only when the popup is hidden, so a second Show while it is open
			// does not stack a layer that one Hide could not undo.
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		public void Hide()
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

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		/// <summary>
		/// The guardian a user's comment is tagged with: its name, the user and the levels.
		/// </summary>
		public void LoadOtherUserGuardian(A.Guardian guardian, int user_level, int guardian_level, string user_name)
		{
			txt_title.SetText(guardian.GetName());
			// Every row is blanked first, so only row 0 carries text after this call.
			foreach (TextLabel row in txt_users)
			{
				row.SetText("");
			}
			if (txt_users.Length > 0)
				txt_users[0].SetText(MultiLangTable.GetString("OTHER_USER_ROW", user_name, user_level, guardian_level));
		}

		public void LoadUserGuardianSummoned(int guardian_ref_id)
		{
			txt_title.SetText(MultiLangTable.GetString("OTHER_USER_GUARDIAN_SUMMONED", SandBox.RefGameText.GetName(guardian_ref_id)));
			foreach (TextLabel row in txt_users)
			{
				row.SetText("");
			}
			// The title is set and the rows are cleared at once, while the user rows arrive later,
			// when the server answers.
			StartCoroutine(_LoadUserGuardianSummoned(guardian_ref_id));
		}

		IEnumerator _LoadUserGuardianSummoned(int guardian_ref_id)
		{
			JsonDic recv = new JsonDic();
			yield return A.GameServerClient.GetInstance().load_guardian_summoned_users_req(guardian_ref_id, recv);
			// On a failed request the rows stay blank from the clearing in
			// LoadUserGuardianSummoned, and the error popup shows the server's result string.
			if (recv.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(recv.GetString("result"));
				yield break;
			}
			List<object> users = recv.GetArray("_users");
			// Rows filled are the smaller of the row count and the user count: with 5 rows and 8
			// users, 5 are shown; with 3 users, rows 3 and 4 stay blank.
			for (int i = 0; i < txt_users.Length && i < users.Count; i++)
			{
				JsonDic user = (JsonDic)users[i];
				txt_users[i].SetText(MultiLangTable.GetString("OTHER_USER_ROW", user.GetString("nickname"), user.GetInt("level"), user.GetInt("guardian_level")));
			}
		}
	}
}
