/*
 * Shows a horizontally scrolling expedition map as a popup singleton. The instance getter builds
 * it from a prefab and runs InitSingleton, which gathers the region areas, sorts them by
 * region_index and leaves the panel hidden. Show raises the input layer, resets the scroll, copies
 * the user's expedition data from the sandbox save into the areas and fades in. Hide fades out,
 * and OnFadeEnd then lowers the layer and deactivates the panel. Every Update runs ProcessSwipe,
 * which drags and eases scroll_root and turns short taps into item clicks. Region states come from
 * GetOpenedRegion and GetOpenableRegion, and a cached revision skips rebuilding when the data is
 * unchanged.
 */
namespace GarriNex.MainUI
{
	using UnityEngine;
	using System.Collections;
	using TelteLor.MiniJSON;

	using System.Collections.Generic;
	public class UI_Expedition : TelteLor.UI.PopupPanel
	{
		/// <summary>
		/// ProcessSwipe uses this in two ways: as the divisor in the tap distance limit, and as the
		/// rate factor when easing the scroll toward its target.
		/// </summary>
		public const float token_refresh_time = 10.0f;
		public const string config = "expedition";
		public const int first_region_index = 1;


		public TelteLor.UI.ButtonControl btn_close;
		/// <summary>
		/// Holds the last applied _user_expedition.revision. The value 0 means the areas have never
		/// been set up, so LoadUserGuardianExpedition resets every area, and UpdateMission always
		/// applies.
		/// </summary>
		int revision = 0;
		/// <summary>
		/// Opened region index cached by RefreshWorldMap. The region loop in
		/// LoadUserGuardianExpedition marks every area with region_index at or below this value as
		/// opened.
		/// </summary>
		int last_opened = 0;

		/// <summary>
		/// Input layer captured in Show. ProcessSwipe ignores touches unless the current layer
		/// equals it, so anything that raises the layer above it blocks swiping, including
		/// OnClaimOccupy and _ReloadUserMission.
		/// </summary>
		int input_layer = 0;

		public TelteLor.UI.Clipper clipper;
		public Collider scroll_col;
		public WorldMapRender world_map;
		public UI_Expedition_Item item_source_occupy;
		public UI_Expedition_Item item_source_explore;
		public UI_Expedition_Item item_source_detect;
		public Texture[] tx_popup_boards;
		public Texture[] tx_popup_icons;
		public Texture[] tx_popup_occupy_reward_icons;
		public Transform root_regions;
		/// <summary>
		/// InitSingleton overwrites this with every UI_Expedition_Area under root_regions, inactive
		/// ones included, sorted by ascending region_index. The region loops depend on that order.
		/// </summary>
		public UI_Expedition_Area[] common_regions;
		public UI_Expedition_Area[] event_regions;
		/// <summary>
		/// Width of the scrollable board, in the same units as scroll_page_size. Scrolling is only
		/// enabled when it is wider than one page.
		/// </summary>
		public float board_width = 0.0f;

        public Transform scroll_root;

		public Transform loading;


		/// <summary>
		/// When true, ProcessSwipe moves scroll_root.localPosition.x toward smooth_scroll_target
		/// each frame until it gets there.
		/// </summary>
		bool smooth_scroll = false;

		float swipe_page_margin = 0;
		float scroll_page_size = 0.0f;

		/// <summary>
		/// Clamp bounds for scroll_root.localPosition.x, set by ResetScroll. With a page of 10 and
		/// a board of 30, scroll_start is -10 and scroll_end is 10.
		/// </summary>
		float scroll_start = 0.0f;
		float scroll_end = 0.0f;

		float smooth_scroll_target = 0.0f;
		float swipe_width = 0.0f;

		/// <summary>
		/// Item under the current press. It gets OnDown when pressed and OnUp on release or at the
		/// next press.
		/// </summary>
		UI_Expedition_Item down_item = null;
		/// <summary>
		/// first_touch measures the total travel of a press for tap detection. last_touch is the
		/// previous point, used for the per-move drag delta.
		/// </summary>
		TelteLor.TouchData first_touch = null;
		TelteLor.TouchData last_touch = null;

		/// <summary>
		/// True when the current press started on scroll_col, or when a ray at the touch point hits
		/// it.
		/// </summary>
		bool scroll_down = false;
		Collider col_start = null;

		/// <summary>
		/// Screen-space depth of scroll_root. Touch positions are turned into world points at this
		/// depth so the drag happens in the plane of the board.
		/// </summary>
		float scroll_depth = 0;

		A.GuardianExpedition _user_expedition = null;


		/// <summary>
		/// reloading_mission blocks repeated reloads during the wait. need_reload_req stays true
		/// until a reload succeeds, so LoadUserGuardianExpedition retries it on the next Show.
		/// </summary>
		bool reloading_mission = false;
		bool need_reload_req = false;

		public UI_MoveToObj.MovetoParam move_param_gold;

