/*
 * Fills a fixed pool of menu items with event groups, tracks which item is selected, and sends the
 * chosen group's maps to UI_Stage_Normal.instance. Refresh assigns groups to items in order, and
 * the item handlers call back into OnSelect* methods. Each of those clears the lock reason,
 * rebuilds the maps, reapplies the selected item's lock reason and shows the schedule button only
 * for the floor-scheduled group. While that group is selected, Update polls the opened and closed
 * lists shared with BuildScheduleStateForFloorScheduled and rebuilds the maps when an event
 * changes state.
 */
using UnityEngine;
using UI_Stage_Event_Item = GarriNex.MainUI.UI_Stage_Event_Menu_Item;
using GarriNex;
using System.Collections;
using System.Collections.Generic;
using A;
using GarriNex.SandBox;
using EventInfo = GarriNex.EventScheduleInfo;

namespace GarriNex.MainUI
{
	public class UI_Stage_Event_MenuV2 : TelteLor.UI.PopupPanel
	{
		public UI_Stage_Event_MenuV2_SubMenu sub_menu;
		public UI_Stage_Event_MenuV2_Item[] menui_item_soruces;
		public UI_Stage_Event_MenuV2_Item selected_item;
		public TelteLor.UI.ButtonControl btn_show_schedule;
		/// <summary>
		/// Holds the item that was selected before a submenu opened, so that
		/// OnCancelSelectSubMenuItem can restore it.
		/// </summary>
		UI_Stage_Event_MenuV2_Item befor_selection = null;

		/// <summary>
		/// Time.time value before which ProcessShardDungeonState skips its check; starting at 0
		/// lets the first check run at once.
		/// </summary>
		private float _shard_dungeon_next_update = 0f;
		private int refresh_count;

		/// <summary>
		/// Filled by BuildScheduleStateForFloorScheduled and read by OnSelectFloorEventListItem and
		/// ProcessShardDungeonState; its order follows the source array.
		/// </summary>
		private List<EventInfo> closed_events = new List<EventInfo>();
		private List<EventInfo> opned_events = new List<EventInfo>();

		override public void Start()
		{
			base.Start();
			// The callback is bound by method name, so renaming OnBtnShowSchedule breaks the
			// button.
			this.btn_show_schedule.SetCallback(this.gameObject, "OnBtnShowSchedule");
		}

		public override void Update()
		{
			base.Update();
			// Open and close polling runs only while the floor-scheduled item is the current
			// selection.
			if (selected_item != null &&
			    selected_item.StageType == UI_Stage_Event_Item.EventStageType.FLOOR_SCHEDULES_DUNGEON)
			{
				ProcessShardDungeonState();
			}
		}

		public void OnOpenSubMenu( UI_Stage_Event_MenuV2_Item selecte_item)
		{
			// Must be captured before ChangeSelectStateUI replaces selected_item, or cancelling
			// would restore the new item.
			this.befor_selection = this.selected_item;

			this.ChangeSelectStateUI( selecte_item );

			this.sub_menu.transform.localPosition = selecte_item.transform.localPosition;
			this.sub_menu.Setup( selecte_item );
		}

		public void OnCancelSelectSubMenuItem()
		{
			this.ChangeSelectStateUI( this.befor_selection );
			this.befor_selection = null;
		}

		/// <summary>
		/// Unselects the current item, then walks every item and keeps only new_item selected; a
		/// null or unknown new_item leaves nothing selected, for example when cancelling with no
		/// earlier selection.
		/// </summary>
		public void ChangeSelectStateUI( UI_Stage_Event_MenuV2_Item new_item )
		{
			if( this.selected_item != null ) {
				this.selected_item.SetUnselect();
				this.selected_item = null;
			}

			foreach( UI_Stage_Event_MenuV2_Item item in this.menui_item_soruces)
			{
				if(item == new_item)
				{
					this.selected_item = item;
				}
				else
				{
					item.SetUnselect();
				}
			}

			if(this.selected_item != null)
			{
				this.selected_item.SetSelect();
			}
		}

