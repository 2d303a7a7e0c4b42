/*
 * Runs the friends panel as a singleton created on first use. The first access to instance loads
 * the prefab, attaches it to the UI camera and wires the buttons, leaving the panel hidden. Show
 * raises the input layer and fades in; Hide lowers the layer and fades out, and OnFadeEnd turns
 * the object off once the fade-out ends. The search button opens the touch keyboard, which Update
 * polls every frame, and a finished, non-blank name starts the server search whose list goes to
 * the search result panel.
 */
using System.Collections;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.Popup;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The friends screen: a search of users by name (typed on the touch keyboard) opens the
	/// results.
	/// </summary>
	public class UI_FriendInfo : PopupPanel
	{
		private static UI_FriendInfo _instance;
		public static UI_FriendInfo instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_FriendInfo", typeof(GameObject)));
					obj.name = "UI_FriendInfo";
					_instance = obj.GetComponent<UI_FriendInfo>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public ButtonControl btn_close;
		public ButtonControl btn_search;
		// 친구 초대 보상
		public ButtonControl btn_invite_reward;
		public UI_FriendInviteReward invite_reward;

		TouchScreenKeyboard keyboard;

		void InitSingleton()
		{
			// Each string is the name of a handler method of this class.
			btn_close.SetCallback(gameObject, "OnBtnClose");
			btn_search.SetCallback(gameObject, "OnBtnSearch");
			btn_invite_reward.SetCallback(gameObject, "OnBtnInviteReward");
			invite_reward.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}

		public void Show()
		{
			// Returning when the panel is already shown keeps InputModule.LayerUp from being
			// called twice for a single Hide.
			if (gameObject.activeSelf)
			{
				return;
			}
			gameObject.SetActive(true);
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
			FadeIn();
		}

		public void Hide()
		{
			InputModule.LayerDown();
			FadeOut();
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		/// <summary>
		/// The invitation rewards: the invited friends and the rewards taken come from the server first.
		/// </summary>
		IEnumerator OnBtnInviteReward(ButtonControl b)
		{
			JsonDic result = new JsonDic();
			yield return AccountManager.GetInstance().LoadInviteReward(result);
			// The rewards panel opens only on an ok result; any other result shows the common
			// error popup.
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			invite_reward.Show();
		}

		void OnBtnSearch(ButtonControl b)
		{
			keyboard = TouchScreenKeyboard.Open(string.Empty);
		}

		public override void Update()
		{
			base.Update();
			// keyboard stays null until the search button opens it, and it is dropped again on
			// cancel or done, so each input is handled only once.
			if (keyboard == null)
			{
				return;
			}
			if (keyboard.wasCanceled)
			{
				keyboard = null;
			}
			else if (keyboard.done)
			{
				string name = keyboard.text.Trim();
				keyboard = null;
				// The text is trimmed first, so "  Bob " searches for "Bob" and a name of only
				// spaces sends nothing.
				if (name.Length > 0)
				{
					StartCoroutine(Search(name));
				}
			}
		}

		IEnumerator Search(string name)
		{
			JsonDic send = new JsonDic();
			send.Add("name", name);
			JsonDic result = new JsonDic();
			yield return A.GameServerClient.GetInstance().SendRequest("search_user_by_name_req", send, result);
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			// The searched name and the pc_list from the reply are passed on as they are.
			UI_FriendSearchResult.instance.Show(name, result.GetArray("pc_list"));
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
