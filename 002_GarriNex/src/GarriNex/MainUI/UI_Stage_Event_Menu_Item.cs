/*
 * Implements one horizontal scroll-board entry of the event stage menu, which holds one or more
 * InMenuItem slots. Each Setup method fills the slots and sets map_type. It then refreshes the
 * reward counter, the energy-reduction mark and the lock state. map_type selects the stage
 * constraint, the help guide and the unlock rule. Day-of-week dungeon events are grouped by stage
 * into chains ordered by floor, and one event is picked to represent the entry. While an
 * energy-reduction event is attached, Update re-checks its mark about once a second.
 */
using System;
using System.Collections.Generic;
using TelteLor.Scene;
using TelteLor.UI;
using GarriNex.SandBox;
using UnityEngine;
using EventInfo = GarriNex.EventScheduleInfo;
using DungeonInfo = GarriNex.EventScheduleInfo.DungeonInfo;
using Event_EventData = GarriNex.EventManager;
using Event_LocalSchedule_Info = GarriNex.EventManager;
using Logic_EventPeriodData = A.GameSession;
using ProductStorage = GarriNex.GameManager;
using TutorialInfo = GarriNex.UserRecord;

namespace GarriNex.MainUI 
{
    public class UI_Stage_Event_Menu_Item : ScrollBoardItemH
    {
        /// <summary>
        /// A selectable slot holds an event_info, a linked chain plus a representative event, or
        /// neither (infinite dungeon). Its collider is what the menu uses for hit testing.
        /// </summary>
        [Serializable]
        public class InMenuItem
        {
            public UI_Stage_Event_Menu_Item owner;
            public FrameBoard selected;
            public MeshSprite ms_icon;
            public TextLabel label;
            public Collider col;
            public EventInfo event_info;
            public EventInfoLnk[] lnked_event_infos;
            public EventStageType event_dungeon_type;
            /// <summary>
            /// Empty means unlocked. Any other text is the reason shown and greys the slot.
            /// </summary>
            string menu_lock_reason = string.Empty;

