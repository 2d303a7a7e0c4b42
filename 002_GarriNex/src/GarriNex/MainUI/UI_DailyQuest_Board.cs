using System.Collections.Generic;
using UnityEngine;
using TelteLor.UI;
using TelteLor.Scene;

using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The sub quest screen's daily quest list: a row for each daily (train) quest of the session,
	/// in slot order, and last the row of the reward for all of them.
	/// </summary>
	public class UI_DailyQuest_Board : ScrollBoardControl
	{
		public UI_DailyQuest_Item item_source;

		// 0: 보상 전, 1: 보상 받음
		public Texture[] tex_slot_board;

		public override void Awake()
		{
			base.Awake();

			item_source.gameObject.SetActive( false );
		}

		UI_DailyQuest_Item MakeNewItem()
		{
			Transform tr = Pool.Spawn( item_source.transform );
			tr.gameObject.SetActive( true );
			ChildAttachData.AttachToParent( scroll_root, tr );

			UI_DailyQuest_Item item = tr.GetComponent<UI_DailyQuest_Item>();
			item.owner = this;

			return item;
		}

		public void Setup()
		{
			HideItem( item_source.transform );
			RemoveAllItems();

			List<short> slots = new List<short>( A.GameServerClient.GetInstance().GetSession().GetSubQuestTrain().train_quest.Keys );
			slots.Sort();

			List<UI_DailyQuest_Item> rows = new List<UI_DailyQuest_Item>();
			foreach( short slot in slots )
			{
				UI_DailyQuest_Item row = MakeNewItem();
				row.Setup( A.GameServerClient.GetInstance().GetSession().GetSubQuestTrain().train_quest[slot] );
				rows.Add( row );
			}

			UI_DailyQuest_Item all_row = MakeNewItem();
			all_row.SetDailyQuestAllComplete();
			rows.Add( all_row );

			this.items = rows.ToArray();
			PostBuildItemList();
		}

		/// <summary>
		/// The rows' "go" buttons answer again.
		/// </summary>
		public void InitBtnState()
		{
			if( this.items == null )
				return;
			foreach( ScrollBoardItem item in this.items )
			{
				((UI_DailyQuest_Item)item).InitBtnState();
			}
		}
	}
}
