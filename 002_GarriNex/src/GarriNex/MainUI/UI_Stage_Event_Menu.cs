/*
 * Builds and drives a horizontal scrolling menu of event stage entries. Refresh clears the board
 * and asks the event manager for active menus by content kind. It then clones pooled prefab items
 * for each group, stores them in the inherited items array and calls PostBuildItemList. A touch is
 * resolved by matching the hit collider against each sub-entry's collider. SelectEventItem keeps
 * one selected sub-entry and pushes its constraint, lock reason and map set to UI_Stage_Normal.
 * The Find methods only search the items built by the last Refresh.
 */
using System;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;
using GarriNex.SandBox;
using UnityEngine;
using EventInfo = GarriNex.EventScheduleInfo;
using DungeonInfo = GarriNex.EventScheduleInfo.DungeonInfo;
using Event_EventData = GarriNex.EventManager;

namespace GarriNex.MainUI
{
    public class UI_Stage_Event_Menu : ScrollBoardControlH
    {
        /// <summary>
        /// Templates indexed by slot count minus one: MakeItem(n) clones entry n-1, so a multi-map
        /// entry for three maps uses the third template.
        /// </summary>
        public UI_Stage_Event_Menu_Item[] item_num_soruces;
        /// <summary>
        /// Cleared in Awake and Refresh so no reference to a despawned clone is kept as the
        /// selection.
        /// </summary>
        UI_Stage_Event_Menu_Item.InMenuItem selected;

