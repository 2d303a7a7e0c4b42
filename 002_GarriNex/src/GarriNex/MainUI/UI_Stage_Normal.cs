using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelteLor;
using TelteLor.MiniJSON;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The stage map: the stages of a season's floor (from the map table), one button each; a
	/// tap opens the team pick for that stage. A stage can't be entered while a lock reason
	/// shows. Its second tab shows the event menu (ui_event_v2) with the server's event
	/// schedules, whose entries put their dungeons' maps on the buttons; an event's map can't be
	/// entered while its event is closed. Above the stages, the floor's trophy achievement strip:
	/// its steps' rewards, taken when due.
	/// </summary>
	public class UI_Stage_Normal : PopupPanel
	{
		static UI_Stage_Normal _instance;

		public TextLabel txt_title;
		public TextLabel txt_lock_reason;
		public ButtonControl btn_close;
		public ButtonControl[] btn_stages;
		public TextLabel[] txt_stages;
		public UI_Stage_Tab[] tabs;
		public UI_Stage_Event_MenuV2 ui_event_v2;
		// the floor's stage trophy achievement (none: hidden)
		public UI_Stage_Achievement ui_achievement;
		// 몬스터 타입 아이콘 (1 ~ 5)
		public Texture[] tex_monster_type;

		protected int show_season;
		protected int show_floor;
		protected List<RefMap.RefMap_Record> shown_maps = new List<RefMap.RefMap_Record>();
		protected string lock_reason = string.Empty;
		protected bool event_mode = false;
		protected StageRestraints.Constraint stage_constraint = null;
		// the event of each map shown in event mode (null: no event, as the infinite dungeon)
		protected List<EventScheduleInfo> shown_events = new List<EventScheduleInfo>();

		public static UI_Stage_Normal instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Stage_Normal", typeof(GameObject)));
					obj.name = "UI_Stage_Normal";
					_instance = obj.GetComponent<UI_Stage_Normal>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
			for (int i = 0; i < btn_stages.Length; ++i)
			{
				btn_stages[i].SetCallback(gameObject, "OnBtnStage");
			}
			foreach (UI_Stage_Tab t in tabs)
			{
				t.SetCallback(gameObject, "OnTab");
			}
			ui_event_v2.gameObject.SetActive(false);
		}

		/// <summary>
		/// Opens on the floor last played (the first floor of the first season before any), with
		/// the show effect when show_effect is set.
		/// </summary>
		public void Show(bool show_effect)
		{
			if (show_season == 0)
			{
				show_season = PlayerPrefs.GetInt("last_played_season", 0);
				show_floor = PlayerPrefs.GetInt("last_played_floor", 1);
				if (show_season == 0)
				{
					foreach (RefMap.RefMap_Record r in RefMap.GetInstance()._table_data.Values)
					{
						if (show_season == 0 || r.season_id < show_season)
						{
							show_season = r.season_id;
						}
					}
				}
			}
			if (!gameObject.activeSelf)
			{
				InputModule.LayerUp();
			}
			BaseControl.SetInputLayer(transform, InputModule.layer);
			gameObject.SetActive(true);
			Refresh();
			if (show_effect)
			{
				ApplyShowEffect();
			}
		}

		public void Hide()
		{
			if (gameObject.activeSelf)
			{
				InputModule.LayerDown();
			}
			gameObject.SetActive(false);
		}

		public void ApplyShowEffect()
		{
			SetFadeOut();
			FadeIn();
		}

		/// <summary>
		/// A season's floor, out of the event menu.
		/// </summary>
		public void SetShowMap(int season_id, int floor)
		{
			event_mode = false;
			stage_constraint = null;
			ui_event_v2.gameObject.SetActive(false);
			show_season = season_id;
			show_floor = floor;
			Refresh();
		}

		public bool IsEventMode()
		{
			return event_mode;
		}

		// the event menu, as the common result names it
		public UI_Stage_Event_MenuV2 ui_event
		{
			get { return ui_event_v2; }
		}

		/// <summary>
		/// The floor's stages and its trophy strip again (after a result); nothing in event mode.
		/// </summary>
		public void RefrshConditionBoard()
		{
			Refresh();
		}

		/// <summary>
		/// Tab 0 the stages, tab 1 the event menu: the server's schedules are loaded, then the
		/// menu is built; its entries show their maps when tapped.
		/// </summary>
		void OnTab(UI_Stage_Tab t)
		{
			for (int i = 0; i < tabs.Length; ++i)
			{
				tabs[i].SetSelect(tabs[i] == t);
			}
			if (t.tab_index == 0)
			{
				event_mode = false;
				ui_event_v2.gameObject.SetActive(false);
				SetLockReason(string.Empty);
				Refresh();
			}
			else
			{
				StartCoroutine(ShowEventMenu());
			}
		}

		IEnumerator ShowEventMenu()
		{
			JsonDic result = new JsonDic();
			yield return StartCoroutine(EventManager.GetInstance().LoadEventSchedules(result));
			if (result.GetString("result") != "ok")
			{
				yield break;
			}
			event_mode = true;
			ui_achievement.gameObject.SetActive(false);
			SetLockReason(string.Empty);
			ShowMaps(new List<RefMap.RefMap_Record>(), new List<EventScheduleInfo>(), string.Empty);
			ui_event_v2.gameObject.SetActive(true);
			ui_event_v2.Refresh();
		}

		/// <summary>
		/// An event's maps: its first floor's stages.
		/// </summary>
		public void SetEventMaps(EventScheduleInfo event_info)
		{
			List<RefMap.RefMap_Record> maps = new List<RefMap.RefMap_Record>();
			List<EventScheduleInfo> events = new List<EventScheduleInfo>();
			RefMap.RefMap_Floor[] floors = event_info.floors;
			if (floors.Length > 0)
			{
				foreach (RefMap.RefMap_Record r in floors[0].maps)
				{
					maps.Add(r);
					events.Add(event_info);
				}
			}
			ShowMaps(maps, events, RefGameText.GetName(event_info.name_text_id));
		}

		/// <summary>
		/// The floor-scheduled dungeons open now, the first map of each; with none open, the one
		/// that opens first (top_closed_event), locked until it opens.
		/// </summary>
		public void SetFloorEventsDungeonMaps(EventScheduleInfo[] opened_events, EventScheduleInfo top_closed_event)
		{
			List<RefMap.RefMap_Record> maps = new List<RefMap.RefMap_Record>();
			List<EventScheduleInfo> events = new List<EventScheduleInfo>();
			foreach (EventScheduleInfo info in opened_events)
			{
				maps.Add(info.floors[0].GetFirstMap());
				events.Add(info);
			}
			string title = opened_events.Length > 0 ? RefGameText.GetName(opened_events[0].name_text_id) : string.Empty;
			if (top_closed_event != null)
			{
				maps.Add(top_closed_event.floors[0].GetFirstMap());
				events.Add(top_closed_event);
				title = RefGameText.GetName(top_closed_event.name_text_id);
				SetLockReason(MultiLangTable.GetString("EVENT_OPEN_REMAIN_TIME", top_closed_event.method_9()));
			}
			ShowMaps(maps, events, title);
		}

		/// <summary>
		/// The infinite dungeon's first floor.
		/// </summary>
		public void SetInfiniteDungeonMaps()
		{
			RefMap.RefMap_Season season = RefMap.GetInstance()._infinite_season;
			RefMap.RefMap_Floor floor = season.GetFloor(1);
			List<RefMap.RefMap_Record> maps = new List<RefMap.RefMap_Record>(floor.maps);
			List<EventScheduleInfo> events = new List<EventScheduleInfo>();
			foreach (RefMap.RefMap_Record r in maps)
			{
				events.Add(null);
			}
			ShowMaps(maps, events, RefGameText.GetName(season.season));
		}

		/// <summary>
		/// The day-of-week dungeons, each its map; a dungeon not open today can't be entered.
		/// </summary>
		public void SetDayOfWeekDungeonMaps(EventScheduleInfo[] events)
		{
			List<RefMap.RefMap_Record> maps = new List<RefMap.RefMap_Record>();
			List<EventScheduleInfo> map_events = new List<EventScheduleInfo>();
			foreach (EventScheduleInfo info in events)
			{
				maps.Add(RefMap.GetInstance().GetMap(info.day_of_week.map_id));
				map_events.Add(info);
			}
			ShowMaps(maps, map_events, MultiLangTable.GetString("DUNGEON_DAY_OF_WEEK"));
		}

		/// <summary>
		/// The day-of-week dungeons as the old event menu links them (each stage's floors).
		/// </summary>
		public void SetDayOfWeekDungeonMaps(UI_Stage_Event_Menu_Item.EventInfoLnk[] lnked_events)
		{
			List<EventScheduleInfo> events = new List<EventScheduleInfo>();
			foreach (UI_Stage_Event_Menu_Item.EventInfoLnk lnk in lnked_events)
			{
				events.AddRange(lnk.ToArray());
			}
			SetDayOfWeekDungeonMaps(events.ToArray());
		}

		/// <summary>
		/// The entries left today of the maps the old event menu shows: with none left a map is
		/// refused.
		/// </summary>
		public void SetStageConstrain(StageRestraints.Constraint constraint)
		{
			stage_constraint = constraint;
		}

		void ShowMaps(List<RefMap.RefMap_Record> maps, List<EventScheduleInfo> events, string title)
		{
			shown_maps.Clear();
			shown_maps.AddRange(maps);
			shown_events.Clear();
			shown_events.AddRange(events);
			txt_title.SetText(title);
			RefreshButtons();
		}

		/// <summary>
		/// The maps of a map type (12: the event maps): its first floor.
		/// </summary>
		public void SelectEventMapPage(int map_type)
		{
			RefMap.RefMap_Record first = null;
			foreach (RefMap.RefMap_Record r in RefMap.GetInstance()._table_data.Values)
			{
				if (r.map_type == map_type && (first == null || r.season_id < first.season_id || (r.season_id == first.season_id && r.floor < first.floor)))
				{
					first = r;
				}
			}
			if (first != null)
			{
				SetShowMap(first.season_id, first.floor);
			}
		}

		/// <summary>
		/// Takes the reward of a stage trophy achievement's step from the server (its gold,
		/// cash and items, and the achievement's next step, come into the session); a refusal
		/// shows the server's answer.
		/// </summary>
		public IEnumerator _RewardAchievementProcess(RefAchievement.RefAchievement_Record achieve)
		{
			JsonDic result = new JsonDic();
			yield return A.GameServerClient.GetInstance().RewardStageAchievement(achieve.achievement_ref_id, result);
			if (result.GetString("result") != "ok")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonAlert(result.GetString("result"));
			}
		}

		public void SetLockReason(string reason)
		{
			lock_reason = reason == null ? string.Empty : reason;
			txt_lock_reason.SetText(lock_reason);
		}

		/// <summary>
		/// The stages of the floor shown, in stage order, on the buttons; buttons beyond them hide.
		/// </summary>
		void Refresh()
		{
			if (event_mode)
			{
				return;
			}
			shown_maps.Clear();
			shown_events.Clear();
			foreach (RefMap.RefMap_Record r in RefMap.GetInstance()._table_data.Values)
			{
				if (r.season_id == show_season && r.floor == show_floor)
				{
					shown_maps.Add(r);
				}
			}
			shown_maps.Sort((a, b) => a.stage.CompareTo(b.stage));
			txt_title.SetText(RefGameText.GetName(show_season));
			RefreshButtons();
			ui_achievement.gameObject.SetActive(true);
			ui_achievement.Setup(show_season, show_floor);
		}

		void RefreshButtons()
		{
			for (int i = 0; i < btn_stages.Length; ++i)
			{
				bool shown = i < shown_maps.Count;
				btn_stages[i].gameObject.SetActive(shown);
				if (shown)
				{
					txt_stages[i].SetText(string.Format("{0}-{1}", shown_maps[i].floor, shown_maps[i].stage));
				}
			}
		}

		void OnBtnStage(ButtonControl b)
		{
			if (lock_reason.Length > 0)
			{
				return;
			}
			int index = System.Array.IndexOf(btn_stages, b);
			if (index < 0 || index >= shown_maps.Count)
			{
				return;
			}
			if (!event_mode && !A.GameServerClient.GetInstance().GetSession().GetStageProgress().IsMapOpen(shown_maps[index].ref_id))
			{
				return;
			}
			if (event_mode && shown_events[index] != null && !shown_events[index].IsOpened())
			{
				Popup.UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("EVENT_NOT_OPENED"));
				return;
			}
			if (stage_constraint != null && stage_constraint.remain_count <= 0)
			{
				Popup.UI_Popup_Warning_Notice.instance.PushNotice(MultiLangTable.GetString("EVENT_NO_ENTRIES_LEFT"));
				return;
			}
			UI_Stage_Deck_Select.instance.Show(shown_maps[index], A.OfflineGameMode.Normal);
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