		protected UI_Tutorial_Actor tutorial_callback = null;

		/// <summary>
		/// MultiLangTable revision last applied to the areas. A mismatch makes every area refresh
		/// its text.
		/// </summary>
		int lang_revision_id = -1;

		//	singleton

		private	static UI_Expedition	_instance = null;

		/// <summary>
		/// Never creates the singleton. Returns true only when it exists, is active and is not
		/// fading out.
		/// </summary>
		public	static bool		IsVisible()
		{
			if (_instance == null)
			{
				return	false;
			}
			if (true == _instance.gameObject.activeSelf)
			{
				if (_instance.IsFadingOut() == false)
				{
					return	true;
				}
			}
			return	false;
		}

		/// <summary>
		/// Created on first access from the Resources prefab "ui/UI_Expedition". InitSingleton runs
		/// once and deactivates the object, so the first access returns a hidden panel until Show
		/// is called.
		/// </summary>
		public	static	UI_Expedition	instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject	newInstance = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_Expedition", typeof(GameObject)));
					_instance = newInstance.GetComponent<UI_Expedition>();
					if (_instance != null)
					{
						//	new create singleton initialize.
						MainUI_AttachData.AttachToCamera(_instance);
						_instance.gameObject.name = "UI_Expedition";
						newInstance.SetActive(true);

						{		
							_instance.SendMessage("InitSingleton");
						}
					}
				}

