/*
 * Runs the blacksmith's stone-cutting panel: the instance property builds it once from a resource
 * prefab, attaches it to the camera and sends it InitSingleton. Show clears both slots and
 * disables Make until SetMatrialItem fills them. Make sends the material's uid to the server, then
 * reads the new stone and the rest of the material back from the bag. Back hides the panel and
 * reopens the equip screen.
 */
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

namespace GarriNex.MainUI
{
	/// <summary>
	/// The blacksmith's stone cutting: a stone material (item_type 24) and the socket stone it
	/// makes (the material's effect value is that stone's ref id). Make uses one material; the new
	/// stone shows in the result slot and the material slot keeps what is left of the stack.
	/// </summary>
	public class UI_MakeSocketStone : PopupPanel
	{
		private static UI_MakeSocketStone _instance = null;

		public static UI_MakeSocketStone instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject lo = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_MakeSocketStone", typeof(GameObject)));

					_instance = lo.GetComponent<UI_MakeSocketStone>();
					if (_instance != null)
					{
						MainUI_AttachData.AttachToCamera(_instance);
						lo.SetActive(true);
						// InitSingleton is reached by message and turns the panel off again, so it
						// stays hidden until Show.
						_instance.SendMessage("InitSingleton");
					}
				}

				return _instance;
			}
		}

		public UI_ItemSlot mat_slot;
		public UI_ItemSlot result_slot;
		public TextLabel txt_mat_name;
		public TextLabel txt_result_name;
		public ButtonControl btn_make;
		public ButtonControl btn_back;
		public Transform effect_root;

		private bool from_back_btn = false;

		void InitSingleton()
		{
			gameObject.SetActive(false);

			btn_make.SetCallback(gameObject, "OnBtnMake");
			btn_back.SetCallback(gameObject, "OnBtnBack");
		}

		public void Show()
		{
			UI_Equip.instance.Hide();

			gameObject.SetActive(true);

			mat_slot.MakeEmpty();
			result_slot.MakeEmpty();
			txt_mat_name.SetText("");
			txt_result_name.SetText("");
			btn_make.btn_enable = false;

			from_back_btn = false;

			// The back-button lock lasts through the fade; OnFadeEnd clears it after either
			// direction.
			AlphaFader.FaderFadingBackButtonLock = true;

			FadeIn();
		}

		public void Hide()
		{
			// A repeated Hide while hidden or already fading out returns early, so the forge box
			// is not cleared twice.
			if (!gameObject.activeSelf || IsFadingOut())
				return;

			UI_ForgeItemBox.instance.ClearSelectedItem();

			// Only a close through Back sets forge box type 10; Show resets the flag.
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
				mat_slot.MakeEmpty();
				gameObject.SetActive(false);
			}
			else
			{
				BaseControl.SetInputLayer(transform, InputModule.layer);
			}

			AlphaFader.FaderFadingBackButtonLock = false;
		}

		/// <summary>
		/// The material, and the stone it makes (not made yet) in the result slot.
		/// </summary>
		public void SetMatrialItem(AgqItem game_item)
		{
			mat_slot.Setup(game_item);
			txt_mat_name.SetText(game_item.GetName());

			// This preview stone, count 1, is only shown; the real stone comes from the bag after
			// Make.
			AgqItem stone = new AgqItem();
			stone.Init(game_item.GetEffectValue(), 1);
			result_slot.Setup(stone);
			txt_result_name.SetText(stone.GetName());

			btn_make.btn_enable = true;
		}

		IEnumerator OnBtnMake(ButtonControl b)
		{
			if (mat_slot.game_item == null)
				yield break;

			// Input is layered up while the request runs and lowered before any error popup.
			InputModule.LayerUp();

			long mat_uid = mat_slot.game_item.GetItemUid();
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().MakeSocketStone(mat_uid, result);

			InputModule.LayerDown();

			if (result.GetString("result") != "ok")
			{
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}

			CharacterItems inventory = GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag();
			AgqItem stone = inventory.FindItem(result.GetLong("item_uid"));
			result_slot.Setup(stone);
			txt_result_name.SetText(stone.GetName());

			// 남은 재료 (다 썼으면 빈 칸)
			AgqItem left = inventory.FindItem(mat_uid);
			// With 3 materials, 2 remain and stay in the slot; after the last one the uid is gone,
			// so the slot empties and Make is disabled.
			if (left != null)
			{
				mat_slot.Setup(left);
			}
			else
			{
				mat_slot.MakeEmpty();
				btn_make.btn_enable = false;
			}

			yield return Effect_BasicParam.Spawn("ui_blacksmith_firework_final", AssetType.Assetbundle, effect_root, effect_root);
		}

		void OnBtnBack(ButtonControl b)
		{
			from_back_btn = true;
			Hide();

			UI_Equip.instance.Show();
		}
	}
}