		public void OnSelectEventMenuItem( EventInfo event_info )
		{
			// maps 구성
			UI_Stage_Normal.instance.SetLockReason( string.Empty );
			// The lock reason was reset to empty first; the selected item's reason is set again
			// below only when non-empty, and selected_item must not be null.
			UI_Stage_Normal.instance.SetEventMaps( event_info );
			if( !string.IsNullOrEmpty( this.selected_item.LockReason ) ) {
				UI_Stage_Normal.instance.SetLockReason( this.selected_item.LockReason );
			}

			this.btn_show_schedule.gameObject.SetActive(false);

			// The show effect plays only when the stage panel is already active.
			if( UI_Stage_Normal.instance.gameObject.activeSelf ) {
				UI_Stage_Normal.instance.ApplyShowEffect();
			}
		}

		public void OnSelectFloorEventListItem( EventInfo[] event_infos )
		{
			EventInfo top_open_floor_event = null;
			BuildScheduleStateForFloorScheduled(event_infos);
			// When nothing is open, the first closed event becomes the top event, so event_infos
			// must then hold at least one event; otherwise the top event stays null.
			if(opned_events.Count == 0)
			{
				top_open_floor_event = closed_events[0];
			}
			// maps 구성
			UI_Stage_Normal.instance.SetLockReason( string.Empty );
			UI_Stage_Normal.instance.SetFloorEventsDungeonMaps( opned_events.ToArray(), top_open_floor_event );
			if( !string.IsNullOrEmpty( this.selected_item.LockReason ) ) {
				UI_Stage_Normal.instance.SetLockReason( this.selected_item.LockReason );
			}

			this.btn_show_schedule.gameObject.SetActive(true);

			if( UI_Stage_Normal.instance.gameObject.activeSelf ) {
				UI_Stage_Normal.instance.ApplyShowEffect();
			}
		}

		public void OnSelectInfiniteMenuItem()
		{
			// maps 구성
			UI_Stage_Normal.instance.SetLockReason( string.Empty );
			UI_Stage_Normal.instance.SetInfiniteDungeonMaps();
			if( !string.IsNullOrEmpty( this.selected_item.LockReason ) ) {
				UI_Stage_Normal.instance.SetLockReason( this.selected_item.LockReason );
			}

			this.btn_show_schedule.gameObject.SetActive(false);

			if( UI_Stage_Normal.instance.gameObject.activeSelf ) {
				UI_Stage_Normal.instance.ApplyShowEffect();
			}
		}

		public void OnSelectDayOfWeekMenuItem( EventInfo[] events)
		{
			// maps 구성
			UI_Stage_Normal.instance.SetLockReason( string.Empty );
			UI_Stage_Normal.instance.SetDayOfWeekDungeonMaps(events);
			if( !string.IsNullOrEmpty( this.selected_item.LockReason ) ) {
				UI_Stage_Normal.instance.SetLockReason( this.selected_item.LockReason );
			}
			this.btn_show_schedule.gameObject.SetActive(false);

			if( UI_Stage_Normal.instance.gameObject.activeSelf ) {
				UI_Stage_Normal.instance.ApplyShowEffect();
			}
		}

		/// <summary>
		/// Orders events by their map's floor, then by stage; for example floor 2 stage 5 sorts
		/// before floor 3 stage 1. Each event needs a non-null event_schedule.
		/// </summary>
		private sealed class CompairDayOfWeek : IComparer<EventInfo>
		{
			public int Compare(EventInfo i1, EventInfo i2)
			{
				RefMap.RefMap_Record _map1 = SandBox.RefMap.GetInstance().GetMap(i1.event_schedule.map_id);
				RefMap.RefMap_Record _map2 = SandBox.RefMap.GetInstance().GetMap(i2.event_schedule.map_id);

				if(_map1.floor != _map2.floor)
				{
					return (_map1.floor - _map2.floor);
				}

				return _map1.stage - _map2.stage;
			}
		}

		/// <summary>
		/// Orders events by ascending open time.
		/// </summary>
		private sealed class ComparReadyList : IComparer<EventInfo>
		{
			public int Compare(EventInfo i1, EventInfo i2)
			{
				return i1.GetOpenTime().CompareTo(i2.GetOpenTime());
			}
		}

