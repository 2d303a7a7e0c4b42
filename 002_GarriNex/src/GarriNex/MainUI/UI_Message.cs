using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;
using TelteLor.MiniJSON;
using GarriNex.Popup;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The mailbox: the user's messages from the server, newest first; a tap on one opens it in
	/// the message screen (UI_ScrollMessage), which comes back here when it closes. reward_tex are
	/// the rewards' icons by kind: energy, AP, SP, exp, skill point, gold, diamond, ruby.
	/// </summary>
	[RequireComponent(typeof(PopupPanel))]
	public class UI_Message : ScrollBoardControl
	{
		private static UI_Message _instance;
		public static UI_Message instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Message", typeof(GameObject)));
					obj.name = "UI_Message";
					_instance = obj.GetComponent<UI_Message>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public Texture[] reward_tex;
		public ButtonControl btn_close;
		public UI_Message_Item item_source;

		PopupPanel popup_panel;

		void InitSingleton()
		{
			popup_panel = GetComponent<PopupPanel>();
			btn_close.SetCallback(gameObject, "OnBtnClose");
			// 목록의 줄은 이 원본의 복사본
			item_source.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}

		public void Show()
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				InputModule.LayerUp();
				BaseControl.SetInputLayer(transform, InputModule.layer);
				popup_panel.FadeIn();
			}
			StartCoroutine(Load());
		}

		public void Hide()
		{
			InputModule.LayerDown();
			popup_panel.FadeOut();
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}

		IEnumerator Load()
		{
			JsonDic result = new JsonDic();
			yield return UserSession.instance.RequestMessageList(result);
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			BuildItems();
		}

		void BuildItems()
		{
			RemoveAllItems();
			selected_item = null;

			List<UserMessageInfo> messages = new List<UserMessageInfo>(A.GameServerClient.GetInstance().GetSession().message_db.GetList());
			messages.Sort((x, y) => y.message_id.CompareTo(x.message_id));

			List<ScrollBoardItem> rows = new List<ScrollBoardItem>();
			foreach (UserMessageInfo msg in messages)
			{
				// 줄의 이름은 메시지의 id (message_2)
				GameObject obj = (GameObject)Instantiate(item_source.gameObject);
				obj.name = "message_" + msg.message_id;
				obj.SetActive(true);
				ChildAttachData.AttachToParent(scroll_root, obj);
				UI_Message_Item item = obj.GetComponent<UI_Message_Item>();
				item.owner = this;
				item.Setup(msg);
				rows.Add(item);
			}
			items = rows.ToArray();
			PostBuildItemList();
		}

		/// <summary>
		/// A tapped message opens in the message screen in the list's place.
		/// </summary>
		protected override void OnSelChanged(ScrollBoardItem new_item)
		{
			base.OnSelChanged(new_item);
			Hide();
			UI_ScrollMessage.instance.Show(((UI_Message_Item)new_item).msg);
		}

		/// <summary>
		/// Deletes the message on the server (UI_Popup.Spawn_DeleteMessage's yes), then closes the
		/// message screen back to the list.
		/// </summary>
		public IEnumerator DeleteMessage(long message_id)
		{
			JsonDic result = new JsonDic();
			yield return UserSession.instance.RequestMessageDelete(message_id, result);
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			UI_ScrollMessage.instance.Hide(true);
		}
	}
}
