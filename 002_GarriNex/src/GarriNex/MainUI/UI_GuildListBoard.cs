using System.Collections.Generic;
using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A list of guilds, one row each from item_source; no_list_exist shows while it is empty.
	/// </summary>
	public class UI_GuildListBoard : ScrollBoardControl
	{
		public UI_GuildListBoard_Item item_source;
		public Transform no_list_exist;

		public bool AlwaysScroll
		{
			set { always_scroll = value; }
		}

		public int Count
		{
			get { return items == null ? 0 : items.Length; }
		}

		public override void Start()
		{
			base.Start();
			item_source.gameObject.SetActive(false);
		}

		public void ScrollLock(bool b)
		{
			SetLockTouch(b);
		}

		public void SetGuilds(List<Guild> guilds)
		{
			RemoveAllItems();
			List<ScrollBoardItem> rows = new List<ScrollBoardItem>();
			foreach (Guild g in guilds)
			{
				GameObject obj = (GameObject)Instantiate(item_source.gameObject);
				obj.transform.SetParent(scroll_root, false);
				obj.SetActive(true);
				UI_GuildListBoard_Item row = obj.GetComponent<UI_GuildListBoard_Item>();
				row.owner = this;
				row.Setup(g);
				rows.Add(row);
			}
			items = rows.ToArray();
			PostBuildItemList();
			no_list_exist.gameObject.SetActive(rows.Count == 0);
		}

		/// <summary>
		/// Closes the row that is open, if one is.
		/// </summary>
		public void CloseSelection()
		{
			if (selected_item != null)
			{
				selected_item.OnDeselected();
			}
		}

		public void ClearSelect()
		{
			CloseSelection();
			selected_item = null;
		}
	}
}