		/// <summary>
		/// Clears both lists and splits the events by IsOpened as of this call, so every later
		/// comparison works from this snapshot.
		/// </summary>
		private void BuildScheduleStateForFloorScheduled(EventInfo[] infos)
		{
			opned_events.Clear();
			closed_events.Clear();
			foreach( EventInfo info in infos )
			{
				if( info.IsOpened() )
				{
					opned_events.Add(info);
				}
				else
				{
					closed_events.Add(info);
				}
			}
		}

		private void ProcessShardDungeonState()
		{
			bool need_update = false;
			// With no open events, the next-check time is never pushed ahead, so the check repeats
			// every frame until something opens.
			if( _shard_dungeon_next_update < UnityEngine.Time.time )
			{
				//if any map is open, need to refresh
				foreach( EventInfo info in closed_events )
				{
					// A closed event that is now open means the map list is out of date.
					if( info.IsOpened() )
					{
						need_update = true;
						break;
					}
				}

				//if any map is close, stop and refresh
				foreach( EventInfo info in opned_events )
				{
					if( !info.IsOpened() )
					{
						need_update = true;
						break;
					}
					else
					{
						// Each still-open event pushes the next check one second past the current
						// time.
						_shard_dungeon_next_update = UnityEngine.Time.time + 1f;
					}
				}

				if( need_update )
				{
					//refresh all items
					string strData = TelteLor.UI.MultiLangTable.GetString("NOTICE_SHARDDUNGEON_SCHEDULE_UPDATE");
					// On a change, this posts a notice, fetches the floor-scheduled events again,
					// rebuilds both lists and the maps, and plays the show effect without checking
					// whether the panel is active.
					Popup.UI_Popup_Warning_Notice.instance.PushNotice( strData );

					EventInfo[] floor_scheduled_events = EventManager.GetInstance().GetEventsByType(53);
					BuildScheduleStateForFloorScheduled(floor_scheduled_events);
					EventInfo top_open_floor_event = null;
					// Same rule as OnSelectFloorEventListItem: with no open events, the first
					// closed event is the top event.
					if(opned_events.Count == 0)
					{
						top_open_floor_event = closed_events[0];
					}

					UI_Stage_Normal.instance.SetFloorEventsDungeonMaps( opned_events.ToArray(), top_open_floor_event );
					UI_Stage_Normal.instance.ApplyShowEffect();
				}
			}
		}

		public void Refresh()
		{
			// Items are filled in fixed order and each filled group takes the next slot.
			// Day-of-week and floor-scheduled are skipped when empty; types 1, 0 and the infinite
			// dungeon always take a slot. Example: no day-of-week events leaves slot 0
			// floor-scheduled, 1 type 1, 2 type 0, 3 infinite, and the rest hidden.
			sub_menu.gameObject.SetActive(false);

			EventInfo[] events = null;
			int menu_item_source_index = 0;


			//DayOfWeek
			List<EventInfo> dayofweek_events = new List<EventInfo>();
			// Types 51 and 52 merge into one day-of-week group; only events with a schedule are
			// kept, because the comparer reads event_schedule.
			events = EventManager.GetInstance().GetEventsByType(51);
			foreach( EventInfo info in events )
			{
				if(info.event_schedule != null)
				{
					dayofweek_events.Add(info);
				}
			}

			events = EventManager.GetInstance().GetEventsByType(52);
			foreach( EventInfo info in events )
			{
				if(info.event_schedule != null)
				{
					dayofweek_events.Add(info);
				}
			}

			if(dayofweek_events.Count != 0)
			{
				dayofweek_events.Sort(new CompairDayOfWeek());
				this.menui_item_soruces[menu_item_source_index].Setup( dayofweek_events.ToArray() );
				++menu_item_source_index;
			}

			//FloorScheduleEvent Dungeon
			events = EventManager.GetInstance().GetEventsByType(53);
			if(events != null && events.Length >0)
			{
				this.menui_item_soruces[menu_item_source_index].Setup(events);

				// Also seeds the opened and closed lists so polling has a starting state.
				BuildScheduleStateForFloorScheduled(events);
				++menu_item_source_index;
			}

			events = EventManager.GetInstance().GetEventsByType(1);
			this.menui_item_soruces[menu_item_source_index].Setup( events );
			++menu_item_source_index;

			events = EventManager.GetInstance().GetEventsByType(0);
			this.menui_item_soruces[menu_item_source_index].Setup( events );
			++menu_item_source_index;

			//infinite Dungeon
			this.menui_item_soruces[menu_item_source_index].SetupInfiiteDungeon();
			++menu_item_source_index;

			//Activation
			for(; menu_item_source_index< this.menui_item_soruces.Length; ++menu_item_source_index)
			{
				// Slots left over after all groups are assigned are deactivated.
				this.menui_item_soruces[menu_item_source_index].SetActive(false);
			}
		}

