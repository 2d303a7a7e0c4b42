/*
 * Confirms putting a chosen stone into the equipment open in the socket work screen. Show reads
 * that equipment and its socket 1: a filled socket shows the old stone and the replace message, an
 * empty one shows an empty slot and the equip message. The fee comes from the socket work screen
 * too. Confirm closes the popup and starts the socket work's ChangeStone coroutine with the chosen
 * stone, so the server call and its result are handled there.
 */
using UnityEngine;
using System.Collections;
using A;
using TelteLor;
using TelteLor.UI;
using GarriNex.MainUI;

namespace GarriNex.Popup
{
	/// <summary>
	/// Asks before a stone goes into the socket of the socket work's equipment: the stone the
	/// socket holds (it goes back into the bag), the chosen stone and the fee. Confirm has the
	/// socket work set it.
	/// </summary>
	public class UI_Popup_ChangeStone : PopupPanel
	{
		private static UI_Popup_ChangeStone _instance;
		public static UI_Popup_ChangeStone instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_ChangeStone", typeof(GameObject)));
					obj.name = "UI_Popup_ChangeStone";
					_instance = obj.GetComponent<UI_Popup_ChangeStone>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_desc;
		public TextLabel txt_cost;
		public UI_ItemSlot old_stone_slot;
		public UI_ItemSlot new_stone_slot;
		public ButtonControl btn_confirm;
		public ButtonControl btn_close;

		/// <summary>
		/// The chosen stone, kept from Show until Confirm passes it on.
		/// </summary>
		GameItem stone;

		public static void Spawn_ChangeSocketStone(GameItem socket_stone)
		{
			instance.Show(socket_stone);
		}

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_confirm.SetCallback(gameObject, "OnBtnConfirm");
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		void Show(GameItem socket_stone)
		{
			stone = socket_stone;
			GameItem equip = UI_SocketWork.instance.equip_slot.game_item;
			// Only socket 1 is read here, so the popup compares against that socket alone.
			GameItem old_stone = equip.GetSocket(1);

			if (old_stone != null)
			{
				old_stone_slot.Setup(old_stone);
				txt_desc.SetText(MultiLangTable.GetString("POPUP_CHANGE_SOCKET_STONE", old_stone.GetName(), stone.GetName()));
			}
			else
			{
				old_stone_slot.MakeEmpty();
				txt_desc.SetText(MultiLangTable.GetString("POPUP_EQUIP_SOCKET_STONE", equip.GetName(), stone.GetName()));
			}
			new_stone_slot.Setup(stone);
			txt_cost.SetText(UI_SocketWork.instance.GetStoneFee().ToString("N0"));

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

		void OnBtnConfirm(ButtonControl b)
		{
			Close();
			// The coroutine runs on the socket work object, so it keeps going after this popup
			// fades out and is deactivated.
			UI_SocketWork.instance.StartCoroutine(UI_SocketWork.instance.ChangeStone(stone));
		}

		void OnBtnClose(ButtonControl b)
		{
			Close();
		}
	}
}
