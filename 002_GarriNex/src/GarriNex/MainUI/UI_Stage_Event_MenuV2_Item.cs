/*
 * Shows one entry of the event stage menu and turns it into one of four stage types. The type
 * comes from the events it was given, or from the infinite dungeon's first floor when there are
 * none. Each Setup variant fills event_infos and then runs RefreshMenu, RefreshEnergyEventSchedule
 * and RefreshEventConstraints, in that order. The later two read first_map and _lock_reason, which
 * RefreshMenu sets. RefreshMenu picks the type, title, icon and lock reason. The other two toggle
 * the energy mark and the remaining-count badge. A click is routed to the owner menu by type, and
 * a schedule entry holding several events opens the owner's submenu instead.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UI_Stage_Event_Item = GarriNex.MainUI.UI_Stage_Event_Menu_Item;
using GarriNex.SandBox;
using A;
using TelteLor.UI;
using TelteLor;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
    public class UI_Stage_Event_MenuV2_Item : MonoBehaviour
    {
        /// <summary>
        /// Receives every selection, submenu and select-state call from this entry, so it must be
        /// assigned before any click or ForceSetSelect.
        /// </summary>
        public UI_Stage_Event_MenuV2 owner;

        public ButtonControl btn_select;        
        public TextLabel notice_count;
        public Transform tr_event_mark;
        public Transform tr_select;
        public TextLabel title;
        public MeshSprite icon;

        /// <summary>
        /// Set only by RefreshMenu; OnBtnSelect and ForceSetSelect branch on it, so it is
        /// meaningful only after a Setup call.
        /// </summary>
        private UI_Stage_Event_Item.EventStageType event_type;
        private RefMap.RefMap_Record first_map;


        /// <summary>
        /// Holds the events from the last Setup; an empty list is what marks the entry as the
        /// infinite dungeon.
        /// </summary>
        private List<EventScheduleInfo> event_infos = new List<EventScheduleInfo>();
        private EventScheduleInfo _energy_event = null;

        private StageRestraints.Constraint _constraints;


        /// <summary>
        /// Empty means unlocked; a non-empty value hides the count badge in RefreshEventConstraints
        /// and is copied by the submenu.
        /// </summary>
        private string _lock_reason = string.Empty;

        public UI_Stage_Event_Item.EventStageType StageType => event_type;
        public int MapType => first_map.map_type;
        /// <summary>
        /// Builds a new array on every read, so callers cannot change event_infos through it.
        /// </summary>
        public EventScheduleInfo[] Events => event_infos.ToArray();
        public EventScheduleInfo EnergyEvent => _energy_event;
        public StageRestraints.Constraint StageConstraints => _constraints;

        public string LockReason => _lock_reason;

        private void Awake()
        {
            // Registers OnBtnSelect by name as the button's click handler.
            btn_select.SetCallback(gameObject, "OnBtnSelect");
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void SetupInfiiteDungeon()
        {
            // Clearing the list is what steers RefreshMenu into its infinite-dungeon branch.
            event_infos.Clear();

            RefreshMenu();
            RefreshEnergyEventSchedule();
            RefreshEventConstraints();
        }

        public void Setup( EventScheduleInfo event_info )
        {
            event_infos.Clear();
            event_infos.Add(event_info);

            RefreshMenu();
            RefreshEnergyEventSchedule();
            RefreshEventConstraints();
        }

        public void Setup( EventScheduleInfo[] events )
        {
            event_infos.Clear();
            event_infos.AddRange(events);

            RefreshMenu();
            RefreshEnergyEventSchedule();
            RefreshEventConstraints();
        }

        /// <summary>
        /// Only the first event decides type and map, and a day-of-week event takes precedence over
        /// floor schedules.
        /// </summary>
        private void RefreshMenu()
        {
            gameObject.SetActive(true);
            EventScheduleInfo event_info = null;

            if ( event_infos.Count == 0 )
            {
                event_type = UI_Stage_Event_Item.EventStageType.INFINITE_DUNGEON;
                first_map = RefMap.GetInstance()._infinite_season.GetFloor(1).GetFirstMap();            
            }
            else
            {
                event_info = event_infos[0];
                if (event_info.day_of_week != null)
                {
                    event_type = UI_Stage_Event_Item.EventStageType.DAYOFWEEK_DUNGEON;
                    first_map = RefMap.GetInstance().GetMap(event_info.day_of_week.map_id);
                }
                else if (event_info.floors != null && event_info.floors.Length > 0)
                {
                    first_map = event_info.floors[0].GetFirstMap();
                    // A map_type of 41 selects FLOOR_SCHEDULES_DUNGEON; any other map type of a
                    // floor-scheduled event becomes SCHEDULE_DUNGEON.
                    switch (first_map.map_type)
                    {
                        case 41:
                            event_type = UI_Stage_Event_Item.EventStageType.FLOOR_SCHEDULES_DUNGEON;
                            break;

                        default:
                            event_type = UI_Stage_Event_Item.EventStageType.SCHEDULE_DUNGEON;
                            break;
                    }
                }
            }
            
            
            // Title and icon come from the first matching source in order: day-of-week text, the
            // event's own text ids, then the first map's season text.
            if ( event_type == UI_Stage_Event_Item.EventStageType.DAYOFWEEK_DUNGEON )
            {
                // 매일이벤트는 요일 텍스트표시
                title.SetText(MultiLangTable.GetString("DUNGEON_DAY_OF_WEEK"));
                icon.SetTexture("rune_common", AssetType.FILE);
            }
            else if (event_info !=null && event_info.event_category == 0 ) //EVENT_DUNGEON
            {
                title.SetText(RefGameText.GetName(event_info.name_text_id));
                icon.SetTexture(RefGameText.GetName(event_info.icon_text_id), AssetType.FILE);
            }
            else if (first_map != null)
            {
                title.SetText(RefGameText.GetName(first_map.season_id));
                // The icon name is the text one id after the season's name, e.g. season_id 300
                // gives title text 300 and icon text 301.
                icon.SetTexture(RefGameText.GetName(first_map.season_id + 1), AssetType.FILE);
            }
            else
            {
                Debug.LogError(string.Format("Unknow map shard dungeon event {0}", event_info.name_text_id));
                title.SetText(RefGameText.GetName(140100));
                icon.SetTexture(RefGameText.GetName(140101), AssetType.FILE);
            }

            // Cleared first so a lock from an earlier Setup does not carry over when the new map
            // type has no unlock check.
            _lock_reason = string.Empty;
            if ( first_map != null )
            {                
                switch ( first_map.map_type)
                {
                    case 12:
                        if ( !UserRecord.instance.IsOpenMovieCondition(UserRecord.OPEN_MOVIE_TYPE.ALL_DUNGEON))
                        {
                            _lock_reason = UI_Tutorial.GetUnlockStageCondition(UserRecord.OPEN_MOVIE_TYPE.ALL_DUNGEON);
                        }
                        break;

                    case 21:
                        if ( !UserRecord.instance.IsOpenMovieCondition(UserRecord.OPEN_MOVIE_TYPE.LAND_SILENCE))
                        {
                            _lock_reason = UI_Tutorial.GetUnlockStageCondition(UserRecord.OPEN_MOVIE_TYPE.LAND_SILENCE);
                        }
                        break;

                    case 111:
                        // Stays unlocked if either the full or the preview condition is open; the
                        // reason shown is always the full one.
                        if (!UserRecord.instance.IsOpenMovieCondition(UserRecord.OPEN_MOVIE_TYPE.LAND_SHADOW)
                        && !UserRecord.instance.IsOpenMovieCondition(UserRecord.OPEN_MOVIE_TYPE.LAND_SHADOW_PREVIEW))
                        {
                            _lock_reason = UI_Tutorial.GetUnlockStageCondition(UserRecord.OPEN_MOVIE_TYPE.LAND_SHADOW);
                        }
                        break;
                }
            }
        }

        private void RefreshEnergyEventSchedule()
        {
            if (first_map != null)
            {
                // The mark is shown only when an energy event exists for this map type and reports
                // itself open.
                _energy_event = UI_MoveToEvent.instance.GetEventMapTypedEnergyInfo(first_map.map_type);
                tr_event_mark.gameObject.SetActive(_energy_event == null ? false : _energy_event.IsOpened());
            }
            else
            {
                tr_event_mark.gameObject.SetActive(false);
            }
        }

        private void RefreshEventConstraints()
        {
            StageRestraints restraints = GameManager.instance.GetUserData().GetStageRestraints();
            if (first_map != null)
            {
                // When first_map is null, _constraints is not reassigned and keeps its previous
                // value.
                _constraints = restraints.GetConstraint(first_map.map_type);
            }
            // Provisional visibility; every branch below sets it again.
            notice_count.gameObject.SetActive(_constraints != null);
            // The count badge is never shown for a locked entry, even when constraints exist.
            if ( _constraints != null && string.IsNullOrEmpty(_lock_reason ) )
            {
                //--------------------------------------
                // 상위 이벤트레벨 정보인 경우
                if (event_infos.Count > 0 && event_infos[0] != null)
                {
                    // With a first event, the badge depends on that event being open; the
                    // infinite-dungeon case below always shows it.
                    if (event_infos[0].IsOpened())
                    {
                        notice_count.gameObject.SetActive(true);
                        // Gray marks an exhausted count, e.g. remain_count 0 and max_count 3 shows
                        // "0/3" in gray, while 2 of 3 shows "2/3" in white.
                        if (_constraints.remain_count > 0)
                            notice_count.SetColor(Color.white);
                        else
                            notice_count.SetColor(Color.gray);

                        notice_count.SetText(string.Format("{0}/{1}", _constraints.remain_count, _constraints.max_count));
                    }
                    else
                    {
                        notice_count.gameObject.SetActive(false);
                    }
                }
                else
                {
                    notice_count.gameObject.SetActive(true);
                    if (_constraints.remain_count > 0)
                        notice_count.SetColor(Color.white);
                    else
                        notice_count.SetColor(Color.gray);

                    notice_count.SetText(string.Format("{0}/{1}", _constraints.remain_count, _constraints.max_count));
                }
            }
            else
            {
                notice_count.gameObject.SetActive(false);
            }
        }

        //-------------------------------------------------
        // 컨트롤
        public void SetSelect()
        {
            tr_select.gameObject.SetActive(true);
        }

        public void SetUnselect()
        {
            tr_select.gameObject.SetActive(false );
        }

        /// <summary>
        /// Selects the entry from outside, e.g. to restore a previous choice. For a multi-event
        /// schedule it picks the event whose first map matches both season_id and floor, skipping
        /// the submenu; if nothing matches, nothing happens.
        /// </summary>
        public void ForceSetSelect(int season_id, int floor)
        {
            if (event_type == UI_Stage_Event_Item.EventStageType.SCHEDULE_DUNGEON
                && event_infos != null 
                && event_infos.Count > 1 )
            {
                foreach( var evt_info in event_infos )
                {
                    RefMap.RefMap_Record map = evt_info.floors[0].GetFirstMap();
                    if ( map.season_id == season_id && floor == map.floor )
                    {
                        owner.ChangeSelectStateUI(this);
                        owner.OnSelectEventMenuItem(evt_info);
                        SetSelect();
                        break;
                    }
                }
            }
            else
            {
                // Any other case behaves like a click, which for a multi-event schedule never
                // happens because the first branch catches it.
                OnBtnSelect(null);
            }
        }

        //---------------------------------------------
        // 이벤트
        public void OnBtnSelect( ButtonControl b)
        {
            switch (event_type)
            {
                case UI_Stage_Event_Item.EventStageType.SCHEDULE_DUNGEON:
                    // More than one event opens the submenu so the player picks one; a single
                    // event is selected directly.
                    if ( event_infos != null && event_infos.Count > 1 )
                    {
                        owner.OnOpenSubMenu(this);
                    }
                    else
                    {
                        owner.ChangeSelectStateUI(this);
                        owner.OnSelectEventMenuItem(event_infos[0]);
                        SetSelect();
                    }
                    break;

                case UI_Stage_Event_Item.EventStageType.INFINITE_DUNGEON:
                    owner.ChangeSelectStateUI(this);
                    owner.OnSelectInfiniteMenuItem();
                    break;


                case UI_Stage_Event_Item.EventStageType.DAYOFWEEK_DUNGEON:
                    owner.ChangeSelectStateUI(this);
                    owner.OnSelectDayOfWeekMenuItem(event_infos.ToArray());
                    break;

                case UI_Stage_Event_Item.EventStageType.FLOOR_SCHEDULES_DUNGEON:
                    owner.ChangeSelectStateUI(this);
                    owner.OnSelectFloorEventListItem(event_infos.ToArray());
                    break;

            }
        }

        /// <summary>
        /// Public re-runs of the badge and mark refreshes; they reuse the type, map and lock reason
        /// from the last Setup.
        /// </summary>
        public void RefreshConstraintsInfo()
        {
            RefreshEventConstraints();
        }

        public void RefreshEnergyEvent()
        {
            RefreshEnergyEventSchedule();
        }
    }
}