            /// <summary>
            /// Also clears chain data a pooled clone may still hold from an earlier setup.
            /// </summary>
            public void Setup(EventInfo ei)
            {
                event_dungeon_type = EventStageType.SCHEDULE_DUNGEON;
                lnked_event_infos = null;
                event_info = ei;

                label.SetText(RefGameText.GetName(ei.name));
                ms_icon.SetTexture(RefGameText.GetName(ei.menu_icon), AssetType.RESOURCES);
                selected.gameObject.SetActive(false);
            }
            /// <summary>
            /// Slots without an event, such as the infinite dungeon slot, count as available.
            /// </summary>
            public bool IsAvailable()
            {
                if (null != event_info)
                    return event_info.IsActivated();
                return true;
            }
            public EventStageType GetEventStageType()
            {
                return event_dungeon_type;
            }
            public void OnSelect(bool select)
            {
                selected.gameObject.SetActive(select);
            }
            /// <summary>
            /// A non-empty reason switches to the grayscale shader and gray text; empty restores
            /// the basic shader and white.
            /// </summary>
            public void SetLockReason(string lock_reason) {
             menu_lock_reason = lock_reason;
             if (string.IsNullOrEmpty(menu_lock_reason))
             {
                 ms_icon.SetShader(Shader.Find("DSCommon/UI/Basic"));
                 label.SetColor(Color.white);
             }
             else
             {
                 ms_icon.SetShader(Shader.Find("DSCommon/UI/Grayscale"));
                 label.SetColor(Color.gray);
             }

            }
            public string LockReson
            {
                get { return menu_lock_reason; }
            }
        }
        /// <summary>
        /// Slot 0 is the only slot used by single, day-of-week and infinite setups, and it is the
        /// source of map_type.
        /// </summary>
        public InMenuItem[] menu_items;
        public TextLabel notice_count;
        public int map_type;
        public ButtonControl btn_help;
        public Transform tr_event_mark;
        EventInfo energy_reduce_event;
        /// <summary>
        /// 0 turns off polling in Update; any other value is the Time.time at which the mark is
        /// next re-checked.
        /// </summary>
        float next_event_update_time;
        /// <summary>
        /// Indexes the event-period stage constraints by map_type. RefreshNotiCount hides the
        /// counter when this yields null.
        /// </summary>
        public StageRestraints.Constraint StageConstraint {
            get {
                Logic_EventPeriodData evpdata = ProductStorage.GetInstance().FindProductStorage<Logic_EventPeriodData>();
                StageRestraints info = evpdata._stage_constraint;
                return info[map_type];
            }
        }
        /// <summary>
        /// Releases the icon texture of every slot.
        /// </summary>
        void OnPool_Despawn()
        {
            foreach (InMenuItem im in menu_items)
            {
                im.ms_icon.DiscardTexture();
            }
        }
        public EventInfo EnergyEvent
        {
            get { return energy_reduce_event; }
        }
        void Awake() 
        {
            btn_help.SetCallback(this.gameObject, "OnBtnInfoHelp");
        }
        /// <summary>
        /// Requires slot 0 to be set up already with an event that has at least one map group.
        /// map_type is taken from that group's first map.
        /// </summary>
        void BuildData()
        {
            map_type = menu_items[0].event_info.map_groups[0].GetFirstMap().map_type;
            SetEnergyReduceEvent(UI_MoveToEvent.instance.GetEventMapTypedEnergyInfo(map_type));
        }
        /// <summary>
        /// Types 12 and 21 each need one checkpoint. Type 111 is locked only when neither of its
        /// two checkpoints is unlocked, with the reason taken from GET_LEGENDARY_HERO. For example,
        /// if the invasion checkpoint is unlocked but the legendary hero one is not, the entry
        /// stays open. Other types never lock.
        /// </summary>
        void RefreshOpenState() 
        {
            string str_cond = string.Empty;
            switch (map_type)
            {
                case 12:
                    {
                        if (!TutorialInfo.GetInstance().Cons_Unlock(TutorialInfo.CheckPoints.GET_THE_SCRET_KEY))
                            str_cond = UI_Tutorial.GetUnlockStageCondition(TutorialInfo.CheckPoints.GET_THE_SCRET_KEY);
                    }
                    break;
                case 21:
                    {
                        if (!TutorialInfo.GetInstance().Cons_Unlock(TutorialInfo.CheckPoints.LEARN_HOW_START_DUNGEON))
                            str_cond = UI_Tutorial.GetUnlockStageCondition(TutorialInfo.CheckPoints.LEARN_HOW_START_DUNGEON);
                    }
                    break;
                case 111:
                    {
                        if (!TutorialInfo.GetInstance().Cons_Unlock(TutorialInfo.CheckPoints.GET_LEGENDARY_HERO))
                        {
                            if (!TutorialInfo.GetInstance().Cons_Unlock(TutorialInfo.CheckPoints.HOW_TO_DESTROY_INVASION))
                                str_cond = UI_Tutorial.GetUnlockStageCondition(TutorialInfo.CheckPoints.GET_LEGENDARY_HERO);
                        }
                    }
                    break;
            }
            // Only hides the counter; showing it is left to RefreshNotiCount. This matters because
            // the setup methods call RefreshNotiCount before the lock reason is set.
            if (string.IsNullOrEmpty(str_cond) == false)
                notice_count.gameObject.SetActive(false);
            // Every slot receives the same reason.
            foreach (InMenuItem im in menu_items)
                im.SetLockReason(str_cond);
        }
        public void SetupSingleMenu(EventInfo ei)
        {
            menu_items[0].Setup(ei);
            BuildData();
            RefreshNotiCount();
            RefreshOpenState();
        }
        /// <summary>
        /// eis must not have more events than menu_items has slots; Refresh picks the template by
        /// event count to keep this.
        /// </summary>
        public void SetupMultipleMenu(EventInfo[] eis) {
            int i_cnt = 0;
            foreach (EventInfo ei in eis) {
                menu_items[i_cnt].Setup(ei);
                i_cnt++;
            }
            BuildData();
            RefreshNotiCount();
            RefreshOpenState();
        }
        /// <summary>
        /// Groups events by the stage of their dungeon map. Each group is sorted by floor and
        /// linked into a chain, and the chains are sorted by the stage of their head. Example: maps
        /// at stage 1 floor 2, stage 1 floor 1 and stage 2 floor 1 give two chains: stage 1 as
        /// floor 1 then floor 2, and stage 2 as floor 1.
        /// </summary>
        public void SetupDayOfWeekDungeon(EventInfo[] ev_list)
        {
            Dictionary<int, List<EventInfo>> d_map = new Dictionary<int, List<EventInfo>>();
            foreach (EventInfo info in ev_list)
            {
                List<EventInfo> sub_list;
                RefMap.RefMap_Record map = RefMap.GetInstance().GetMap(info.dungeon_info.map_id);
                if (d_map.TryGetValue(map.stage, out sub_list))
                {
                    sub_list.Add(info);
                }
                else
                {
                    sub_list = new List<EventInfo>();
                    sub_list.Add(info);
                    d_map.Add(map.stage, sub_list);
				}
			}

			List<EventInfoLnk> ev_info_list = new List<EventInfoLnk>();
			foreach (List<EventInfo> inf_it in d_map.Values)
			{
				inf_it.Sort(new CompairEventStagefloor());

				EventInfoLnk lnk = new EventInfoLnk();
				foreach (EventInfo inf in inf_it)
				{
					lnk.push_next(inf);
				}
				ev_info_list.Add(lnk);
			}
            ev_info_list.Sort(new CompairEventScheduleSecq());

			EventScheduleInfo.Schedule lsch_info = null;
			menu_items[0].event_dungeon_type = EventStageType.DAYOFWEEK_DUNGEON;
            menu_items[0].lnked_event_infos = ev_info_list.ToArray();
            menu_items[0].event_info = null;
            // The slot's event becomes the head of the first chain that IsSrc or IsActivated. Its
            // dungeon id then keys the local schedule lookup.
            foreach (EventInfoLnk e_inf in menu_items[0].lnked_event_infos)
            {
                if (!e_inf.cur.IsSrc() && !e_inf.cur.IsActivated())
                    continue;
				menu_items[0].event_info = e_inf.cur;
				Event_LocalSchedule_Info.GetInstance().localSchedule_AssocMaplevlTable.TryGetValue(menu_items[0].event_info.dungeon_info.dungeon_id, out lsch_info);
				break;
            }
			// If no head qualifies, the first chain's head is used. This requires at least one
			// chain, which Refresh guarantees by only passing a non-empty list.
			if(null == menu_items[0].event_info)
            {
                menu_items[0].event_info = menu_items[0].lnked_event_infos[0].cur;
                Event_LocalSchedule_Info.GetInstance().localSchedule_AssocMaplevlTable.TryGetValue(menu_items[0].event_info.dungeon_info.dungeon_id, out lsch_info);
			}


            menu_items[0].label.SetText(MultiLangTable.GetString("DUNGEON_DAY_OF_WEEK"));
			menu_items[0].ms_icon.SetTexture("rune_common", AssetType.RESOURCES);
            menu_items[0].selected.gameObject.SetActive(false);
            // Set directly instead of through BuildData, because the representative event can be
            // any chain head.
            map_type = 12;
            RefreshNotiCount();
            SetEnergyReduceEvent(UI_MoveToEvent.instance.GetEventMapTypedEnergyInfo(map_type));
            RefreshOpenState();
        }
        public void SetupInfiniteDungeon()
        {
            menu_items[0].event_dungeon_type = EventStageType.INFINITE_DUNGEON;
            menu_items[0].event_info = null;
            menu_items[0].lnked_event_infos = null;

			// Label and icon come from the infinite season's text ids, with the icon using the id
			// one above the season.
			menu_items[0].label.SetText(RefGameText.GetName(RefMap.GetInstance()._infinite_season.season));
            menu_items[0].ms_icon.SetTexture(RefGameText.GetName(RefMap.GetInstance()._infinite_season.season + 1), AssetType.RESOURCES);
            menu_items[0].selected.gameObject.SetActive(false);
            map_type = 21;
            RefreshNotiCount();
            SetEnergyReduceEvent(UI_MoveToEvent.instance.GetEventMapTypedEnergyInfo(map_type));
            RefreshOpenState();
        }
        /// <summary>
        /// Shows reward_left/today_total, for example 2/5 in white or 0/5 in gray. It is hidden
        /// when there is no constraint, when slot 0 has a lock reason, or when slot 0's event is
        /// not activated. A slot with no event, such as the infinite dungeon, always shows it when
        /// a constraint exists.
        /// </summary>
        public void RefreshNotiCount()
        {
            StageRestraints.Constraint sci = this.StageConstraint;
            if (sci != null)
            {
                if (false == string.IsNullOrEmpty(this.menu_items[0].LockReson))
                {
                    this.notice_count.gameObject.SetActive(false);
                }
                else
                {
					if (null != this.menu_items[0].event_info)
					{
						if (this.menu_items[0].event_info.IsActivated())
						{
							notice_count.gameObject.SetActive(true);
							if (sci.reward_left > 0)
								notice_count.SetColor(Color.white);
							else
								notice_count.SetColor(Color.gray);
							notice_count.SetText(string.Format("{0}/{1}", sci.reward_left, sci.today_total));
						}
						else
							notice_count.gameObject.SetActive(false);
	                }
					else {
						notice_count.gameObject.SetActive(true);
						if (sci.reward_left > 0)
							notice_count.SetColor(Color.white);
						else
							notice_count.SetColor(Color.gray);
						notice_count.SetText(string.Format("{0}/{1}", sci.reward_left, sci.today_total));
					}
                }
            }
            else
            {
                this.notice_count.gameObject.SetActive(false);
            }
        }
        public void SetEnergyReduceEvent(EventInfo reduce_event)
        {
            this.energy_reduce_event = reduce_event;
            UpdateReduceEventActiveState();
        }
        /// <summary>
        /// Makes the mark visible exactly while the event is activated and schedules the next check
        /// one second ahead. With no event, both the mark and polling are switched off.
        /// </summary>
        public void UpdateReduceEventActiveState()
        {
            if (this.energy_reduce_event == null)
            {
                next_event_update_time = 0f;
                this.tr_event_mark.gameObject.SetActive(false);
                return;
            }
            next_event_update_time = Time.time + 1f;

            if (energy_reduce_event.IsActivated())
            {
                if (false == tr_event_mark.gameObject.activeSelf)
                    tr_event_mark.gameObject.SetActive(true);
            }
            if (!energy_reduce_event.IsActivated())
            {
                if (tr_event_mark.gameObject.activeSelf)
                    tr_event_mark.gameObject.SetActive(false);
            }
        }

