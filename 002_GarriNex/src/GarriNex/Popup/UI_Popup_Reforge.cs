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
	/// The blacksmith's reforge (forge box type 3, also named UI_Reforge): the equipment in its
	/// slot and the cash it costs (reforge_cost_cash times its grade); confirm makes it one of the
	/// character's class, shown in the result slot until ok closes. The slot's cancel empties it.
	/// </summary>
	public class UI_Popup_Reforge : PopupPanel
	{
		private static UI_Popup_Reforge _instance;
		public static UI_Popup_Reforge instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_Reforge", typeof(GameObject)));
					obj.name = "UI_Popup_Reforge";
					_instance = obj.GetComponent<UI_Popup_Reforge>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public UI_Enchant_MatSlot reforge_slot;
		public TextLabel txt_cost;
		public ButtonControl btn_confirm;
		public ButtonControl btn_cancel;
		public UI_ItemSlot result_slot;
		public ButtonControl btn_ok;

		public static void Spawn_PopupReforge(GameItem item)
		{
			instance.Show(item);
		}

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_confirm.SetCallback(gameObject, "OnBtnConfirm");
			btn_cancel.SetCallback(gameObject, "OnBtnCancel");
			btn_ok.SetCallback(gameObject, "OnBtnOK");
		}

		void Show(GameItem item)
		{
			Init();
			reforge_slot.Setup(item);
			txt_cost.SetText((GameConstants.GetInstance().GetInt("reforge_cost_cash") * item.GetItemGrade()).ToString("N0"));
			UI_ForgeItemBox.instance.SetItemForgeBoxType(3);
			RefreshReforgeItem();

			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
		}

		/// <summary>
		/// An empty slot, no cost and no result.
		/// </summary>
		public void Init()
		{
			reforge_slot.SetSlotInfo(0, UI_Enchant_MatSlot.Parent_Type.Reforge);
			reforge_slot.MakeEmpty();
			txt_cost.SetText("0");
			result_slot.gameObject.SetActive(false);
			btn_confirm.gameObject.SetActive(true);
			btn_cancel.gameObject.SetActive(true);
			btn_ok.gameObject.SetActive(false);
		}

		/// <summary>
		/// The forge box lists the equipment to reforge again; confirm only with an item in the slot.
		/// </summary>
		public void RefreshReforgeItem()
		{
			UI_ForgeItemBox.instance.RefreshItemBox();
			btn_confirm.col.enabled = reforge_slot.game_item != null;
		}

		/// <summary>
		/// Closes, and ends when the fade-out has.
		/// </summary>
		public IEnumerator Hide()
		{
			if (gameObject.activeSelf && !IsFadingOut())
			{
				Close();
			}
			while (gameObject.activeSelf)
			{
				yield return null;
			}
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
				UI_ForgeItemBox.instance.SetItemForgeBoxType(10);
			}
		}

		void OnBtnCancel(ButtonControl b)
		{
			Close();
		}

		IEnumerator OnBtnConfirm(ButtonControl b)
		{
			GameItem item = reforge_slot.game_item;
			if (item == null)
				yield break;

			InputModule.LayerUp();
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().ReforgeItem(item.GetItemUid(), result);
			InputModule.LayerDown();
			if (result.GetString("result") != "ok")
			{
				Close();
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}

			result_slot.Setup(GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().FindItem(item.GetItemUid()));
			result_slot.gameObject.SetActive(true);
			btn_confirm.gameObject.SetActive(false);
			btn_cancel.gameObject.SetActive(false);
			btn_ok.gameObject.SetActive(true);
		}

		void OnBtnOK(ButtonControl b)
		{
			Close();
		}
	}
}
