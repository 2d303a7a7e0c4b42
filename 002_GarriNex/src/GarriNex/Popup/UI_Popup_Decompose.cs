/*
 * Decomposes one piece of equipment. Show fills the item and looks up its gold cost by a key built
 * from its enchant level, grade and skill flag. It shows confirm and cancel and hides the result
 * slots and OK. Confirm sends the request, then switches the popup to its result state: result
 * slots, OK only. An error instead closes the popup and shows the server's reason. Any tutorial
 * actor set beforehand is called back once when results appear, and Close forgets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.MainUI;
using GarriNex.SandBox;

namespace GarriNex.Popup
{
	/// <summary>
	/// Breaks a piece of equipment down at once: the item and the gold it costs (its decomposition
	/// row for one result); confirm sends it, and the result slots show what it gave (the row's
	/// result and the stones that were in its sockets) until ok closes.
	/// </summary>
	public class UI_Popup_Decompose : PopupPanel
	{
		private static UI_Popup_Decompose _instance;
		public static UI_Popup_Decompose instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_Decompose", typeof(GameObject)));
					obj.name = "UI_Popup_Decompose";
					_instance = obj.GetComponent<UI_Popup_Decompose>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public UI_ItemSlot item_slot;
		public TextLabel txt_name;
		public TextLabel txt_cost;
		public ButtonControl btn_confirm;
		public ButtonControl btn_cancel;
		public UI_ItemSlot[] result_slot;
		public ButtonControl btn_ok;

		GameItem item;
		/// <summary>
		/// Cleared both after its single callback and in Close, so a cancelled popup never calls an
		/// actor on a later decompose.
		/// </summary>
		UI_Tutorial_Actor tutorial_callback;

		public static void Spawn_PopupDecompose(GameItem item)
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

		public void Show(GameItem game_item)
		{
			item = game_item;
			item_slot.Setup(item);
			txt_name.SetText(item.GetName());

			// An item at enchant 3, grade 2, with a skill gives the key "3:2:1:1"; the last part
			// is always 1.
			string key = string.Format("{0}:{1}:{2}:{3}", item.GetEnchantLevel(), item.GetItemGrade(), item.HasSkill() ? 1 : 0, 1);
			RefDecomposition.RefDecomposition_Record row;
			// A missing row shows "-" as the cost; the popup still opens and confirm still sends.
			if (RefDecomposition.GetInstance()._table_data.TryGetValue(key, out row))
				txt_cost.SetText(row.required_gold.ToString("N0"));
			else
				txt_cost.SetText("-");

			foreach (UI_ItemSlot slot in result_slot)
				slot.gameObject.SetActive(false);
			btn_confirm.gameObject.SetActive(true);
			btn_cancel.gameObject.SetActive(true);
			btn_ok.gameObject.SetActive(false);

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

		/// <summary>
		/// The tutorial's actor is told (once) when the results are shown.
		/// </summary>
		public void SetTutorialCallback(UI_Tutorial_Actor tc)
		{
			tutorial_callback = tc;
		}

		void Close()
		{
			tutorial_callback = null;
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

		void OnBtnCancel(ButtonControl b)
		{
			Close();
		}

		IEnumerator OnBtnConfirm(ButtonControl b)
		{
			// Input is blocked for the wait and lowered before the result is read, so the layer
			// from Show is the only one Close still has to drop.
			InputModule.LayerUp();
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().DecomposeItem(item.GetItemUid(), result);
			InputModule.LayerDown();
			if (result.GetString("result") != "ok")
			{
				Close();
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}

			CharacterItems bag = GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag();
			List<object> given = result.GetArray("result_items");
			for (int i = 0; i < result_slot.Length; ++i)
			{
				// Each returned entry is matched to the bag by item_uid. With 2 entries and 4
				// slots, slots 0 and 1 show if found, and slots 2 and 3 hide.
				GameItem got = i < given.Count ? bag.FindItem(((JsonDic)given[i]).GetLong("item_uid")) : null;
				result_slot[i].gameObject.SetActive(got != null);
				if (got != null)
				{
					// A separate item is built with the response's count, so the slot shows how
					// many this decompose gave, not the whole stack in the bag.
					GameItem gave = new GameItem();
					gave.SetFromItem(got, ((JsonDic)given[i]).GetInt("count"));
					gave.item_uid = got.item_uid;
					result_slot[i].Setup(gave);
				}
			}
			// The source slot is emptied and the buttons swap, so confirm cannot send the same
			// item a second time.
			item_slot.MakeEmpty();
			btn_confirm.gameObject.SetActive(false);
			btn_cancel.gameObject.SetActive(false);
			btn_ok.gameObject.SetActive(true);

			if (tutorial_callback != null)
			{
				tutorial_callback.TutorialCallback(0);
				tutorial_callback = null;
			}
		}

		void OnBtnOK(ButtonControl b)
		{
			Close();
		}
	}
}