        public override void Update()
        {
            base.Update();
            // Re-checks only after the scheduled time has passed, so activation changes show up
            // within about a second.
            if (next_event_update_time != 0f) 
            {
                if (next_event_update_time < Time.time)
                    UpdateReduceEventActiveState();
            }
        }
        void OnBtnInfoHelp(ButtonControl b) {

            // Map types without a case here do nothing when the help button is pressed.
            switch (map_type) {
                case 101:
                UI_ContentsGuide.instance.ShowDirectGuide(7,4,0,0);
                break;
                case 12:
                UI_ContentsGuide.instance.ShowDirectGuide(7,3,0,0);
                break;
                case 21:
                UI_ContentsGuide.instance.ShowDirectGuide(7, 2, 0, 0);
                break;
                case 111:
                UI_ContentsGuide.instance.ShowDirectGuide(7, 5, 0, 0);
                break;
            }
            
        }
        /// <summary>
        /// The setup methods here assign SCHEDULE_DUNGEON, INFINITE_DUNGEON and DAYOFWEEK_DUNGEON.
        /// </summary>
        public enum EventStageType
        {
            INVALID,
            SCHEDULE_DUNGEON,
            INFINITE_DUNGEON,
            DAYOFWEEK_DUNGEON,
            FLOOR_SCHEDULES_DUNGEON
        }

