/*
 * Uses an item from the bag to restore challenge-mode tries. Show fills the item and the session's
 * current tries. Use sends the request with the item's uid while input is blocked, then rereads
 * the tries. The use button stays visible only while the bag still holds that item. A refused
 * request closes the popup and shows the server's reason.
 */
using UnityEngine;
using System.Collections;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.MainUI;

namespace GarriNex.Popup
{
	/// <summary>
	/// An item that gives back tries of the challenge mode: the item and the tries left of the
	/// most; use spends one of the item on them.
	/// </summary>
	public class UI_Popup_ExtendStageTryCount : PopupPanel
	{
		private static UI_Popup_ExtendStageTryCount _instance;
		public static UI_Popup_ExtendStageTryCount instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_ExtendStageTryCount", typeof(GameObject)));
					obj.name = "UI_Popup_ExtendStageTryCount";
					_instance = obj.GetComponent<UI_Popup_ExtendStageTryCount>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public UI_ItemSlot item_slot;
		public TextLabel txt_name;
		public TextLabel txt_count;
		public ButtonControl btn_use;
		public ButtonControl btn_close;

		/// <summary>
		/// Only its uid is used after Show, both for the request and to look the item up again in
		/// the bag.
		/// </summary>
		GameItem item;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_use.SetCallback(gameObject, "OnBtnUse");
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void Show(GameItem game_item)
		{
			item = game_item;
			item_slot.Setup(item);
			txt_name.SetText(item.GetName());
			RefreshCount();
			btn_use.gameObject.SetActive(true);

			// Raising the layer only when hidden keeps one Close enough to undo it after repeated
			// Shows.
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		// 남은 도전 횟수 / 최대
		void RefreshCount()
		{
			JsonDic info = GameServerClient.GetInstance().GetSession().challenge_info;
			// Without challenge info in the session the count reads "-"; otherwise, for example, 3
			// of 5 shows as "3/5".
			if (info == null)
				txt_count.SetText("-");
			else
				txt_count.SetText(string.Format("{0}/{1}", info.GetInt("count"), info.GetInt("max_count")));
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

		void OnBtnClose(ButtonControl b)
		{
			Close();
		}

		IEnumerator OnBtnUse(ButtonControl b)
		{
			InputModule.LayerUp();
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().ExtendStageTryCount(item.GetItemUid(), result);
			// The wait's layer is dropped before either branch, so the failure path's Close undoes
			// only Show's layer.
			InputModule.LayerDown();
			if (result.GetString("result") != "ok")
			{
				Close();
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			// The count is reread from the session after a successful use, so it reflects whatever
			// the session now holds.
			RefreshCount();
			// 다 쓰면 사용 버튼을 숨긴다
			btn_use.gameObject.SetActive(GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().FindItem(item.GetItemUid()) != null);
		}
	}
}
