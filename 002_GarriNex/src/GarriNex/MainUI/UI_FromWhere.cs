/*
 * Opens a singleton popup for one item. It shows the item's slot and name at once, then fills the
 * text with the places the item can be obtained, which LoadWhere fetches from the server. Each map
 * id found in the map table, each chest id that resolves to an item, and the shop flag become one
 * localized line, in that order; when none apply, a single "none" line shows. A failed request
 * closes the popup before showing the error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.Popup;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// Where an item can be had, as the server knows it: the stages that drop it, the chests that
	/// hold it and the goblin shop, one line each.
	/// </summary>
	public class UI_FromWhere : PopupPanel
	{
		private static UI_FromWhere _instance;
		public static UI_FromWhere instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_FromWhere", typeof(GameObject)));
					obj.name = "UI_FromWhere";
					_instance = obj.GetComponent<UI_FromWhere>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public UI_ItemSlot item_slot;
		public TextLabel txt_name;
		public TextLabel txt_where;
		public ButtonControl btn_close;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void Show(GameItem item)
		{
			item_slot.Setup(item);
			txt_name.SetText(item.GetName());
			// Cleared first, so the lines of the item shown before do not stay up while the new
			// request runs.
			txt_where.SetText("");

			// Reopening while already active does not raise the input layer again, so one Close
			// balances it.
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			FadeIn();
			StartCoroutine(LoadWhere(item.item_ref_id));
		}

		IEnumerator LoadWhere(int item_ref_id)
		{
			JsonDic result = new JsonDic();
			yield return GameServerClient.GetInstance().GetItemFromWhere(item_ref_id, result);
			if (result.GetString("result") != "ok")
			{
				Close();
				UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}

			List<string> lines = new List<string>();
			foreach (object id in result.GetArray("maps"))
			{
				RefMap.RefMap_Record map;
				// MiniJSON returns numbers as boxed values, so each id is converted first. Ids
				// missing from the map table are skipped without a line.
				if (RefMap.GetInstance()._table_data.TryGetValue(System.Convert.ToInt32(id), out map))
					lines.Add(MultiLangTable.GetString("FROMWHERE_STAGE", map.floor, map.stage));
			}
			foreach (object id in result.GetArray("chests"))
			{
				RefItem.RefItem_Record chest = RefItem.GetItem(System.Convert.ToInt32(id));
				if (chest != null)
					lines.Add(MultiLangTable.GetString("FROMWHERE_CHEST", chest.name));
			}
			if (result.GetBool("shop"))
				lines.Add(MultiLangTable.GetString("FROMWHERE_SHOP"));
			// For example, no maps, no chests and shop false give just this one line.
			if (lines.Count == 0)
				lines.Add(MultiLangTable.GetString("FROMWHERE_NONE"));

			// Lines are joined with newlines into the single label.
			txt_where.SetText(string.Join("\n", lines.ToArray()));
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
	}
}
