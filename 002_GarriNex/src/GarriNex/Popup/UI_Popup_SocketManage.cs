/*
 * Shows the sockets of a piece of equipment and acts on one selected stone. Refresh mirrors
 * item.sockets into the slots and clears the selection, hiding both action buttons. A tap on a
 * filled socket selects it and reveals them. Unequip asks the server to remove that socket's
 * stone, then rereads the item from the bag and refreshes. Enchant closes the inventory if it is
 * open, presets the forge to enchant a socket stone, moves the scene there with the item's uid,
 * and closes.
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
	/// The sockets of a piece of equipment: each slot shows its stone. A tap on a stone selects it;
	/// unequip takes it out into the bag, enchant goes to the blacksmith to enchant it.
	/// </summary>
	public class UI_Popup_SocketManage : PopupPanel
	{
		private static UI_Popup_SocketManage _instance;
		public static UI_Popup_SocketManage instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_SocketManage", typeof(GameObject)));
					obj.name = "UI_Popup_SocketManage";
					_instance = obj.GetComponent<UI_Popup_SocketManage>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_name;
		public UI_ItemSlot[] socket_slots;
		public ButtonControl[] btn_sockets;
		public ButtonControl btn_unequip;
		public UI_ItemGrid_Desc_Button btn_enchant;
		public ButtonControl btn_close;

		GameItem item;
		/// <summary>
		/// Index into socket_slots and item.sockets; -1 means nothing is selected, and the action
		/// buttons are hidden then.
		/// </summary>
		int selected = -1;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			foreach (ButtonControl b in btn_sockets)
			{
				b.SetCallback(gameObject, "OnBtnSocket");
			}
			btn_unequip.SetCallback(gameObject, "OnBtnUnequip");
			btn_enchant.btn.SetCallback(gameObject, "OnBtnEnchant");
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void Show(GameItem game_item)
		{
			item = game_item;
			txt_name.SetText(item.GetName());
			Refresh();
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		void Refresh()
		{
			selected = -1;
			// item.sockets is indexed by each slot's position, so it must hold at least as many
			// entries as socket_slots.
			for (int i = 0; i < socket_slots.Length; ++i)
			{
				if (item.sockets[i] != null)
					socket_slots[i].Setup(item.sockets[i]);
				else
					socket_slots[i].MakeEmpty();
			}
			btn_unequip.gameObject.SetActive(false);
			btn_enchant.gameObject.SetActive(false);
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

		void OnBtnSocket(ButtonControl b)
		{
			// The tapped button's position in btn_sockets doubles as the socket index, so the two
			// arrays must line up with socket_slots.
			int i = System.Array.IndexOf(btn_sockets, b);
			// Empty sockets ignore taps, so the action buttons only ever appear for a socket that
			// holds a stone.
			if (item.sockets[i] == null)
				return;

			// The old highlight is cleared before the new one is set, so only one slot appears
			// selected.
			if (selected >= 0)
				socket_slots[selected].SetSelected(false);
			selected = i;
			socket_slots[i].SetSelected(true);
			btn_unequip.gameObject.SetActive(true);
			btn_enchant.gameObject.SetActive(true);
		}

		IEnumerator OnBtnUnequip(ButtonControl b)
		{
			InputModule.LayerUp();
			JsonDic result = new JsonDic();
			// The request takes the socket number one above the array index: slot 0 is sent as 1.
			yield return GameServerClient.GetInstance().UnequipSocketStone(item.GetItemUid(), selected + 1, result);
			InputModule.LayerDown();
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}
			// The item is reread from the bag so Refresh shows the sockets as they stand after the
			// server's change; the selection is cleared again.
			item = GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().FindItem(item.GetItemUid());
			Refresh();
		}

		// 대장간에서 소켓석 강화 (the bag, when the popup came from it, closes first)
		void OnBtnEnchant(ButtonControl b)
		{
			if (UI_Inventory.IsVisible())
				UI_Inventory.instance.OnBtnClose(null);
			UI_ForgeItemBox.instance.SetPresetPosetSelectJob(UI_ForgeItemBox.PostJobType.enchant_socketsotne);
			BgManager.instance.MoveToEnchantDelay(item.GetItemUid());
			// Close runs after the move is started, releasing this popup's input layer as the
			// scene changes.
			Close();
		}

		void OnBtnClose(ButtonControl b)
		{
			Close();
		}
	}
}