				return	_instance;
			}
		}

		/// <summary>
		/// Turns a numeric mission type into its localized label. Any other value returns an empty
		/// string.
		/// </summary>
		public	static	string	GetExpeditionTypeString(int type)
		{
			switch ((GarriNex.SandBox.RefGuardianExpeditionMission.Type)type)
			{
			case GarriNex.SandBox.RefGuardianExpeditionMission.Type.occupy:
				return TelteLor.UI.MultiLangTable.GetString("EXPEDITION_OCCUPATION");
			case GarriNex.SandBox.RefGuardianExpeditionMission.Type.discovery:
				return TelteLor.UI.MultiLangTable.GetString("EXPEDITION_DISCOVERY");
			case GarriNex.SandBox.RefGuardianExpeditionMission.Type.exploration:
				return TelteLor.UI.MultiLangTable.GetString("EXPEDITION_EXPLORATION");
			}

			return string.Empty;
		}

		/// <summary>
		/// At the end of a fade out, lowers the layer that Show raised and deactivates the panel.
		/// At the end of a fade in, hides the background behind the map.
		/// </summary>
		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out == true)
			{
				TelteLor.InputModule.LayerDown();
				this.gameObject.SetActive(false);
			}
			else
			{
				BgManager.instance.ShowBackground(false);
			}
		}


		/// <summary>
		/// Returns true only when every area with a lower region_index is opened. It is true for
		/// the lowest region, and true when common_regions is empty.
		/// </summary>
		public	bool	CanOpenRegion(int region_index)
		{
			foreach (UI_Expedition_Area	area in common_regions)
			{
				if (area.region_index < region_index)
				{
					if (area.state != UI_Expedition_Area.RegionState.opened)
					{
						return	false;
					}
				}
			}
			return	true;
		}

		/// <summary>
		/// Acts only on region GetOpenedRegion() + 1. That region becomes can_open when its index is ≤ GetOpenableRegion(),
		/// otherwise unlockable.
		/// </summary>
		public void ChangeOpenState(int region_index)
		{
			// Example: with 2 regions opened, area 3 becomes can_open if GetOpenableRegion is 3 or
			// more, and unlockable otherwise.
			int	max_open_index = _user_expedition.GetOpenedRegion() + 1;

			foreach (UI_Expedition_Area	area in common_regions)
			{
				if (area.region_index == max_open_index)
				{
					if (max_open_index <= _user_expedition.GetOpenableRegion())
					{
						area.Setup(UI_Expedition_Area.RegionState.can_open);
					}
					else
					{
						area.Setup(UI_Expedition_Area.RegionState.unlockable);

					}
					break;
				}
			}
		}

		/// <summary>
		/// Calls OpenRegion on the first area whose index matches. Nothing happens if no area
		/// matches.
		/// </summary>
		public	void	ForceChangedLockState(int region_index)
		{
			foreach (UI_Expedition_Area	area in common_regions)
			{
				if (area.region_index == region_index)
				{
					area.OpenRegion();
					break;
				}
			}
		}

		/// <summary>
		/// Only caches GetOpenedRegion(). The region loop in LoadUserGuardianExpedition marks regions up to
		/// this value as opened.
		/// </summary>
		public	void	RefreshWorldMap(int opened_index)
		{
			last_opened = _user_expedition.GetOpenedRegion();
		}

		public void	Show()
		{
			// Returns early when already active, so a repeated call never raises the input layer
			// twice.
			if (gameObject.activeSelf == true)
			{
				return;
			}

			UI_Chat.instance.HideChatWnd();
			// hide
			BgManager.HideMainHud_Bottom();

			// The layer is raised before SetInputLayer so that this panel's controls take input on
			// the new layer and the layers below are blocked.
			TelteLor.InputModule.LayerUp();
			input_layer = TelteLor.InputModule.layer;
			TelteLor.UI.BaseControl.SetInputLayer(transform, input_layer);

			gameObject.SetActive(true);

			// ResetScroll(true) starts an eased scroll to scroll_end each time the panel opens.
			ResetScroll(true);

			LoadUserGuardianExpedition();
			FadeIn();

			GarriNex.SandBox.SandBoxManager.instance.uiprocesstip.ForceSetProcessType(GarriNex.SandBox.UIProcessTip.open_expedition);
		}

		public	void	Hide()
		{
			// Hide does not lower the input layer. OnFadeEnd does that when the fade out finishes.
			GarriNex.SandBox.SandBoxManager.instance.uiprocesstip.ForceSetProcessType(GarriNex.SandBox.UIProcessTip.nothing);

			BgManager.instance.ShowBackground(true);
			BgManager.ShowMainHud_Bottom();
			BgManager.instance.MoveToCurrentSwipe();
			FadeOut();
		}

		public	void	OnBtnClose(TelteLor.UI.ButtonControl b)
		{
			Hide();
		}

		public int	Revision
		{
			get
			{
				return	revision;
			}
		}

		private void	InitSingleton()
		{
			btn_close.SetCallback(gameObject, "OnBtnClose");

			// Scales the page width by the screen aspect relative to 1.775. With an aspect of 2.0
			// the factor is about 1.127.
			float aspect = Camera.main.aspect / 1.775f;

			scroll_depth = Camera.main.WorldToScreenPoint(scroll_root.position).z;
			scroll_page_size = clipper.transform.lossyScale.x * aspect;
			scroll_start = 0f;
			scroll_end = scroll_root.localPosition.x;
			
			smooth_scroll = false;

			// The three item templates are hidden so that only copies made from them appear on the
			// map.
			item_source_detect.gameObject.SetActive(false);
			item_source_explore.gameObject.SetActive(false);
			item_source_occupy.gameObject.SetActive(false);

			List<UI_Expedition_Area>	arealist = new List<UI_Expedition_Area>();
			arealist.AddRange(root_regions.GetComponentsInChildren<UI_Expedition_Area>(true));
			arealist.Sort(new Compair_region_index());
			common_regions = arealist.ToArray();
			loading.gameObject.SetActive(false);
			// Leaves the panel inactive after setup. Show activates it.
			gameObject.SetActive(false);
		}

		class Compair_region_index : IComparer<UI_Expedition_Area>
		{
			public int Compare(UI_Expedition_Area a, UI_Expedition_Area b)
			{
				// Orders areas by ascending region_index.
				return	(int)(a.region_index - b.region_index);
			}
		}

		// Update is called once per frame
		public override void Update()
		{
			base.Update();
			ProcessSwipe();
		}

		IEnumerator	_RefreshExpedition()
		{
			JsonDic	result = new JsonDic();
			yield return	GarriNex.SandBox.SandBoxManager.instance.RequestRefreshUserExpedition(result);
		}

		UI_Expedition_Item	FindItem(Collider	col)
		{
			foreach (UI_Expedition_Area	area in common_regions)
			{
				foreach (UI_Expedition_Item	item in area.items)
				{
					if (item.col == col)
					{
						return	item;
					}
				}
			}
			return	null;
		}

		/// <summary>
		/// Recomputes the page size on every call because the camera aspect may have changed. When
		/// the board is wider than a page, the bounds are centered on it. Example: page 10 and
		/// board 30 give a half page of 5, scroll_start -10 and scroll_end 10. A narrower board
		/// pins both bounds to 0.
		/// </summary>
		public	void	ResetScroll(bool move_to_init_pos)
		{
			float aspect = Camera.main.aspect / 1.775f;
			scroll_page_size = clipper.transform.lossyScale.x * aspect;
			float half_page = scroll_page_size * 0.5f;

			smooth_scroll = false;
			if (board_width > scroll_page_size)
			{
				scroll_start = half_page - (board_width * 0.5f);
				scroll_end = -(half_page - (board_width * 0.5f));

				if (move_to_init_pos == true)
				{
					// With move_to_init_pos, the map eases to scroll_end instead of jumping there.
					smooth_scroll_target = scroll_end;
					smooth_scroll = true;
				}
			}
			else
			{
				scroll_start = 0;
				scroll_end = 0;
			}

			// If the current position falls outside the new bounds, it eases back to the nearest
			// bound.
			float boundscroll = Mathf.Clamp(scroll_root.localPosition.x, scroll_start, scroll_end);
			if (boundscroll != scroll_root.localPosition.x)
			{
				smooth_scroll_target = boundscroll;
				smooth_scroll = true;
			}
		}

		/// <summary>
		/// Adds the sandbox's stored clock offset to the device UTC time, giving the time the
		/// server side uses. Process_ItemClick compares charge times against it.
		/// </summary>
		public	static	System.DateTime	GetServedUtcTime()
		{
			System.DateTime	utctime = System.DateTime.UtcNow;
			return	utctime.AddSeconds(GarriNex.SandBox.SandBoxManager.instance.savesandbox.sandbox_delta_sec.TotalSeconds);
		}

		void ShowtipGuide(UI_Expedition_Item selected)
		{
		}

		void Process_ItemClick(UI_Expedition_Item selected)
		{
			// Taps on empty items, and any taps while the panel is fading, are ignored.
			if (selected.IsEmpty == true || true == fading)
			{
				return;
			}

			selected.Confirm();

			// For an occupy mission that is occupied and past first_charged_time, the reward is
			// claimed directly. Otherwise the select popup opens. Other missions open the select
			// popup when running or opened, and the claim popup when neither.
			if (selected.MissionRef.type == (int)GarriNex.SandBox.RefGuardianExpeditionMission.Type.occupy)
			{
				//	쟁탈전이며 보상까지 받지 않았을 경우 바로 보상팝업
				if (selected.UserMission.state == (int)A.GuardianExpedition.ExpeditionMission.State.occupied)
				{
					if (selected.first_charged_time < GetServedUtcTime())
					{
						StartCoroutine(OnClaimOccupy(selected));
						return;
					}
				}
				UI_Expedition_Select.instance.Show(selected);
			}
			else if (selected.IsRunning == true || selected.IsOpened == true)
			{
				UI_Expedition_Select.instance.Show(selected);
			}
			else if (selected.IsEmpty == false)
			{
				UI_Expedition_Claim.instance.Show(selected);
			}
		}

		/// <summary>
		/// Handles press, move and release in that order each frame, then the bound check and
		/// easing. So a press and a release in the same frame are both handled.
		/// </summary>
		void ProcessSwipe()
		{
			if (input_layer != TelteLor.InputModule.layer)
			{
				return;
			}

			TelteLor.TouchData	touch;

			touch = TelteLor.InputModule.SingleTouchDown();

			if (touch != null)
			{
				// Both fields start at the press point: one for the total travel of the tap, one
				// for the drag delta.
				first_touch = last_touch = touch;

				smooth_scroll = false;
				scroll_down = false;
				// Pressing stops any running ease so the finger takes over the board.
				col_start = TelteLor.InputModule.HitCollider(touch.pos);

				if (down_item != null)
				{
					down_item.OnUp();
				}

				if (col_start == scroll_col)
				{
					scroll_down = true;
				}
				else
				{
					RaycastHit	hit = new RaycastHit();
					if (TelteLor.InputModule.HitCollider(scroll_col, touch.pos, ref hit) == true)
					{
						scroll_down = true;
					}

					if (common_regions != null)
					{
						// Every item whose collider matches becomes down_item. If more than one
						// matches, the last one wins.
						foreach (UI_Expedition_Area	common in common_regions)
						{
							foreach (UI_Expedition_Item	item in common.items)
							{
								if (item.col == col_start)
								{
									down_item = item;
									down_item.OnDown();
								}
							}
						}
					}
				}
			}

			touch = TelteLor.InputModule.SingleTouchMove();

			if (touch != null)
			{
				if (scroll_down == true)
				{
					Vector3		p2;
					// The previous and current touch points are mapped into scroll_root local
					// space at scroll_depth, and the board moves by their x difference.
					Vector3		old_diff = scroll_root.InverseTransformPoint(last_touch.ToWorldPoint(scroll_depth));
					{
						Vector3		touch_pos = touch.ToWorldPoint(scroll_depth);
						p2 = scroll_root.InverseTransformPoint(touch_pos);

						Vector3		diff = p2 - old_diff;
						// If the local x delta has the opposite sign to the screen delta, it is
						// flipped so the board follows the finger.
						if ((touch.pos.x - last_touch.pos.x > 0) != (diff.x > 0))
						{
							diff.x = -diff.x;
						}
						float	lx = Mathf.Clamp(scroll_root.localPosition.x + diff.x, scroll_start, scroll_end);
						scroll_root.localPosition = new Vector3(lx, scroll_root.localPosition.y, scroll_root.localPosition.z);

						last_touch = touch;
					}
				}

			}

			touch = TelteLor.InputModule.SingleTouchUp();


			if (touch != null)
			{
				if (first_touch != null)
				{
					Vector3	diff = (touch.pos - first_touch.pos);
					// A release counts as a tap when its total travel is under Screen.width / 10 /
					// aspect pixels. At 1920 wide and an aspect of 16:9, that is about 108 pixels.
					if (diff.magnitude < (Screen.width / token_refresh_time) / Camera.main.aspect)
					{
						if (down_item != null)
						{
							Process_ItemClick(down_item);
						}
					}
				}

				// down and up hander.
				if (down_item != null)
				{
					down_item.OnUp();
					down_item = null;
				}
			}

			// Only scroll_end is enforced here. scroll_down is cleared only at the next press, so
			// after a drag on the board this block is skipped until a press starts elsewhere.
			if (scroll_down == false)
			{
				if (smooth_scroll == false)
				{
					if (scroll_root.localPosition.x > scroll_end)
					{
						smooth_scroll_target = scroll_end;
						smooth_scroll = true;
					}
				}
				else
				{
					if (smooth_scroll_target > scroll_end)
					{
						smooth_scroll_target = scroll_end;
					}
				}
			}

			if (smooth_scroll == true)
			{
				//	move to rest position
				float	speed = Mathf.Abs(smooth_scroll_target - scroll_root.localPosition.x) * token_refresh_time * Time.deltaTime;

				if (speed < 0.01f)
				{
					speed = 0.01f;
				}
				float	new_pos = Mathf.MoveTowards(scroll_root.localPosition.x, smooth_scroll_target, speed);
				scroll_root.localPosition = new Vector3(new_pos, scroll_root.localPosition.y, scroll_root.localPosition.z);

				// The exact comparison works because MoveTowards returns the target itself once it
				// is within one step.
				if (smooth_scroll_target == new_pos)
				{
					smooth_scroll = false;
				}
				else
				{
					smooth_scroll = true;
				}
			}
		}

		public	A.GuardianExpedition	GetUserGuardianExpeditionInfo()
		{
			return	_user_expedition;
		}

		/// <summary>
		/// Called from Show. It reads the save, resets the areas on first load, sets region states
		/// when the revision changed, applies missions, fills closed slots, retries a pending
		/// reload and refreshes the language text.
		/// </summary>
		void	LoadUserGuardianExpedition()
		{
			_user_expedition = GarriNex.SandBox.SandBoxManager.instance.savesandbox.user_expedition;

			int	cur_revision = _user_expedition.revision;

			if (revision == 0)
			{
				//	초기화(열린 지역 정보 확인)
				foreach (UI_Expedition_Area	area in common_regions)
				{
					// Initial layout on first load: region 1 is unlockable and all others are
					// locked.
					if (area.region_index == 1)
					{
						area.Setup(UI_Expedition_Area.RegionState.unlockable);
					}
					else
					{
						area.Setup(UI_Expedition_Area.RegionState.locked);
					}
				}
			}

			if (_user_expedition.GetOpenedRegion() != last_opened)
			{
				RefreshWorldMap(_user_expedition.GetOpenedRegion());
			}

			// 지역 상태 확인
			if ((revision == 0) || (revision != cur_revision))
			{
				// The areas are walked in ascending order. Those up to last_opened become opened.
				// The first area above that and at or below the openable index becomes can_open,
				// and the loop stops. Example: opened 2 and openable 4 give areas 1 and 2 opened
				// and area 3 can_open. Opened 2 and openable 2 make area 3 unlockable.
				int		max_open_index = _user_expedition.GetOpenedRegion() + 1;
				foreach (UI_Expedition_Area	area in common_regions)
				{
					if (area.region_index <= last_opened)
					{
						area.Setup(UI_Expedition_Area.RegionState.opened);
					}
					else
					{
						if (area.region_index <= _user_expedition.GetOpenableRegion())
						{
							area.Setup(UI_Expedition_Area.RegionState.can_open);
							break;
						}
						else if (max_open_index == area.region_index)
						{
							if (max_open_index == _user_expedition.GetOpenableRegion())
							{
								area.Setup(UI_Expedition_Area.RegionState.can_open);
							}
							else
							{
								area.Setup(UI_Expedition_Area.RegionState.unlockable);
							}
							break;
						}
					}
				}

				lang_revision_id = TelteLor.UI.MultiLangTable.revision_id;

				// Storing the revision here lets later loads skip the region pass while the data
				// is unchanged.
				revision = cur_revision;
			}

			List<A.GuardianExpedition.ExpeditionMission>	list = _user_expedition.GetMissions();
			foreach (A.GuardianExpedition.ExpeditionMission mission in list)
			{
				// Each mission's slot record is found through its mission record's slot_ref_id and
				// applied to every area with the same region_index.
				GarriNex.SandBox.RefGuardianExpeditionMission.RefGuardianExpeditionMission_Record	record = GarriNex.SandBox.RefGuardianExpeditionMission.GetInstance().Get(mission.mission_ref_id);
				GarriNex.SandBox.RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record	slot = GarriNex.SandBox.RefGuardianExpeditionRegionSlot.GetInstance().Get(record.slot_ref_id);

				// Missions are matched to areas by region_index against region_index.
				foreach (UI_Expedition_Area	area in common_regions)
				{
					if (area.region_index == mission.region_index)
					{
						area.ForceUpdateMission(slot, mission);
					}
				}
			}

			// Runs after the missions are applied, so only slots still without an item get closed
			// placeholders.
			LoadClosedMissionFlag();

			if (need_reload_req == true)
			{
				MissionClosed();
			}

			if (lang_revision_id != TelteLor.UI.MultiLangTable.revision_id)
			{
				foreach (UI_Expedition_Area	area in common_regions)
				{
					area.RefreshMultiLanguage();
				}
				lang_revision_id = TelteLor.UI.MultiLangTable.revision_id;
			}
		}

		//	변경사항이 있을경우 정보채신 필요
		public	void	UpdateMission()
		{
			// Skips only when a revision is already stored and it equals the current one. A stored
			// 0 always applies.
			int	viewer_revision = _user_expedition.revision;

			if (this.revision != 0)
			{
				if (this.revision == viewer_revision)
				{
					return;
				}
			}

			revision = viewer_revision;

			//	정보 갱신
			List<A.GuardianExpedition.ExpeditionMission>	list = _user_expedition.GetMissions();
			foreach (A.GuardianExpedition.ExpeditionMission mission in list)
			{
				foreach (UI_Expedition_Area	area in common_regions)
				{
					if (area.region_index == mission.region_index)
					{
						// Updates the missions in place with SetMission(false), without re-reading
						// the slot records the way LoadUserGuardianExpedition does.
						area.SetMission(mission, false);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first item on any area whose slot_ref_id matches, or null.
		/// </summary>
		public UI_Expedition_Item FindItem(int ref_slotid)
		{
			foreach (UI_Expedition_Area	area in common_regions)
			{
				foreach (UI_Expedition_Item	item in area.items)
				{
					if (item.slot_ref_id == ref_slotid)
					{
						return	item;
					}
				}				
			}
			return	null;
		}

		/// <summary>
		/// For each opened area, every slot of its region that no item uses gets a closed item from
		/// AddClosedItem. Areas that are not opened are left as they are.
		/// </summary>
		public	void	LoadClosedMissionFlag()
		{
			foreach (UI_Expedition_Area	area in common_regions)
			{
				if (area.state == UI_Expedition_Area.RegionState.opened)
				{
					List<GarriNex.SandBox.RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record>
						slot_list = GarriNex.SandBox.RefGuardianExpeditionRegionSlot.GetInstance().GetByRegion(area.cur_refregion.ref_id);

					foreach (GarriNex.SandBox.RefGuardianExpeditionRegionSlot.RefGuardianExpeditionRegionSlot_Record slot_info in slot_list)
					{
						//	지역과 슬롯정보로 부터 블럭을 얻어온다
						bool	used = false;
						foreach (UI_Expedition_Item	item in area.items)
						{
							if (item.slot_ref_id == slot_info.ref_id)
							{
								used = true;
								break;
							}
						}
						if (used == false)
						{
							area.AddClosedItem(slot_info);
						}
					}
				}
			}
		}

		IEnumerator	_ReloadUserMission()
		{
			// A call is dropped only when no reload is pending and one is already waiting. Once
			// need_reload_req is set, later calls always start another run.
			if (need_reload_req == false)
			{
				if (reloading_mission == true)
				{
					yield break;
				}
			}

			reloading_mission = true;
			need_reload_req = true;

			loading.gameObject.SetActive(true);

			// The layer is raised for the 3 second wait and the request, so swiping is blocked
			// while the loading indicator shows.
			TelteLor.InputModule.LayerUp();
			yield return	new WaitForSeconds(3.0f);

			JsonDic	result_dic = new JsonDic();

			// reloading_mission is cleared before the request, so the guard only blocks calls made
			// during the wait.
			reloading_mission = false;
			yield return	GarriNex.SandBox.SandBoxManager.instance.RequestGuardianExpeditionViewMyMissions(result_dic);

			loading.gameObject.SetActive(false);

			if (result_dic.GetString("result") == "ok")
			{
				need_reload_req = false;
				UpdateMission();
			}
			else
			{
				TelteLor.InputModule.LayerDown();

				//	에러비상
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(result_dic.GetString("result"));
				yield break;
			}

			TelteLor.InputModule.LayerDown();

			reloading_mission = false;
		}

		public	void	MissionClosed()
		{
			//	너무 자주 갱신을 하지 않도록
			StartCoroutine(_ReloadUserMission());
		}

		public	IEnumerator	OnClaimOccupy(UI_Expedition_Item	mission_item)
		{
			// Stops before raising the input layer when the item has no mission or no user mission
			// data, so there is no matching LayerDown to skip.
			if (mission_item == null || mission_item.MissionRef == null || mission_item.UserMission == null)
			{
				yield break;
			}

			TelteLor.InputModule.LayerUp();

			int	select_slot_record_id = mission_item.MissionRef.slot_ref_id;

			//	보상정보 가져오기
			move_param_gold.obj_base = mission_item.mark.icon;
			// Before the request, the fly target and callback are chosen by reward type, and that
			// currency display is locked so it counts up as the icons arrive.
			move_param_gold.apply_render_queue = UI_MoneyInfo.instance.icon_coin.render_queue_offset + 1;
			GarriNex.SandBox.RefGuardianExpeditionMissionOccupation.RefGuardianExpeditionMissionOccupation_Record
					occupation_record = GarriNex.SandBox.RefGuardianExpeditionMissionOccupation.instance.Get(mission_item.UserMission.occupation_ref_id);
			switch (occupation_record.reward_type)
			{
			case A.RewardCurrency.CurrencyType.currency_coin:
				move_param_gold.callback_obj = UI_MoneyInfo.instance.coin.gameObject;
				move_param_gold.dest_tr = UI_MoneyInfo.instance.icon_coin.transform;
				UI_MoneyInfo.instance.coin.Lock();
				break;
			case A.RewardCurrency.CurrencyType.currency_cash:
				move_param_gold.callback_obj = UI_MoneyInfo.instance.cash.gameObject;
				move_param_gold.dest_tr = UI_MoneyInfo.instance.icon_cash.transform;
				UI_MoneyInfo.instance.cash.Lock();
				break;
			case A.RewardCurrency.CurrencyType.currency_friendship_point:
				move_param_gold.callback_obj = UI_MoneyInfo.instance.friendship_point.gameObject;
				move_param_gold.dest_tr = UI_MoneyInfo.instance.icon_friendship.transform;
				UI_MoneyInfo.instance.friendship_point.Lock();
				break;
			}

			{
				//	서버에 요청.
				UI_Expedition_Bundle.MissionOpInfo	opinfo = new UI_Expedition_Bundle.MissionOpInfo();
				opinfo.mission_info.mission_id = mission_item.MissionRef.ref_id;
				opinfo.mission_info.SlotRef = mission_item.SlotRef;
				opinfo.mission_info.mission_type = mission_item.MissionRef.type;
				opinfo.user_misson = mission_item.UserMission;
				opinfo.process = UI_Expedition_Bundle.MissionOpInfo.ProcessType.get_gold;
				JsonDic					json_dic = new JsonDic();
				// The server claim runs through the bundle's get_gold process, which fills
				// json_dic with the result.
				yield return	StartCoroutine(opinfo.StartProcess(json_dic));

				if (json_dic.GetString("result") == "ok")
				{
					//	결과나왔음
					long	reward_amount = json_dic.GetLong("reward_gold_amount");

					// One flying icon per 500 reward, clamped to between 1 and 30. Example: 1200
					// gives 2, 100 gives 1 and 20000 gives 30.
					long	check_multifly = reward_amount / 500;
					check_multifly = (int)Mathf.Max(1, check_multifly);
					check_multifly = (int)Mathf.Min(check_multifly, 30);

					for (long resultloop = 0; resultloop < check_multifly; ++resultloop)
					{
						GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult	async_result = null;
						UI_MoveToObj	create_result = null;
						Transform		effect_pivot = null;

						// Each icon gets a random end offset so the icons spread out.
						float	end_x = UnityEngine.Random.Range(-0.6f, 0.6f);
						float	end_y = UnityEngine.Random.Range(-0.2f, 0.2f);
						move_param_gold.gravity_x = end_x;
						move_param_gold.gravity_y = end_y;

						//	매번
						switch (occupation_record.reward_type)
						{
						case A.RewardCurrency.CurrencyType.currency_coin:
							// A coin display with an effect_pivot child gets a prefab effect
							// spawned at the coin and attached to the mover. Otherwise the
							// mission's mark icon flies with a trail effect.
							if (UI_MoneyInfo.instance.coin.transform.FindChild("effect_pivot") != null)
							{
								move_param_gold.obj_base = null;

								move_param_gold.block_scaleing = true;

								async_result = new GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult();
								yield return GarriNex.Effect.Effect_BasicParam.Spawn("ui_Expedition_money", TelteLor.Scene.AssetType.Prefab, UI_MoneyInfo.instance.coin.transform, UI_MoneyInfo.instance.coin.transform, async_result);
								if (async_result.effect_result != null)
								{
									create_result = move_param_gold.CreateMoveFaderByAttach(async_result.effect_result.gameObject.transform);
								}
							}
							else
							{
								move_param_gold.obj_base = mission_item.mark.icon;
								move_param_gold.block_scaleing = false;

								create_result = move_param_gold.CreateMoveFader();
								effect_pivot = create_result.transform.FindChild("effect_pivot");
								if (effect_pivot != null)
								{
									async_result = new GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult();
									yield return GarriNex.Effect.Effect_BasicParam.Spawn("UI_Expedition_rewars_movedeco", TelteLor.Scene.AssetType.Prefab, effect_pivot, effect_pivot, async_result);
								}
							}
							break;
						case A.RewardCurrency.CurrencyType.currency_cash:
							//	일단 무조건 생성이며, 날아가며 카운팅
							move_param_gold.obj_base = mission_item.mark.icon;
							move_param_gold.block_scaleing = false;

							create_result = move_param_gold.CreateMoveFader();
							effect_pivot = create_result.transform.FindChild("effect_pivot");
							if (effect_pivot != null)
							{
								async_result = new GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult();
								yield return GarriNex.Effect.Effect_BasicParam.Spawn("UI_Expedition_rewars_movedeco", TelteLor.Scene.AssetType.Prefab, effect_pivot, effect_pivot, async_result);
							}
							break;
						case A.RewardCurrency.CurrencyType.currency_friendship_point:
							//	일단 무조건 생성이며, 날아가며 카운팅
							move_param_gold.obj_base = mission_item.mark.icon;
							move_param_gold.block_scaleing = false;

							create_result = move_param_gold.CreateMoveFader();
							effect_pivot = create_result.transform.FindChild("effect_pivot");
							if (effect_pivot != null)
							{
								async_result = new GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult();
								yield return GarriNex.Effect.Effect_BasicParam.Spawn("UI_Expedition_rewars_movedeco", TelteLor.Scene.AssetType.Prefab, effect_pivot, effect_pivot, async_result);
							}
							break;
						}

						// When no mover could be made, the currency display is unlocked at once so
						// it does not stay locked.
						if (create_result != null)
						{
							create_result.StartMove();
						}
						else
						{
							switch (occupation_record.reward_type)
							{
							case A.RewardCurrency.CurrencyType.currency_coin:
								UI_MoneyInfo.instance.coin.Unlock();
								break;
							case A.RewardCurrency.CurrencyType.currency_cash:
								UI_MoneyInfo.instance.cash.Unlock();
								break;
							case A.RewardCurrency.CurrencyType.currency_friendship_point:
								UI_MoneyInfo.instance.friendship_point.Unlock();
								break;
							}
						}
					}

					// Hides the claimed mark and applies the new mission data. The item is then
					// looked up again by the slot id saved earlier and refreshed.
					mission_item.mark.SetActive(false);
					UpdateMission();

					UI_Expedition_Item	exists_item = FindItem(select_slot_record_id);
					if (exists_item != null)
					{
						exists_item.RefreshData();
					}
				}
				else
				{
					// On failure the locked currency display is unlocked and the layer lowered
					// before the error popup, so the UI stays usable.
					switch (occupation_record.reward_type)
					{
					case A.RewardCurrency.CurrencyType.currency_coin:
						UI_MoneyInfo.instance.coin.Unlock();
						break;
					case A.RewardCurrency.CurrencyType.currency_cash:
						UI_MoneyInfo.instance.cash.Unlock();
						break;
					case A.RewardCurrency.CurrencyType.currency_friendship_point:
						UI_MoneyInfo.instance.friendship_point.Unlock();
						break;
					}

					TelteLor.InputModule.LayerDown();
					//	에러비상
					GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(json_dic.GetString("result"));
					yield break;
				}
			}

			TelteLor.InputModule.LayerDown();
		}

		/// <summary>
		/// Returns the first region with GetOpenedRegion() &lt; index ≤ GetOpenableRegion(), or null when GetOpenableRegion() is not above
		/// GetOpenedRegion().
		/// </summary>
		public UI_Expedition_Area	GetOpenableRegion()
		{
			//	최대 갯수가 아니며
			if (_user_expedition.GetOpenableRegion() > _user_expedition.GetOpenedRegion())
			{
				//	최대로 열린 지역보다 큰 무리
				foreach (UI_Expedition_Area	region in common_regions)
				{
					if (region.region_index > _user_expedition.GetOpenedRegion())
					{
						//	최대 오픈카운트 이하에서
						if (_user_expedition.GetOpenableRegion() >= region.region_index)
						{
							return	region;
						}
					}
				}
			}

			return	null;
		}

		//	튜토리얼이 필요한 옵져브에서 유지
		public	UI_Expedition_Area[]	GetRegions()
		{
			return	common_regions;
		}

		/// <summary>
		/// The actor is only stored here and handed back by GetTutorialCallback.
		/// </summary>
		public	void	SetTutorialCallback(UI_Tutorial_Actor callback)
		{
			tutorial_callback = callback;
		}

		public	UI_Tutorial_Actor	GetTutorialCallback()
		{
			return	tutorial_callback;
		}

		/// <summary>
		/// Returns the region right after GetOpenedRegion(), or null if no region has that index.
		/// </summary>
		public	UI_Expedition_Area	GetLockedMenuRegion()
		{
			foreach (UI_Expedition_Area	region in common_regions)
			{
				if (region.region_index == (_user_expedition.GetOpenedRegion() + 1))
				{
					return	region;
				}
			}
			return	null;
		}
	}
}
