/*
 * Confirms taking a socketed stone out of an equipment item and sends that request to the game
 * server. Spawn_UnEquipSocketGem hands the equipment's uid, whether it is worn and the socket
 * index to Show. Show keeps them in fields for OnBtnYes and reads the stone to display from the
 * current character's bag. On success the forge box plays its unequip effect, and for worn
 * equipment the character model starts an equipment change.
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
	/// Asks whether to take the stone out of a socket of a piece of equipment (worn or in the bag);
	/// yes takes it out into the bag, and on worn equipment the character's model wears the change.
	/// </summary>
	public class UI_Popup_UnEquipItem : PopupPanel
	{
		private static UI_Popup_UnEquipItem _instance;
		public static UI_Popup_UnEquipItem instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_UnEquipItem", typeof(GameObject)));
					obj.name = "UI_Popup_UnEquipItem";
					_instance = obj.GetComponent<UI_Popup_UnEquipItem>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public UI_ItemSlot stone_slot;
		public TextLabel txt_message;
		public ButtonControl btn_yes;
		public ButtonControl btn_no;

		bool parent_equipped;
		long parent_uid;
		int socket;

		public static void Spawn_UnEquipSocketGem(bool is_parent_equipped, long parent_equip_uid, int slot)
		{
			instance.Show(is_parent_equipped, parent_equip_uid, slot);
		}

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_yes.SetCallback(gameObject, "OnBtnYes");
			btn_no.SetCallback(gameObject, "OnBtnNo");
		}

		void Show(bool is_parent_equipped, long parent_equip_uid, int slot)
		{
			parent_equipped = is_parent_equipped;
			parent_uid = parent_equip_uid;
			socket = slot;

			// FindItem and GetSocket are used without a null check, so the uid and slot must name
			// a bag item and a filled socket.
			GameItem stone = GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().FindItem(parent_uid).GetSocket(slot);
			stone_slot.Setup(stone);
			txt_message.SetText(MultiLangTable.GetString("POPUP_UNEQUIP_SOCKET_STONE", stone.GetName()));

			// Raising the layer only while hidden keeps one LayerUp per open panel, so a Show on
			// an open popup is still undone by a single Close.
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

		void OnBtnNo(ButtonControl b)
		{
			Close();
		}

		IEnumerator OnBtnYes(ButtonControl b)
		{
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().UnequipSocketStone(parent_uid, socket, result);
			// Closes before the result is checked, so the popup is gone whether the request worked
			// or not.
			Close();
			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}

			// Reached only when the server answered "ok".
			UI_ForgeItemBox.instance.ShowUnEquipEffect();
			if (parent_equipped)
			{
				MainControl.instance.GetCharModel().Start_EquipChange();
			}
		}
	}
}