		public void OnBtnShowSchedule( TelteLor.UI.ButtonControl btn )
		{
			UI_ShardDungeonSchedule.instance.Show();
		}

		public void RefreshConstraintsInfo()
		{
			// Only active items are refreshed.
			foreach( UI_Stage_Event_MenuV2_Item item in this.menui_item_soruces)
			{
				if(item.gameObject.activeSelf)
				{
					item.RefreshConstraintsInfo();
				}
			}
		}

		/// <summary>
		/// 특정 이벤트가 선택 되도록 만든다.
		/// </summary>
		/// <param name="season_id"></param>
		/// <param name="floor"></param>
		public void SelectEventItem(int season_id, int floor)
		{
			// Active items are unselected, but selected_item itself is left as it is.
			foreach( UI_Stage_Event_MenuV2_Item item in this.menui_item_soruces)
			{
				if(item.gameObject.activeSelf)
				{
					item.SetUnselect();
				}
			}
			this.btn_show_schedule.gameObject.SetActive(false);

			bool can_open = true;
			//이벤트
			RefMap.RefMap_Floor _floor = null;
			// The infinite season's floors are looked up separately from the event floors.
			if (season_id == RefMap.GetInstance()._infinite_season.season)
			{
				_floor = RefMap.GetInstance()._infinite_season.GetFloor(floor);
			}
			else
			{
				_floor = RefMap.GetInstance().GetFloorEvent(season_id, floor);
			}

			if (_floor != null)
			{
				RefMap.RefMap_Record map = _floor.GetFirstMap();

				// Map types 111, 21 and 12 each need their content to be open; any other map type
				// is allowed.
				switch (map.map_type)
				{
				case 111:
					if (!ContentOpenManager.Instance.IsContentOpened(ContentOpenManager.ContentType.EVENT_DROPGOLD))
					{
						can_open = false;
					}
					break;

				case 21:
					if (!ContentOpenManager.Instance.IsContentOpened(ContentOpenManager.ContentType.EVENT_POWER_OF_GALAXY))
					{
						can_open = false;
					}
					break;

				case 12:
					if (!ContentOpenManager.Instance.IsContentOpened(ContentOpenManager.ContentType.EVENT_ESCAPE))
					{
						can_open = false;
					}
					break;
				}

				if(!can_open)
				{
					//don't select
					return;
				}

				// The first matching item is force-selected and the method returns; inactive items
				// are matched too, and an unknown floor selects nothing.
				foreach( UI_Stage_Event_MenuV2_Item item in this.menui_item_soruces)
				{
					if(item.MapType == map.map_type)
					{
						item.ForceSetSelect(season_id,floor);
						return;
					}
				}
			}
		}

		public void SelectEventItem(int map_type)
		{
			// Unlike the other overload, every active matching item is selected through its button
			// handler, not just the first one.
			foreach( UI_Stage_Event_MenuV2_Item item in this.menui_item_soruces)
			{
				if(item.gameObject.activeSelf && item.MapType == map_type)
				{
					item.OnBtnSelect(null);
				}
			}
		}

		public void RefreshEnergyEvent()
		{
			foreach( UI_Stage_Event_MenuV2_Item item in this.menui_item_soruces)
			{
				if(item.gameObject.activeSelf)
				{
					item.RefreshEnergyEvent();
				}
			}
		}

		/// <summary>
		/// Returns the first active item whose map type matches, or null when none does.
		/// </summary>
		public UI_Stage_Event_MenuV2_Item FindEventItemByMapType(int map_type)
		{
			foreach (UI_Stage_Event_MenuV2_Item item in this.menui_item_soruces)
			{
				if (item.gameObject.activeSelf && item.MapType == map_type)
				{
					return item;
				}
			}
			return null;
		}
	}
}
