using UnityEngine;
using System.Collections;

using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using TelteLor.Scene;

using A;
using AgqItem = A.GameItem;
using GarriNex.Effect;
using GarriNex.Popup;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The blacksmith's socket work: the equipment, the stone in its socket with that stone's
	/// effect, and the fee to set a stone in the empty socket (the socket slot open cost of the
	/// equipment's kind and grade). The forge box lists the stones beside it; a stone chosen there
	/// goes in through UI_Popup_ChangeStone, and the stone it replaces goes back into the bag.
	/// </summary>
	public class UI_SocketWork : PopupPanel
	{
		private static UI_SocketWork _instance = null;

		public static UI_SocketWork instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject lo = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_SocketWork", typeof(GameObject)));

					_instance = lo.GetComponent<UI_SocketWork>();
					if (_instance != null)
					{
						MainUI_AttachData.AttachToCamera(_instance);
						lo.SetActive(true);
						_instance.SendMessage("InitSingleton");
					}
				}

				return _instance;
			}
		}

		public UI_ItemSlot equip_slot;
		public UI_ItemSlot socket_slot;
		public TextLabel txt_equip_name;
		public TextLabel txt_socket_effect;
		public TextLabel txt_cost;
		public ButtonControl btn_back;
		public Transform effect_root;

		// 소켓석을 박는 중 (요청부터 연출 끝까지)
		private bool is_processing = false;
		private bool from_back_btn = false;
		private int stone_fee = 0;

		public bool IsProcessig
		{
			get { return is_processing; }
		}

		void InitSingleton()
		{
			gameObject.SetActive(false);

			btn_back.SetCallback(gameObject, "OnBtnBack");
		}

		public void Show()
		{
			UI_Equip.instance.Hide();

			gameObject.SetActive(true);

			equip_slot.MakeEmpty();
			socket_slot.MakeEmpty();
			txt_equip_name.SetText("");
			txt_socket_effect.SetText("");
			txt_cost.SetText("0");

			from_back_btn = false;
			is_processing = false;

			// Locks the back button during the fade. OnFadeEnd releases the lock.
			AlphaFader.FaderFadingBackButtonLock = true;

			FadeIn();
		}

		public void Hide()
		{
			if (!gameObject.activeSelf || IsFadingOut())
				return;

			UI_ForgeItemBox.instance.ClearSelectedItem();

			// Only a back-button close switches the forge box back to its equipment listing.
			if (from_back_btn)
			{
				UI_ForgeItemBox.instance.SetItemForgeBoxType(10);
			}

			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				// The forge box reselects the equipment that was worked on.
				if (UI_ForgeItemBox.IsVisible() && UI_ForgeItemBox.instance.IsFadeOut() == false && equip_slot.game_item != null)
				{
					UI_ForgeItemBox.instance.Check_n_Refresh();

					UI_ItemSlot see_item = UI_ForgeItemBox.instance.FindItem(equip_slot.game_item);
					if (see_item != null)
					{
						UI_ForgeItemBox.instance.OnSlotSelChanged(see_item);
					}
				}

				equip_slot.MakeEmpty();
				gameObject.SetActive(false);
			}
			else
			{
				BaseControl.SetInputLayer(transform, InputModule.layer);
			}

			AlphaFader.FaderFadingBackButtonLock = false;
		}

		public void SetEquipmentItem(AgqItem game_item)
		{
			equip_slot.Setup(game_item);
			txt_equip_name.SetText(game_item.GetName());

			AgqItem stone = game_item.GetSocket(1);
			if (stone != null)
			{
				socket_slot.Setup(stone);

				RefSocketEffect.RefSocketEffect_Record effect = stone.GetSocketEffect(stone.option);
				if (effect != null)
					txt_socket_effect.SetText(MultiLangTable.GetString(effect.text_key, effect.value + effect.value_per_enchant * stone.enchant_level));
				else
					txt_socket_effect.SetText("");

				// 이미 열린 소켓: 바꿔 끼우는 데는 요금이 없다.
				stone_fee = 0;
			}
			else
			{
				socket_slot.MakeEmpty();
				txt_socket_effect.SetText("");

				RefSocketSlotOpenCost.RefSocketSlotOpenCost_Record ref_open_cost
					= RefSocketSlotOpenCost.GetInstance().Get(game_item.itemKindCode, (byte)game_item.grade);
				stone_fee = (ref_open_cost != null) ? (int)ref_open_cost.cost : 0;
			}

			txt_cost.SetText(stone_fee.ToString("N0"));
		}

		public bool IsSetEquipmentItem()
		{
			return equip_slot.game_item != null;
		}

		// 소켓석을 박는 요금 (골드)
		public int GetStoneFee()
		{
			return stone_fee;
		}

		/// <summary>
		/// Sets the stone in socket 1 of the equipment; on "ok" the slots show the server's item and
		/// the effect plays. IsProcessig holds from the request to the effect's end.
		/// </summary>
		public IEnumerator ChangeStone(AgqItem stone)
		{
			is_processing = true;
			InputModule.LayerUp();

			long equip_uid = equip_slot.game_item.GetItemUid();
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().EquipSocketStone(equip_uid, stone.GetItemUid(), 1, result);

			InputModule.LayerDown();

			if (result.GetString("result") != "ok")
			{
				is_processing = false;
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}

			SetEquipmentItem(GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().FindItem(equip_uid));

			yield return Effect_BasicParam.Spawn("ui_blacksmith_firework_final", AssetType.Assetbundle, effect_root, effect_root);
			yield return new WaitForSeconds(1.0f);

			is_processing = false;
		}

		void OnBtnBack(ButtonControl b)
		{
			if (is_processing)
				return;

			from_back_btn = true;
			Hide();

			UI_Equip.instance.Show();
		}
	}
}
