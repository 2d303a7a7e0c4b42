using UnityEngine;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The stage map: the stages of a season's floor (from the map table), one button each; a
	/// tap opens the team pick for that stage. A stage can't be entered while a lock reason
	/// shows.
	/// </summary>
	public class UI_Stage_Normal : PopupPanel
	{
		static UI_Stage_Normal _instance;

		public TextLabel txt_title;
		public TextLabel txt_lock_reason;
		public ButtonControl btn_close;
		public ButtonControl[] btn_stages;
		public TextLabel[] txt_stages;

		protected int show_season;
		protected int show_floor;
		protected List<RefMap.RefMap_Record> shown_maps = new List<RefMap.RefMap_Record>();
		protected string lock_reason = string.Empty;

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

		public void SetShowMap(int season_id, int floor)
		{
			show_season = season_id;
			show_floor = floor;
			Refresh();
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
			shown_maps.Clear();
			foreach (RefMap.RefMap_Record r in RefMap.GetInstance()._table_data.Values)
			{
				if (r.season_id == show_season && r.floor == show_floor)
				{
					shown_maps.Add(r);
				}
			}
			shown_maps.Sort((a, b) => a.stage.CompareTo(b.stage));
			txt_title.SetText(RefGameText.GetName(show_season));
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