        public UI_Stage_Event_Menu_Item.InMenuItem SelectedMenuItem
        {
            get { return selected; }
        }        
        public override void Awake()
        {
            base.Awake();
            selected = null;
            items = null;
            // Templates stay hidden so only pooled clones appear in the board.
            foreach (UI_Stage_Event_Menu_Item scr2 in this.item_num_soruces) 
                scr2.gameObject.SetActive(false);
        }
        /// <summary>
        /// in_item_num must be from 1 to item_num_soruces.Length. The clone is parented under
        /// scroll_root and given this menu as owner. Its event mark stays hidden until a later
        /// SetEnergyReduceEvent decides.
        /// </summary>
        UI_Stage_Event_Menu_Item MakeItem(int in_item_num) {
            UI_Stage_Event_Menu_Item source = this.item_num_soruces[in_item_num - 1];
            Transform clone_obj = Pool.Spawn(source.transform);
            clone_obj.gameObject.SetActive(true);
            ChildAttachData.AttachToParent(scroll_root, clone_obj);

            UI_Stage_Event_Menu_Item menu_item = clone_obj.GetComponent<UI_Stage_Event_Menu_Item>();
            menu_item.owner = this;
            menu_item.tr_event_mark.gameObject.SetActive(false);

            return menu_item;
        }
        /// <summary>
        /// Returns the clone to the pool, matching the Pool.Spawn in MakeItem.
        /// </summary>
        public override void DeleteItem(ScrollBoardItemH item) {
            Pool.Despawn(item.transform);
        }
        /// <summary>
        /// Build order: one entry per single-map event, then one merged day-of-week entry, then the
        /// infinite dungeon entry, which is always added, then at most one multi-map entry.
        /// </summary>
        public void Refresh()
        {
            selected = null;
            RemoveAllItems();
            List<UI_Stage_Event_Menu_Item> set_list = new List<UI_Stage_Event_Menu_Item>();
            UI_Stage_Event_Menu_Item item;
            foreach (EventInfo ei in Event_EventData.instance.GetActivMapMenus(Event_EventData.EventContents.SINGLE_MAP)) {
                item = MakeItem(1);
                item.SetupSingleMenu(ei);
                set_list.Add(item);
            }
            // Both day-of-week categories merge into one list. Events without dungeon_info are
            // skipped because SetupDayOfWeekDungeon reads dungeon_info.map_id.
            List<EventInfo> ev_list_DAY_OF_WEEK = new List<EventInfo>();
            foreach (EventInfo ei in Event_EventData.instance.GetActivMapMenus(Event_EventData.EventContents.DUNGEON_DAY_OF_WEEK_MAP1)) {
                if(null != ei.dungeon_info)
                    ev_list_DAY_OF_WEEK.Add(ei);
            }
            foreach (EventInfo ei in Event_EventData.instance.GetActivMapMenus(Event_EventData.EventContents.DUNGEON_DAY_OF_WEEK_MAP2)) {
                if (null != ei.dungeon_info)
                    ev_list_DAY_OF_WEEK.Add(ei);
            }
            // The merged entry is only built when at least one event survived the filter.
            if (ev_list_DAY_OF_WEEK.Count != 0)
            {
                item = MakeItem(1);
                item.SetupDayOfWeekDungeon(ev_list_DAY_OF_WEEK.ToArray());
                set_list.Add(item);
            }
            item = MakeItem(1);
            item.SetupInfiniteDungeon();
            set_list.Add(item);
            EventInfo[] map_list = Event_EventData.instance.GetActivMapMenus(Event_EventData.EventContents.MULTIPLE_MAP);
            // The multi-map entry needs a template with matching slot count: with three templates,
            // four active multi-map events produce no entry at all.
            if (map_list.Length > 0 && map_list.Length <= this.item_num_soruces.Length)
            {
                item = MakeItem(map_list.Length);
                item.SetupMultipleMenu(map_list);
                set_list.Add(item);
            }

            // items is only replaced after every clone is set up; PostBuildItemList runs on the
            // finished array.
            items = set_list.ToArray();
            PostBuildItemList();
        }
        /// <summary>
        /// Stops at the first item with a matching map_type. If that item has no sub-entries, it
        /// returns null without checking later items.
        /// </summary>
        public UI_Stage_Event_Menu_Item.InMenuItem FindFirstMenuItemByMapType(int map_type) {
            foreach (UI_Stage_Event_Menu_Item raw in items) {
                UI_Stage_Event_Menu_Item item = (UI_Stage_Event_Menu_Item)raw;
                if (item.map_type == map_type) {
                    if (item.menu_items == null || item.menu_items.Length == 0)
                        return null;
                    return item.menu_items[0];
                }
            }
            return null;
        }
        /// <summary>
        /// A sub-entry with an event matches on exact season and floor. For day-of-week categories,
        /// season alone is enough. Example: searching season 3, floor 2 against a day-of-week event
        /// whose first dungeon is season 3, floor 1 returns that sub-entry. Sub-entries without an
        /// event match when the infinite season equals season.
        /// </summary>
        public UI_Stage_Event_Menu_Item.InMenuItem FindItem(int season, int floor) {
            foreach (UI_Stage_Event_Menu_Item raw in items) {
                UI_Stage_Event_Menu_Item item = (UI_Stage_Event_Menu_Item)raw;
                foreach (UI_Stage_Event_Menu_Item.InMenuItem menu in item.menu_items) {
                    EventInfo info = menu.event_info;
                    if (null != info) 
                    {
                        List<DungeonInfo> dungeon_list = info.dungeon_list;
                        DungeonInfo dg_info;
                        foreach (DungeonInfo da_loop in dungeon_list) 
                        {
                            dg_info = da_loop;
                            if (dg_info.season == season && dg_info.floor == floor)
                                return menu;
                            else if (dg_info.season == season) 
                                if (info.category == EventCategory.DUNGEON_DAY_OF_WEEK_MAP1 || info.category == EventCategory.DUNGEON_DAY_OF_WEEK_MAP2)
                                    return menu;
                        }
                    }
                    else if (RefMap.GetInstance()._infinite_season.season == season)
                        return menu;
                }
            }
            return null;
        }
        UI_Stage_Event_Menu_Item.InMenuItem FindItem(Collider col) {
            foreach (UI_Stage_Event_Menu_Item raw in items) {
                UI_Stage_Event_Menu_Item item = (UI_Stage_Event_Menu_Item)raw;
                foreach (UI_Stage_Event_Menu_Item.InMenuItem ei in item.menu_items) 
                    if (ei.col == col)
                        return ei;
            }
            return null;
        }
        /// <summary>
        /// A click counts only when items exist, the touch is inside the clipper and the collider
        /// under it is the one pressed at touch start. Dragging off the entry cancels the click.
        /// </summary>
        protected override void Process_ItemClick(TouchData touch) 
        {
            if (items == null)
                return;
            if (!clipper.IsTouchInside(touch))
                return;
            Collider col = InputModule.HitCollider(touch.pos);
            if (col_start == null || col != col_start )
                return;
            UI_Stage_Event_Menu_Item.InMenuItem item_selected = FindItem(col);
            if (item_selected != null)
            {
                SelectEventItem(item_selected);
                UI_Stage_Normal.instance.ApplyShowEffect();
            }
        }
        /// <summary>
        /// Reselecting the current entry is a no-op, so UI_Stage_Normal is not reloaded. The old
        /// highlight is cleared before the new one is set. Then the constraint and lock reason are
        /// pushed before the map list.
        /// </summary>
        public void SelectEventItem(UI_Stage_Event_Menu_Item.InMenuItem item)
        {
            if (selected == item)
                return;
            if (selected != null)
                selected.OnSelect(false);
            selected = item;
            selected.OnSelect(true);
            UI_Stage_Normal.instance.SetStageConstrain(item.owner.StageConstraint);
            UI_Stage_Normal.instance.SetLockReason(item.LockReson);
            // INFINITE_DUNGEON and DAYOFWEEK_DUNGEON have their own loaders. Every other type
            // falls to SetEventMaps with the sub-entry's event.
            switch(item.GetEventStageType())
            {
                case UI_Stage_Event_Menu_Item.EventStageType.INFINITE_DUNGEON:
                    UI_Stage_Normal.instance.SetInfiniteDungeonMaps();
                break;
                case UI_Stage_Event_Menu_Item.EventStageType.DAYOFWEEK_DUNGEON:
                    UI_Stage_Normal.instance.SetDayOfWeekDungeonMaps(item.lnked_event_infos);
                break;
                default:
                    UI_Stage_Normal.instance.SetEventMaps(item.event_info);
                break;
            }
        }
        /// <summary>
        /// Updates every entry's reward counter without rebuilding the board.
        /// </summary>
        public void RefreshConstraintsInfo() {
            foreach (UI_Stage_Event_Menu_Item raw in items) {
                UI_Stage_Event_Menu_Item i = (UI_Stage_Event_Menu_Item)raw;
                i.RefreshNotiCount();
            }
        }
        public UI_Stage_Event_Menu_Item.InMenuItem FindEventItemByMapType(int map_type) {
            foreach (UI_Stage_Event_Menu_Item raw in items) {
                UI_Stage_Event_Menu_Item i = (UI_Stage_Event_Menu_Item)raw;
                if (i.map_type == map_type)
                    return i.menu_items[0];
            }
            return null;
        }
        /// <summary>
        /// 21 is the map_type that SetupInfiniteDungeon assigns.
        /// </summary>
        public UI_Stage_Event_Menu_Item.InMenuItem FindTreasureDungeon() {
            foreach (UI_Stage_Event_Menu_Item raw in items) {
                UI_Stage_Event_Menu_Item i = (UI_Stage_Event_Menu_Item)raw;
                if (i.map_type == 21)
                    return i.menu_items[0];
            }
            return null;
        }
        /// <summary>
        /// Items are checked in build order. Within a matching item, the first sub-entry whose
        /// event is activated is returned.
        /// </summary>
        public UI_Stage_Event_Menu_Item.InMenuItem FindActivedEventItemByMapType(int[] map_types) {
            List<int> l = new List<int>();
            l.AddRange(map_types);
            foreach (UI_Stage_Event_Menu_Item raw in items) {
                UI_Stage_Event_Menu_Item i = (UI_Stage_Event_Menu_Item)raw;
                if (l.Contains(i.map_type))
                {
                    foreach (UI_Stage_Event_Menu_Item.InMenuItem mi in i.menu_items) {
                        if (mi.event_info.IsActivated()) 
                            return mi;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Re-queries the energy-reduction event for each entry's map_type; a null result hides
        /// that entry's mark.
        /// </summary>
        public void RefreshEnergyEvent()
        {
            foreach (UI_Stage_Event_Menu_Item raw in items)
            {
                UI_Stage_Event_Menu_Item i = (UI_Stage_Event_Menu_Item)raw;
                if (null != i)
                    i.SetEnergyReduceEvent(UI_MoveToEvent.instance.GetEventMapTypedEnergyInfo(i.map_type));
            }
        }
    }
}