		/// <summary>
		/// Orders events by the floor of their dungeon map, ascending.
		/// </summary>
		private sealed class CompairEventStagefloor : IComparer<EventInfo>
		{
			int IComparer<EventInfo>.Compare(EventInfo i1, EventInfo i2)
			{
                RefMap.RefMap_Record map1 = RefMap.GetInstance().GetMap(i1.dungeon_info.map_id);
                RefMap.RefMap_Record map2 = RefMap.GetInstance().GetMap(i2.dungeon_info.map_id);
				return map1.floor - map2.floor;
			}
		}

		/// <summary>
		/// Orders chains by the stage of their head event's map, ascending.
		/// </summary>
		private sealed class CompairEventScheduleSecq : IComparer<EventInfoLnk>
		{
			int IComparer<EventInfoLnk>.Compare(EventInfoLnk i1, EventInfoLnk i2)
			{
                RefMap.RefMap_Record map1 = RefMap.GetInstance().GetMap(i1.cur.dungeon_info.map_id);
                RefMap.RefMap_Record map2 = RefMap.GetInstance().GetMap(i2.cur.dungeon_info.map_id);
                return map1.stage - map2.stage;
			}
		}
		/// <summary>
		/// Singly linked chain of events, kept in the order they were pushed.
		/// </summary>
		public class EventInfoLnk
		{
			public EventInfo cur;
			public EventInfoLnk next;
			/// <summary>
			/// Recurses to the tail and returns its dungeon map id.
			/// </summary>
			public int lastLnkedMapID
			{
				get
				{
					if (next == null)
						return cur.dungeon_info.map_id;
					else
						return next.lastLnkedMapID;
				}
			}
			/// <summary>
			/// The first push fills cur, and each later push recurses to the tail, so every append
			/// walks the whole chain.
			/// </summary>
			public void push_next(EventInfo info)
			{
				if (this.cur == null)
					this.cur = info;
				else if (this.next == null)
				{
					this.next = new EventInfoLnk();
					this.next.cur = info;
				}
				else
				{
					this.next.push_next(info);
				}
			}
			/// <summary>
			/// Collects events from the head until a null cur or the end; a chain that was never
			/// pushed to gives an empty array.
			/// </summary>
			public EventInfo[] ToArray()
			{
				List<EventInfo> info_list = new List<EventInfo>();
				EventInfoLnk evlnk_iter = this;
				while (evlnk_iter.cur != null)
				{
					info_list.Add(evlnk_iter.cur);
					evlnk_iter = evlnk_iter.next;
					if (evlnk_iter == null)
						break;
				}
				return info_list.ToArray();
			}
			/// <summary>
			/// floor is a zero-based position along the chain. A position past the tail returns
			/// null: on a two-event chain, GetIndexedEvent(2) is null.
			/// </summary>
			public EventInfo GetIndexedEvent(int floor)
			{
				if (floor == 0)
					return this.cur;
				if (next == null)
					return null;
						
				return this.next.GetIndexedEvent(floor - 1);
			}
		}
    }
}
