/*
 * Shows the goblin shop window as a singleton that is created on first access. On Show it loads
 * shop data from the game server and fills an item grid with normal-shop products, plus PvP
 * products when that patch is on. When the rare or event shop is open, a child instance of the
 * same class fills it. Each instance is told apart by shop_type and reads the GoblinShops object
 * that the main instance passes down. While unlocked, Check_n_Refresh rebuilds the grid when the
 * shop revision changes and runs a one-second countdown that closes or reloads the shop once it
 * expires. GetDesc and OnBtnDescOperation turn a selected slot into a detail panel and a Buy
 * popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using A;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.Popup;
using GarriNex.SandBox;
using UI_Inventory_Desc_Equip = GarriNex.MainUI.UI_ItemGrid_Desc_Equip;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One class fills three roles: the root instance owns the normal shop and references the rare
	/// and event shop instances, which run this same code under their own shop_type.
	/// </summary>
	public class UI_Shop : UI_ItemGrid
	{
		/// <summary>
		/// Inspector-set group of a root and two labels, used to describe the event shop's payment
		/// item while its slot is pressed.
		/// </summary>
		[System.SerializableAttribute]
		public class PayItemTooltip {
			public Transform root_payitem_tooltip;
			public TextLabel txt_name;
			public TextLabel txt_desc;


			/// <summary>
			/// Reports whether the tooltip root is shown; Update reads it to hide the tooltip when
			/// a touch is released.
			/// </summary>
			public bool activeSelf
			{
				get { return root_payitem_tooltip.gameObject.activeSelf; }
			}

			/// <summary>
			/// Does nothing when no root is assigned, so callers need no null check of their own.
			/// </summary>
			public void SetActive(bool active)
			{
				if (root_payitem_tooltip != null) {
					root_payitem_tooltip.gameObject.SetActive (active);
				}
			}

			/// <summary>
			/// Builds the item description, then adds two line breaks and a how-to-get line when
			/// the drop list holds a known type. FIELD and BOSS share one name, printed once. Example: FIELD and TRAINING are joined as "A, B" and passed to
			/// HOWTOGET_TITLE_BASE.
			/// </summary>
			TextLabel.TextBlock[] BuildFromWhere(GameItem gi,int drop_ref_id) {


				// Every block is recoloured to this at the end, so the appended lines match the
				// description label's colour.
				Color saved = txt_desc.color;
				List<TextLabel.TextBlock> tbs = new List<TextLabel.TextBlock> ();
				tbs.AddRange(TextLabel.MakeTextBlocks (gi.GetDescription()));

				// A null drop list leaves only the item description; drop types outside the switch
				// leave sName empty and add nothing.
				var dropTypeList = RefGoblinShopEventDrop.GetInstance().GetDropList(drop_ref_id);
				if (dropTypeList != null) {
					string dropTypeName = string.Empty;
					foreach (int dropType in dropTypeList) {
						string sName = string.Empty;
						switch (dropType) {
						case (int)AD.GameConst.ENUM_DROP_TYPE.FIELD:
						case (int)AD.GameConst.ENUM_DROP_TYPE.BOSS:
							sName = MultiLangTable.GetString("DUNGEON_FIELD");
							break;
						case (int)AD.GameConst.ENUM_DROP_TYPE.CONTINUOUS_BOSS:
							sName = MultiLangTable.GetString("DUNGEON_SERIES");
							break;
						case (int)AD.GameConst.ENUM_DROP_TYPE.TRAINING:
							sName = MultiLangTable.GetString("DUNGEON_TRAINING");
							break;
						case (int)AD.GameConst.ENUM_DROP_TYPE.GOLD_RUN:
							sName = MultiLangTable.GetString("DUNGEON_GOLD");
							break;
						case (int)AD.GameConst.ENUM_DROP_TYPE.SCHEDULED:
							sName = MultiLangTable.GetString("DUNGEON_DAY_OF_WEEK");
							break;
						}
						// Deduplication splits the joined text back on ", " and looks for an exact
						// match. Example: FIELD, BOSS, GOLD_RUN gives the field name, skips the
						// second field name because it is already in the array, then appends the
						// gold name.
						if (!string.IsNullOrEmpty (sName) && Array.IndexOf (dropTypeName.Split (new string[] { ", " }, StringSplitOptions.None), sName) < 0) {
							if (string.IsNullOrEmpty (dropTypeName)) {
								dropTypeName = sName;
							} else {
								dropTypeName = string.Format ("{0}, {1}",dropTypeName, sName);
							}
						}
					}
					if (!string.IsNullOrEmpty (dropTypeName)) {
						// The same single "\n" block is added twice to leave a blank line between
						// the description and the how-to-get text.
						TextLabel.TextBlock tb = new TextLabel.TextBlock ();
						tb.text = "\n";
						tbs.Add (tb);
						tbs.Add (tb);
						tbs.AddRange (TextLabel.MakeTextBlocks (MultiLangTable.GetString ("HOWTOGET_TITLE_BASE",dropTypeName)));
					}
				}

				foreach (TextLabel.TextBlock i in tbs) {
					i.color = saved;
				}
				return tbs.ToArray ();
			}

			/// <summary>
			/// shop_event must be non-null; Update only calls this after FindShopEvent returned an
			/// event, whose drop_ref_id picks the drop list.
			/// </summary>
			public void Setup(GameItem gi,ScheduledEvent shop_event)
			{
				txt_name.SetText (gi.GetItemName());
				txt_desc.SetTextBlocks (BuildFromWhere(gi,shop_event.shop_event.drop_ref_id));

				SetActive (true);
			}
		}

		public PopupPanel popup_panel;
		public ButtonControl btn_close;
		public ButtonControl btn_refresh;
		public MeshSprite icon_refresh;

		public UI_ItemGrid_Desc_Chest desc_chest;
		public UI_Inventory_Desc_Equip desc_equip;
		public UI_ItemGrid_Desc_Potion desc_potion;
		public UI_ItemGrid_Desc_Etc desc_etc;
		public UI_ItemGrid_Desc_Summon_Stone desc_summon_stone;
		public UI_ItemGrid_Desc_Rune desc_rune;
		public UI_ItemGrid_Desc_Socket desc_socket;
		public UI_ItemGrid_Desc_Guardian_Piece desc_guardian_piece;

		public MeshSprite[] title_icon;

		public Texture[] cost_icons;
		public Texture[] frame_buy;

		public TextLabel next_refresh_time;

		public FrameBoard frame_in_desc_enchant;

		int prev_layer;

		public Transform root_normal_shop;
		public UI_Shop root_rare_shop;
		public UI_Shop root_event_shop;
		public UI_ItemSlot pay_item_slot;
		public PayItemTooltip pay_item_tooltip;

		/// <summary>
		/// Set by Show and cleared by _Show only after a successful server load; while set,
		/// Check_n_Refresh skips rebuilding from cur_goblin_shop.
		/// </summary>
		bool update_lock = false;

		public bool UpdateLocked { get { return update_lock; } }

		/// <summary>
		/// Values start at 1 and are cast to byte wherever a shop is looked up or bought from;
		/// PvPShop is 3, which matches the literal 3 passed in OnBtnDescOperation.
		/// </summary>
		public enum ShopType
		{
			NormalShop = 1,
			RareShop,
			PvPShop,
			EventShop,
		}
		public ShopType shop_type;

		/// <summary>
		/// Set by _Show on the root instance and copied into the rare and event instances before
		/// they are activated.
		/// </summary>
		PlayerCharacter cur_character;
		GoblinShops cur_goblin_shop;

		/// <summary>
		/// Maps each PvP league ref id to the frame_buy index used for its lock icon; filled once
		/// by InitSingleton.
		/// </summary>
		Dictionary<int,byte> dic_pvp_league_icon_grade = new Dictionary<int, byte>();

		static UI_Shop _instance;
		/// <summary>
		/// First access loads the "ui/UI_Shop" prefab, attaches it to the camera and sends
		/// InitSingleton, which hides the object again, so the window starts hidden. If the prefab
		/// has no UI_Shop, _instance stays null and the next access instantiates again.
		/// </summary>
		public static UI_Shop instance
		{
			get {
				if (_instance == null) {
					GameObject uiobj = (GameObject)Instantiate (Resources.Load ("ui/UI_Shop", typeof(GameObject)));
					uiobj.name = "UI_Shop";
					_instance = uiobj.GetComponent<UI_Shop> ();
					
					if (_instance != null){
						MainUI_AttachData.AttachToCamera (_instance);
						uiobj.SetActive (true);
						_instance.SendMessage("InitSingleton");
					}
				}
				
				return _instance;
			}
		}

		/// <summary>
		/// Unlike instance, this never creates the window; it returns false until the singleton
		/// exists.
		/// </summary>
		public static bool IsVisible()
		{
			if (_instance == null) {
				return false;
			}
			return _instance.gameObject.activeSelf;
		}

		void InitSingleton(){
			gameObject.SetActive (false);
			root_rare_shop.gameObject.SetActive (false);
			root_event_shop.gameObject.SetActive (false);

			// Starts from the first league flagged is_start_league and follows
			// advance_league_ref_id until it is 0 or a lookup returns null, which gives the chain
			// in promotion order.
			RefNewPvpLeague.RefNewPvpLeague_Record[] lr_list = RefNewPvpLeague.GetInstance ().GetList ();
			RefNewPvpLeague.RefNewPvpLeague_Record needle = null;
			foreach (RefNewPvpLeague.RefNewPvpLeague_Record i in lr_list) {
				if (i.is_start_league == 1) {
					needle = i;
					break;
				}
			}
			List <RefNewPvpLeague.RefNewPvpLeague_Record> return_list = new List <RefNewPvpLeague.RefNewPvpLeague_Record>();
			while (needle != null) {
				return_list.Add (needle);
				if (needle.advance_league_ref_id != 0) {
					needle = RefNewPvpLeague.GetInstance().Get(needle.advance_league_ref_id);
				}
				else
				{
					break;
				}
			}
			// The grade is written first and only then raised after a league whose sub id is 0 or
			// 1. Example: sub ids 1,2,3,1,2 get grades 1,2,2,2,3. Dictionary.Add throws if a ref
			// id appears twice.
			byte index = 1;
			for (byte i = 0; i < return_list.Count; i++) {
				dic_pvp_league_icon_grade.Add (return_list[i].ref_id, index);
				if (return_list[i].league_sub_id == 0 || return_list[i].league_sub_id == 1) {
					index++;
				}
			}

			// Callbacks are bound by method name on this GameObject, so renaming OnBtnClose or
			// OnBtnRefresh breaks them.
			if(btn_close != null) {
				btn_close.SetCallback(gameObject,"OnBtnClose");
			}
			if (btn_refresh != null) {
				btn_refresh.SetCallback(gameObject,"OnBtnRefresh");
			}
			if (pay_item_slot != null) {
				pay_item_slot.gameObject.SetActive (false);
			}
			// The root also hides the payment slots and tooltips of the rare and event child shops
			// here.
			pay_item_tooltip.SetActive (false);
			if (root_event_shop != null) {
				if (root_event_shop.pay_item_slot != null) {
					root_event_shop.pay_item_slot.gameObject.SetActive (false);
				}
				root_event_shop.pay_item_tooltip.SetActive (false);
			}
			if (root_rare_shop != null) {
				if (root_rare_shop.pay_item_slot != null) {
					root_rare_shop.pay_item_slot.gameObject.SetActive (false);
				}
				root_rare_shop.pay_item_tooltip.SetActive (false);
			}
		}

		/// <summary>
		/// Prefers the main scene's character model, falls back to the field scene's main PC, and
		/// returns null when neither controller exists.
		/// </summary>
		PlayerCharacter GetPCData() {
			if (MainControl.instance != null) {
				return MainControl.instance.GetCharModel().char_data;
			} else if (Field.FieldControl.instance != null) {
				return Field.FieldControl.instance.GetMainPC().char_data;
			}
			return null;
		}

		void HideSourceItem()
		{
			HideItem (row_source, desc_chest, desc_equip, desc_potion, desc_etc, desc_summon_stone, desc_rune, desc_socket, desc_guardian_piece);
		}

		/// <summary>
		/// Returns at once if already visible, which is why the expiry path in Check_n_Refresh
		/// deactivates the object before calling this.
		/// </summary>
		public void Show()
		{
			if (gameObject.activeSelf == true) {
				return;
			}

			// Opening the shop consumes its pending shop notification.
			UI_AffordanceNotification_slot notify_slot = UI_AffordanceNotification.instance.FindSectionNotifyItem (UI_AffordanceNotification_slot.MoveToDest.shop);
			if (notify_slot != null) {
				UI_AffordanceNotification.instance.DeleteItem (notify_slot);
			}
			// Released at the end of _Show on both the success and the failure path.
			AlphaFader.SceneChangeBackButtonLock = true;

			// Locks updates and hides all three sections until _Show has the server data; _Show
			// reveals the ones that apply.
			update_lock = true;
			gameObject.SetActive (true);
			root_normal_shop.gameObject.SetActive (false);
			root_rare_shop.gameObject.SetActive (false);
			root_event_shop.gameObject.SetActive (false);

			HideSourceItem ();
			StartCoroutine (_Show ());

			GameServerClient.GetInstance().GetSession().ChangeProcessTip(UIProcessTip.nothing);
		}

		IEnumerator _Show()
		{
			JsonDic reqCommon = new JsonDic ();
			// Waits for the server call; reqCommon is filled with the response, and its "result"
			// must be "ok" to continue.
			yield return GameServerClient.GetInstance ().LoadGoblinShop (reqCommon);
			if (reqCommon.GetString ("result") == "ok") {
				GoblinShop gf;
				ScheduledEvent ev;
				cur_character = GameServerClient.GetInstance ().GetSession().GetCurrentCharacter();
				cur_goblin_shop = cur_character.GetGoblinShops ();
				// The rare shop child receives the shared character and shop data only when the
				// rare shop is open; otherwise it stays hidden as Show left it.
				if (cur_goblin_shop.GetRareShop ().isOpend ()) {
					root_rare_shop.cur_goblin_shop = cur_goblin_shop;
					root_rare_shop.cur_character = cur_character;
					root_rare_shop.gameObject.SetActive (true);
					root_rare_shop.HideSourceItem ();
				}
				// The event shop needs both the "event_goblin_shop" patch and an open event shop.
				if (VersionConfig.IsPatchApplied ("event_goblin_shop")) {
					gf = cur_goblin_shop.GetEventShop ();
					if (gf != null) {
						if (gf.isOpend ()) {
							root_event_shop.cur_goblin_shop = cur_goblin_shop;
							root_event_shop.cur_character = cur_character;
							root_event_shop.gameObject.SetActive (true);
							root_event_shop.HideSourceItem ();
							// Without an active shop event, controlled events are reloaded so
							// FindShopEvent, which the payment tooltip relies on, can find one
							// later; a failed reload is only logged.
							ev = gf.FindShopEvent ();
							if (ev == null) {
								reqCommon.Clear ();
								yield return GameServerClient.GetInstance ().LoadControlledEvents (reqCommon);
								if (reqCommon.GetString ("result") != "ok") {
									Debug.LogError (
										string.Format ("EventShop Opened > reload conroled event > result : {0}",
											reqCommon.GetString ("result")));
								}
							}
						}
					}
				}

				BgManager.HideMainHud_Bottom();
				root_normal_shop.gameObject.SetActive(true);

				// Cleared before Check_n_Refresh below, so that first call builds the grid.
				update_lock = false;

				popup_panel.FadeIn ();

				UI_Chat.instance.HideChatWnd ();
				// Raises the input layer and assigns it to this window's controls; Hide lowers it
				// again.
				InputModule.LayerUp();
				BaseControl.SetInputLayer (this.transform, InputModule.layer);
				OnShow ();
				Check_n_Refresh ();
				AffordanceChecker.instance.ShopOpned ();
			}
			else
			{
				// On a failed load the window hides and a popup shows the result code.
				gameObject.SetActive (false);
				UI_Popup.Spawn_CommonSendReqError (reqCommon.GetString ("result"));
			}
			AlphaFader.SceneChangeBackButtonLock = false;
			BattleLogSender.GetInstance().Send (GameServerClient.GetInstance().GetSession(), ItemScreenLogEntries.ShopOpened());
		}

		/// <summary>
		/// Clears any selection so its detail panel closes; the object is only deactivated by
		/// OnFadeEnd once the fade-out ends.
		/// </summary>
		public void Hide()
		{
			InputModule.LayerDown ();
			if (selected_item_slot != null) {
				OnSameSlotSelClicked ();
			}
			popup_panel.FadeOut ();
		}

		public void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out) {
				gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// Restores the bottom HUD that _Show hid.
		/// </summary>
		public void OnBtnClose(ButtonControl b)
		{
			Hide ();
			BgManager.ShowMainHud_Bottom();

		}
		/// <summary>
		/// For the normal shop, looks up the refresh row for refresh_count + 1 (count 2 looks up
		/// 3). No row means no further refresh is defined, so a popup shows the time left until the
		/// reserved refresh. Other shop types go straight to the refresh purchase popup.
		/// </summary>
		public void OnBtnRefresh(ButtonControl b)
		{
			if (shop_type == ShopType.NormalShop) {
				int next_count = GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetGoblinShops().GetNormalShop().refresh_count + 1;
				RefGoblinShopRefresh.RefGoblinShopRefresh_Record re_ref = RefGoblinShopRefresh.GetInstance ().GetRefData ((byte)shop_type, next_count);
				if (re_ref == null) {
					TimeSpan remain_time = cur_goblin_shop.GetNormalShop ().reserved_refresh_time - GameServerClient.GetInstance().ServerTime;
					string base_txt = MultiLangTable.GetString ("POPUP_GOBLIN_SHOP_COMPLETE_REFRESH");
					string total_msg = string.Format (base_txt, ScheduledEvent.FormatRemainTime (remain_time));
					UI_Popup.Spawn_CommonConfirm (total_msg);
					return;
				}
			}
			UI_Popup_Buy.Spawn_GoblinShopRefresh((byte)shop_type);

		}

		/// <summary>
		/// Maps item categories 0 to 8 to detail panels, with 3 and 8 both using desc_etc; any
		/// other category returns null and nothing is set up.
		/// </summary>
		public override UI_ItemGrid_Desc_Base GetDesc(UI_ItemSlot item)
		{
			int type = item.game_item.GetCategory();
			UI_ItemGrid_Desc_Base re_item = null;
			switch (type) {
			case 0:
				re_item = desc_chest;
				break;
			case 1:
				re_item = desc_equip;
				break;
			case 2:
				re_item = desc_potion;
				break;
			case 3:
				re_item = desc_etc;
				break;
			case 4:
				re_item = desc_summon_stone;
				break;
			case 5:
				re_item = desc_rune;
				break;
			case 6:
				re_item = desc_socket;
				break;
			case 7:
				re_item = desc_guardian_piece;
				break;
			case 8:
				re_item = desc_etc;
				break;
			}

			if (re_item != null) {
				// Every shop panel offers a single Buy button, priced from this shop type and the
				// product's group and slot.
				re_item.SetButtons (new string[]{"Buy"}, false);
				re_item.SetupPrice (item.game_item, shop_type, (int)item.game_item.GetShopProduct().product_group_id, (int)(short)item.game_item.GetShopProduct().ref_slot_index);
			}
			return re_item;
		}

		public override IEnumerator OnBtnDescOperation (UI_ItemGrid_Desc_Button b)
		{
			if (selected_item_slot != null) {
				GameItem gi = selected_item_slot.game_item;
				if (gi != null) {
					UI_ItemGrid_Desc_Button.ButtonType type = b.btn_type;
					switch(type) {
					case UI_ItemGrid_Desc_Button.ButtonType.Buy:
						// A locked slot is bought open instead of bought from. Its number is the
						// 1-based position counted row by row up to the selected slot. Example:
						// with three slots per row, the second slot of the second row is slot 5.
						if (selected_item_slot.IsLocked()) {
							short slot = 0;

							bool find = false;
							foreach (UI_ItemGrid_Row r in items) {
								UI_ItemSlot[] s = r.items;
								foreach (UI_ItemSlot ss in s) {
									slot += 1;
									if (ss == selected_item_slot) {
										find = true;
										break;
									}
								}
								if (find == true) {
									break;
								}
							}
							UI_Popup_Buy.Spawn_GoblinShopOpenSlot((byte)shop_type,slot,cur_goblin_shop.GetShop((byte)shop_type).shop_group_id);
						} else {
							// An item whose product id and group both match a PvP shop product is
							// bought through shop 3; every other item is bought from this
							// instance's shop_type.
							GarriNex.SandBox.GoblinShopProduct[] products = this.cur_goblin_shop.GetShop ((byte)ShopType.PvPShop).GetProductArray ();
							foreach (var product in products) {
								if (product.product_id != gi.GetShopProduct().product_id) {
									continue;
								}
								if (product.product_group_id != gi.GetShopProduct().product_group_id) {
									continue;
								}

								UI_Popup_BuyItem.Spawn_BuyGoblinShop (3, gi, ShopType.PvPShop);
								yield break;
							}

							UI_Popup_BuyItem.Spawn_BuyGoblinShop((byte)shop_type, gi, shop_type);
						}
						break;
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Last cur_goblin_shop.revision drawn into the grid; ResetRevision sets -1 so the next
		/// unlocked Check_n_Refresh rebuilds unless the revision itself is -1.
		/// </summary>
		int revision_id;
		public void ResetRevision()
		{
			revision_id = -1;
		}

		/// <summary>
		/// Time.time at which the countdown label next updates; 0 switches the countdown off.
		/// </summary>
		float next_remain_time = 0f;

		/// <summary>
		/// Writes the countdown label under a text key chosen by shop type, and returns false once
		/// the remaining time is negative. The label is set before that check, so an expired span
		/// is shown once. PvPShop writes nothing and returns true.
		/// </summary>
		public bool RefreshRemainOpenTime()
		{
			DateTime create_dt = GameServerClient.GetInstance().ServerTime;
			if (shop_type == ShopType.NormalShop) {
				TimeSpan remain_time = cur_goblin_shop.GetNormalShop ().reserved_refresh_time - create_dt;
				next_refresh_time.SetText (MultiLangTable.GetString ("GOBLIN_SHOP_NEXT_REFRESH",ScheduledEvent.FormatRemainTime(remain_time)));

				if (remain_time.TotalSeconds < 0) {
					return false;
				}
			} else if (shop_type == ShopType.RareShop) {
				TimeSpan remain_time = cur_goblin_shop.GetRareShop ().reserved_refresh_time - create_dt;
				next_refresh_time.SetText (MultiLangTable.GetString ("GOBLIN_SHOP_END_TIME",ScheduledEvent.FormatRemainTime(remain_time)));

				if (remain_time.TotalSeconds < 0) {
					return false;
				}
			} else if (shop_type == ShopType.EventShop) {
				TimeSpan remain_time = cur_goblin_shop.GetEventShop ().reserved_refresh_time - create_dt;
				next_refresh_time.SetText (MultiLangTable.GetString ("PREMIUM_SHOP_SPECIAL_ABLE_PERIOD",ScheduledEvent.FormatRemainTime(remain_time)));

				if (remain_time.TotalSeconds < 0) {
					return false;
				}
			}
			return true;
		}

		public override void Check_n_Refresh ()
		{
			if (update_lock == false) {
				// Rebuilds only when the shop revision differs from the last one drawn.
				if (cur_goblin_shop.revision != revision_id) {
					revision_id = cur_goblin_shop.revision;

					MakeShopList();

					// Set to the current time, so the strict comparison below fails on this call
					// and the first countdown tick happens on a later call.
					next_remain_time = Time.time;
					RefreshRemainOpenTime ();
				}
			}
			if (next_remain_time != 0f) {
				if (next_remain_time < Time.time) {
					// While time remains the label updates once per second; on expiry the
					// countdown stops and the shop type decides what happens.
					if (RefreshRemainOpenTime () == true) {
						next_remain_time = Time.time + 1f;
					} else {
						next_remain_time = 0f;
						// Expired rare and event shops hide themselves, and show the expiry popup
						// only when neither UI_Popup nor UI_PremiumShop is already visible.
						if (shop_type == ShopType.RareShop) {
							gameObject.SetActive (false);

							if ((UI_Popup.instance.gameObject.activeSelf || UI_PremiumShop.instance.gameObject.activeSelf) == false) {
								UI_Popup.Spawn_CommonConfirm (MultiLangTable.GetString ("POPUP_GOBLIN_SHOP_EXPIRE_SELL_ITEM"));
							}
						} else if (shop_type == ShopType.EventShop) {
							gameObject.SetActive (false);

							if ((UI_Popup.instance.gameObject.activeSelf || UI_PremiumShop.instance.gameObject.activeSelf) == false) {
								UI_Popup.Spawn_CommonConfirm (MultiLangTable.GetString ("POPUP_GOBLIN_SHOP_EXPIRE_SELL_ITEM"));
							}
						} else if (shop_type == ShopType.NormalShop) {
							// SellRefresh가 돌자 마자 원래 창을 내렸다가 다시 올린다.
							InputModule.LayerDown ();
							if (selected_item_slot != null) {
								OnSameSlotSelClicked ();
							}

							// Deactivating first is required because Show returns immediately
							// while the object is active; Show then reloads the refreshed shop
							// from the server.
							gameObject.SetActive (false);
							Show ();
						}
					}
				}
			}
		}
		/// <summary>
		/// Clears the detail panels and all rows, then picks a builder: normal shops use the V2
		/// builder under the "event_goblin_shop" patch, and every other type uses BuildOtherShop.
		/// </summary>
		public void MakeShopList()
		{
			HideItem(row_source, desc_chest, desc_equip, desc_potion, desc_etc, desc_summon_stone, desc_rune, desc_socket, desc_guardian_piece);
			RemoveAllItems();
			if (shop_type == ShopType.NormalShop) {
				if (VersionConfig.IsPatchApplied ("event_goblin_shop")) {
					BuildNormalShopV2 ();
				} else {
					BuildNormalShop ();
				}	
			} else {
				BuildOtherShop ();
			}

		}

		/// <summary>
		/// Shows how many of the payment item the current character holds, and only while the
		/// payment slot is visible.
		/// </summary>
		public void RefreshRemainItem()
		{
			if (pay_item_slot.gameObject.activeSelf) {
				PlayerCharacter pc = GetPCData();
				// The count falls to 0 when no character data is found.
				int count = pc == null ? 0 : pc.GetBag().CountByRefId (pay_item_slot.game_item.item_ref_id);
				pay_item_slot.stock_count.SetText (count.ToString());
				pay_item_slot.stock_count.gameObject.SetActive (true);
			}
		}

		/// <summary>
		/// Only a coin_type of 50 shows the slot, holding one unit of coin_ref_id; any other
		/// product, or null, hides it.
		/// </summary>
		void SetupEventShopItemInfoSampling(GoblinShopProduct product)
		{
			if (product != null) {
				if ((int)product.coin_type == 50) {
					GameItem item = new GameItem ();
					item.SetRefIdAndCount((int)product.coin_ref_id, 1);

					pay_item_slot.gameObject.SetActive (true);
					pay_item_slot.Setup (item);

					return;
				}
			}
			pay_item_slot.gameObject.SetActive (false);
		}

		void BuildOtherShop()
		{
			GoblinShop gs = null;
			switch (shop_type) {
			case ShopType.RareShop:
				gs = cur_goblin_shop.GetRareShop ();
				break;
			case ShopType.EventShop:
				gs = cur_goblin_shop.GetEventShop ();
				break;
			}
			int shopItemCount = gs.dic_product.Count;
			GoblinShopProduct[] shopItems = gs.GetProductArray ();
			// The event shop's payment slot is taken from its first product only.
			if (shop_type == ShopType.EventShop) {
				if (shopItems != null && shopItems.Length > 0) {
					SetupEventShopItemInfoSampling(shopItems [0]);
				}
				// 소모아이템이 바뀐경우에도 대응해야 하니까...
				RefreshRemainItem ();
			}

			List<ShopItemInfo> item_infoes = new List<ShopItemInfo>();

			foreach (GoblinShopProduct product in shopItems) {
				if (product.product_type == AD.GameConst.ENUM_GOBLIN_SHOP_PRODUCT_TYPE.ITEM) {
					ShopItemInfo info = new ShopItemInfo ();
					info.item  = new GameItem ();
					info.item.SetRefIdAndCount ((int)product.product_id, (int)product.count);
					info.item.SetConfirmed (true);
					info.item.SetShopProduct (product);
					info.group_id = (int)product.product_group_id;
					info.view_slot_index = (short)product.actual_slot_index;
					info.ref_slot_index = (short)product.ref_slot_index;
					info.pvp_league_ref_id = 0;

					if (info.item.GetCategory() == (int)AD.GameConst.ENUM_ITEM_TYPE_ID.EQUIP) {
						info.item.SetSockets ((short)1, null);
					}
					item_infoes.Add(info);
				}
			}
			ShopItemInfo[] item_infoes_arr = item_infoes.ToArray ();

			// Rows come from the product count over the template row's slot count, rounded up.
			// Example: 7 products with 3 slots per row give 3 rows and 9 slots, and the last 2 are
			// made empty.
			int row_count = Mathf.CeilToInt ((float)item_infoes_arr.Length / (float)row_source.items.Length);
			List<UI_ItemGrid_Row> new_items = new List<UI_ItemGrid_Row>();
			List<UI_ItemSlot> list_item_slots = new List<UI_ItemSlot>();
			for (int i = 0; i < row_count; i++) {
				UI_ItemGrid_Row nu = MakeNewRow ();
				list_item_slots.AddRange (nu.items);
				new_items.Add(nu);
			}
			UI_ItemSlot[] item_slots = list_item_slots.ToArray ();
			for (int i = 0; i < item_slots.Length; i++) {
				if (item_slots [i].open_vip != null) {
					item_slots [i].open_vip.gameObject.SetActive (false);
				}
				if (i >= item_infoes_arr.Length) {
					item_slots [i].MakeEmpty ();
				} else {
					bool isBought = false;
					switch (shop_type) {
					case ShopType.RareShop:
						// Bought flags are read by the 1-based position in the filtered product
						// list.
						isBought = cur_goblin_shop.GetRareShop ().IsBoughtItem ((short)(i + 1));
						break;
					case ShopType.EventShop:
						isBought = cur_goblin_shop.GetEventShop ().IsBoughtItem ((short)(i + 1));
						break;
					}
					if (isBought) {
						item_slots [i].MakeEmpty ();
						item_slots [i].sold_out.gameObject.SetActive (true);
					} else {
						item_infoes_arr[i].item.SetProductOrigin(item_infoes_arr[i].group_id, item_infoes_arr[i].ref_slot_index);
						item_slots [i].Setup (item_infoes_arr[i].item);
						item_slots [i].sold_out.gameObject.SetActive (false);
						// The stock count shows only for stackable items with a count above one;
						// for non-stackable items it stays as Setup left it.
						if (item_infoes_arr [i].item.CanStack () == true) {
							if (item_infoes_arr [i].item.GetCount () <= 1) {
								item_slots [i].stock_count.gameObject.SetActive (false);
							} else {
								item_slots [i].stock_count.gameObject.SetActive (true);
							}
						}

						// Three cases are marked: usable when both CanUseItem and CanUseAtLevel pass, code 2 when
						// CanUseItem passes but CanUseAtLevel fails, and code 1 when CanUseItem fails.
						if (cur_character.CanUseItem (item_infoes_arr [i].item) == true) {
							if (item_infoes_arr [i].item.CanUseAtLevel ((int)cur_character.GetLevel ()) == true) {
								item_slots [i].SetNotMyItem (false, 0);
							} else {
								item_slots [i].SetNotMyItem (true,2);
							}
						} else {
							item_slots [i].SetNotMyItem (true, 1);
						}
						// The glass overlay marks energy and HP potions.
						if(item_infoes_arr [i].item.IsEnergyPotion() == true || item_infoes_arr [i].item.IsHpPotion() == true) {
							item_slots[i].glass.gameObject.SetActive(true);
						} else {
							item_slots[i].glass.gameObject.SetActive(false);
						}
					}
				}
			}

			items = new_items.ToArray();
			PostBuildItemList ();
			popup_panel.ResetupFading ();
		}
		void BuildNormalShop()
		{
			// Slots at or past this index are still locked and must be opened with a club grade.
			short opend_max_slot_index = cur_goblin_shop.GetNormalShop ().opened_slot_index;
			int shopItemCount = cur_goblin_shop.GetNormalShop ().dic_product.Count;
			GoblinShopProduct[] shopItems = cur_goblin_shop.GetNormalShop ().GetProductArray ();
			int max_slot_count = RefVipBenefit.GetInstance ().GetMaxGoblinShopOpenSlot ();
			Dictionary<int, int> dic_need_club = new Dictionary<int, int> ();

			var need_open_slot_index = shopItemCount;

			// Builds the club grade needed per locked slot. For i steps it walks GetNextBenefit
			// from grade 1, and the key counts down from the product count. Example: max 3 and 6
			// products give key 6 three steps, key 5 two and key 4 one.
			for (int i = max_slot_count; i > 0; i--) {
				byte need_club_grade = 1;
				for (int j = 0; j < i; j++) {
					RefVipBenefit.RefVipBenefit_Record vip_re = RefVipBenefit.GetInstance ().GetNextBenefit (need_club_grade, (int)AD.GameConst.ENUM_VIP_BENEFIT_TYPE.OPEN_GOBLIN_SHOP_SLOT);
					if (vip_re != null) {
						need_club_grade = (byte)vip_re.premium_club;
					}
				}
				dic_need_club.Add (need_open_slot_index, need_club_grade);
				need_open_slot_index--;
			}

			List<ShopItemInfo> item_infoes = new List<ShopItemInfo>();

			foreach (GoblinShopProduct product in shopItems) {
				if (product.product_type == AD.GameConst.ENUM_GOBLIN_SHOP_PRODUCT_TYPE.ITEM) {
					ShopItemInfo info = new ShopItemInfo ();
					info.item  = new GameItem ();
					info.item.SetRefIdAndCount ((int)product.product_id, (int)product.count);
					info.item.SetConfirmed (true);
					info.item.SetShopProduct (product);
					info.group_id = (int)product.product_group_id;
					info.view_slot_index = (short)product.actual_slot_index;
					info.ref_slot_index = (short)product.ref_slot_index;
					info.pvp_league_ref_id = 0;

					if (info.item.GetCategory() == (int)AD.GameConst.ENUM_ITEM_TYPE_ID.EQUIP) {
						info.item.SetSockets ((short)1, null);
					}
					item_infoes.Add(info);
				}
			}
			List<ShopItemInfo> pvp_item_infoes = GetPvpShopItemsInfos ();
			int pvp_cnt = pvp_item_infoes.Count;
			ShopItemInfo[] item_infoes_arr = item_infoes.ToArray ();
			ShopItemInfo[] pvp_items_arr = null;

			if (pvp_item_infoes.Count > 0) {
				pvp_items_arr = pvp_item_infoes.ToArray ();
			}

			// This older layout fixes rows at three slots and places normal products first, then
			// PvP products.
			int row_count = Mathf.CeilToInt ((item_infoes_arr.Length + pvp_cnt) / 3f);
			List<UI_ItemGrid_Row> new_items = new List<UI_ItemGrid_Row>();
			List<UI_ItemSlot> list_item_slots = new List<UI_ItemSlot>();
			for (int i = 0; i < row_count; i++) {
				UI_ItemGrid_Row nu = MakeNewRow ();
				list_item_slots.AddRange (nu.items);
				new_items.Add(nu);
			}

			UI_ItemSlot[] item_slots = list_item_slots.ToArray ();
			for (int i = 0; i < item_slots.Length; i++) {
				if (item_slots [i].open_vip != null) {
					item_slots [i].open_vip.gameObject.SetActive (false);
				}
				if (i >= item_infoes_arr.Length) {
					// Positions past both lists stay empty, and so do all PvP positions when the
					// "new_pvp" patch is off.
					if ( i >= item_infoes_arr.Length+ pvp_item_infoes.Count || VersionConfig.IsPatchApplied ("new_pvp") == false) {
						item_slots [i].MakeEmpty ();
					}else{
						// The PvP index restarts at 0 after the normal products; its bought flag
						// is read 1-based.
						int on_pvp_item_idx = (i- item_infoes_arr.Length);
						if (cur_goblin_shop.GetPvpShop ().IsBoughtItem ((short)(on_pvp_item_idx + 1))) {
							item_slots [i].MakeEmpty ();
							item_slots [i].sold_out.gameObject.SetActive (true);
						} else {
							pvp_items_arr[on_pvp_item_idx].item.SetProductOrigin(pvp_items_arr[on_pvp_item_idx].group_id, pvp_items_arr[on_pvp_item_idx].ref_slot_index);
							item_slots [i].Setup (pvp_items_arr[on_pvp_item_idx].item);
							item_slots [i].sold_out.gameObject.SetActive (false);
							if (pvp_items_arr [on_pvp_item_idx].item.CanStack () == true) {
								if (pvp_items_arr [on_pvp_item_idx].item.GetCount () <= 1) {
									item_slots [i].stock_count.gameObject.SetActive (false);
								} else {
									item_slots [i].stock_count.gameObject.SetActive (true);
								}
							}

							if (cur_character.CanUseItem (pvp_items_arr [on_pvp_item_idx].item) == true) {
								if (pvp_items_arr [on_pvp_item_idx].item.CanUseAtLevel ((int)cur_character.GetLevel ()) == true) {
									item_slots [i].SetNotMyItem (false, 0);
								} else {
									item_slots [i].SetNotMyItem (true,2);
								}
							} else {
								item_slots [i].SetNotMyItem (true, 1);
							}

							if(pvp_items_arr [on_pvp_item_idx].item.IsEnergyPotion() == true || pvp_items_arr [on_pvp_item_idx].item.IsHpPotion() == true) {
								item_slots[i].glass.gameObject.SetActive(true);
							} else {
								item_slots[i].glass.gameObject.SetActive(false);
							}

							// Products whose league ref id is above the player's scj are locked
							// and get a grade frame; index 0 of frame_buy is kept for club locks.
							if (pvp_items_arr [on_pvp_item_idx].pvp_league_ref_id <= (int)GameServerClient.GetInstance().GetSession().GetPvpRecord().scj) {
								item_slots[i].new_item.gameObject.SetActive (false);
							}else{
								item_slots[i].SetLockType();
								byte i_icon_grade = 1;

								// A league missing from the chain keeps the default grade 1.
								byte league_grade;
								if (dic_pvp_league_icon_grade.TryGetValue (pvp_items_arr [on_pvp_item_idx].pvp_league_ref_id, out league_grade))
									i_icon_grade = league_grade;
								// A grade past the end of frame_buy hides the lock icon instead of
								// indexing out of range.
								if (instance.frame_buy.Length > i_icon_grade) {
									item_slots [i].new_item.gameObject.SetActive (true);
									item_slots [i].new_item.SetTexture (instance.frame_buy [i_icon_grade]);
								} else {
									item_slots [i].new_item.gameObject.SetActive (false);
								}
							}
						}
					}
				} else if(i >= opend_max_slot_index){
					item_slots [i].sold_out.gameObject.SetActive (false);
					item_slots [i].Setup (item_infoes_arr [i].item);
					item_slots[i].SetLockType();
					item_slots [i].new_item.gameObject.SetActive (true);
					item_slots [i].new_item.SetTexture (instance.frame_buy [0]);
					item_slots [i].op_value.gameObject.SetActive (true);
					item_slots [i].op_value.SetText (dic_need_club[i+1].ToString());
					if (item_infoes_arr [i].item.CanStack () == true) {
						if (item_infoes_arr [i].item.GetCount () <= 1) {
							item_slots [i].stock_count.gameObject.SetActive (false);
						} else {
							item_slots [i].stock_count.gameObject.SetActive (true);
						}
					}
					if(item_infoes_arr [i].item.IsEnergyPotion() == true || item_infoes_arr [i].item.IsHpPotion() == true) {
						item_slots[i].glass.gameObject.SetActive(true);
					} else {
						item_slots[i].glass.gameObject.SetActive(false);
					}
				} else if (cur_goblin_shop.GetNormalShop ().IsBoughtItem ((short)(i + 1))) {
					item_slots [i].MakeEmpty ();
					item_slots [i].sold_out.gameObject.SetActive (true);
				} else {
					item_infoes_arr[i].item.SetProductOrigin(item_infoes_arr[i].group_id, item_infoes_arr[i].ref_slot_index);
					item_slots [i].Setup (item_infoes_arr[i].item);
					item_slots [i].sold_out.gameObject.SetActive (false);
					if (item_infoes_arr [i].item.CanStack () == true) {
						if (item_infoes_arr [i].item.GetCount () <= 1) {
							item_slots [i].stock_count.gameObject.SetActive (false);
						} else {
							item_slots [i].stock_count.gameObject.SetActive (true);
						}
					}

					if (cur_character.CanUseItem (item_infoes_arr [i].item) == true) {
						if (item_infoes_arr [i].item.CanUseAtLevel ((int)cur_character.GetLevel ()) == true) {
							item_slots [i].SetNotMyItem (false, 0);
						} else {
							item_slots [i].SetNotMyItem (true,2);
						}
					} else {
						item_slots [i].SetNotMyItem (true, 1);
					}
					if(item_infoes_arr [i].item.IsEnergyPotion() == true || item_infoes_arr [i].item.IsHpPotion() == true) {
						item_slots[i].glass.gameObject.SetActive(true);
					} else {
						item_slots[i].glass.gameObject.SetActive(false);
					}
				}
			}

			items = new_items.ToArray();
			PostBuildItemList ();
			popup_panel.ResetupFading ();
		}

		/// <summary>
		/// Lays out normal products followed by PvP products (under "new_pvp") in rows of three.
		/// The running position picks which shop's bought flags apply.
		/// </summary>
		void BuildNormalShopV2()
		{

			List<ShopItemInfo> item_infoes = GetNormalitemInfos ();
			int max_future_item_set = item_infoes.Count;

			if (VersionConfig.IsPatchApplied ("new_pvp")) {
				List<ShopItemInfo> pvp_item_infoes = GetPvpShopItemsInfos ();
				item_infoes.AddRange (pvp_item_infoes);
			}
			int row_count = Mathf.CeilToInt (item_infoes.Count / 3f);
			List<UI_ItemGrid_Row> new_items = new List<UI_ItemGrid_Row>();

			List<UI_ItemSlot> list_item_slots = new List<UI_ItemSlot>();
			for (int i = 0; i < row_count; i++) {
				UI_ItemGrid_Row nu = MakeNewRow ();
				list_item_slots.AddRange (nu.items);
				new_items.Add(nu);
			}

			int my_premium_club = GameServerClient.GetInstance().GetSession().GetVipRecord().GetVipLevel();
			int my_pvp_league = (int)GameServerClient.GetInstance().GetSession().GetPvpRecord().scj;

			UI_ItemSlot[] item_slots = list_item_slots.ToArray ();

			int normal_capacity = max_future_item_set ;

			int item_cnt = -1;
			foreach (ShopItemInfo i_info in item_infoes) {
				item_cnt++;
				// Below the normal count the normal shop's 1-based flag is used; after it the PvP
				// slot is relative. Example: 6 normal products and item_cnt 7 give PvP slot 2.
				if (normal_capacity > item_cnt) {
					if (cur_goblin_shop.GetNormalShop().IsBoughtItem((short)(item_cnt+1))) {
						item_slots[item_cnt].MakeEmpty ();
						item_slots [item_cnt].sold_out.gameObject.SetActive (true);
						continue;
					}
				} else {
					short slot = (short)(item_cnt+1-normal_capacity);
					if (cur_goblin_shop.GetPvpShop().IsBoughtItem((short)(slot))) {
						item_slots [item_cnt].MakeEmpty ();
						item_slots [item_cnt].sold_out.gameObject.SetActive (true);
						continue;
					}
				}
				GameItem item = i_info.item;
				GoblinShopProduct product_base = item.GetShopProduct ();
				item.SetProductOrigin((int)product_base.product_group_id, (short)(product_base.ref_slot_index));
				item_slots [item_cnt].sold_out.gameObject.SetActive (false);
				item_slots[item_cnt].Setup (item);
				if (item.CanStack() == true) {
					if (item.GetCount() <= 1) {
						item_slots[item_cnt].stock_count.gameObject.SetActive (false);
					} else {
						item_slots [item_cnt].stock_count.gameObject.SetActive (true);
					}
				}
				if (cur_character.CanUseItem (item) == true) {
					if (item.CanUseAtLevel ((int)cur_character.GetLevel()) == true) {
						item_slots[item_cnt].SetNotMyItem (false, 0);
					} else {
						item_slots [item_cnt].SetNotMyItem (true,2);
					}
				} else {
					item_slots [item_cnt].SetNotMyItem (true, 1);
				}
				if (item.IsEnergyPotion () || item.IsHpPotion ()) {
					item_slots [item_cnt].glass.gameObject.SetActive (true);
				} else {
					item_slots [item_cnt].glass.gameObject.SetActive (false);
				}

				// The club requirement is checked before the league requirement, and continue
				// leaves the lock icon shown with the required grade as text.
				if (product_base.req_premium_club != AD.GameConst.ENUM_MEMBERSHIP_TYPE.NONCLUB) {
					if ((int)product_base.req_premium_club > my_premium_club) {
						item_slots [item_cnt].SetLockType();
						item_slots [item_cnt].new_item.gameObject.SetActive (true);
						item_slots [item_cnt].new_item.SetTexture (instance.frame_buy [0]);
						item_slots [item_cnt].op_value.gameObject.SetActive (true);
						item_slots [item_cnt].op_value.SetText ((product_base.req_premium_club).ToString());
						continue;
					}
				}

				if (product_base.req_new_pvp_league_ref_id != 0) {
					// The required league ref id is compared numerically with the player's scj; a
					// locked slot shows the grade frame from dic_pvp_league_icon_grade.
					if ((int)product_base.req_new_pvp_league_ref_id > my_pvp_league) {
						item_slots[item_cnt].SetLockType();
						byte i_icon_grade = 1;

						// When the required league is not in the chain the default grade 1 stays.
						byte league_grade;
						if (dic_pvp_league_icon_grade.TryGetValue ((int)product_base.req_new_pvp_league_ref_id, out league_grade))
							i_icon_grade = league_grade;

						if (instance.frame_buy.Length > i_icon_grade) {
							item_slots [item_cnt].new_item.gameObject.SetActive (true);
							item_slots [item_cnt].new_item.SetTexture (instance.frame_buy [i_icon_grade]);
						} else {
							item_slots [item_cnt].new_item.gameObject.SetActive (false);
						}
						continue;
					}
				}
				// Products with no unmet requirement hide the lock icon.
				item_slots [item_cnt].new_item.gameObject.SetActive (false);

			}
			// Slots after the last product in the final row only get their open_vip marker hidden.
			for (item_cnt++; item_cnt < item_slots.Length; item_cnt++) {
				item_slots [item_cnt].open_vip.gameObject.SetActive (false);
			}
			items = new_items.ToArray();
			PostBuildItemList ();
			popup_panel.ResetupFading ();
		}


		/// <summary>
		/// Converts only ITEM-type normal products into confirmed GameItems; equipment gets one
		/// socket, and pvp_league_ref_id stays 0.
		/// </summary>
		List<ShopItemInfo> GetNormalitemInfos()
		{
			List<ShopItemInfo> item_infoes = new List<ShopItemInfo>();

			var iterator = cur_goblin_shop.GetNormalShop().GetProductArray();
			foreach (var product in iterator) {
				if (product.product_type == AD.GameConst.ENUM_GOBLIN_SHOP_PRODUCT_TYPE.ITEM) {
					ShopItemInfo info = new ShopItemInfo ();
					info.item  = new GameItem ();
					info.item.SetRefIdAndCount ((int)product.product_id, (int)product.count);
					info.item.SetConfirmed (true);
					info.item.SetShopProduct (product);
					info.group_id = (int)product.product_group_id;
					info.view_slot_index = (short)product.actual_slot_index;
					info.ref_slot_index = (short)product.ref_slot_index;
					info.pvp_league_ref_id = 0;

					if (info.item.GetCategory() == (int)AD.GameConst.ENUM_ITEM_TYPE_ID.EQUIP) {
						info.item.SetSockets ((short)1, null);
					}
					item_infoes.Add(info);
				}
			}
			return item_infoes;
		}

		/// <summary>
		/// Returns an empty list unless "new_pvp" is applied; PvP entries carry their league
		/// requirement in pvp_league_ref_id.
		/// </summary>
		List<ShopItemInfo> GetPvpShopItemsInfos()
		{
			List<ShopItemInfo> item_infoes = new List<ShopItemInfo> ();
			if (VersionConfig.IsPatchApplied ("new_pvp")) {
				GoblinShopProduct[] shopItems = null;
				shopItems = cur_goblin_shop.GetPvpShop ().GetProductArray ();
				foreach (GoblinShopProduct product in shopItems) {
					if (product.product_type == AD.GameConst.ENUM_GOBLIN_SHOP_PRODUCT_TYPE.ITEM) {
						ShopItemInfo info = new ShopItemInfo ();
						info.item  = new GameItem ();
						info.item.SetRefIdAndCount ((int)product.product_id, (int)product.count);
						info.item.SetConfirmed (true);
						info.item.SetShopProduct (product);
						info.group_id = (int)product.product_group_id;
						info.view_slot_index = (short)product.actual_slot_index;
						info.ref_slot_index = (short)product.ref_slot_index;
						info.pvp_league_ref_id = (int)product.req_new_pvp_league_ref_id;

						if (info.item.GetCategory() == (int)AD.GameConst.ENUM_ITEM_TYPE_ID.EQUIP) {
							info.item.SetSockets ((short)1, null);
						}

						item_infoes.Add(info);
					}
				}
			}
			return item_infoes;
		}

		/// <summary>
		/// The bottom-scroll flag is set only for the synchronous RearrangeNow call and cleared
		/// again afterwards, while smooth_scroll stays on.
		/// </summary>
		public void SetForceScrollBottom()
		{
			force_scroll_to_bottom = true;
			smooth_scroll = true;
			RearrangeNow ();
			force_scroll_to_bottom = false;
		}


		public override void OnSlotSelChanged(UI_ItemSlot selected_slot)
		{
			base.OnSlotSelChanged(selected_slot);

			// After the base selection logic runs, the lock icon of the selected slot is shown
			// only when that slot is locked.
			selected_slot.new_item.gameObject.SetActive (selected_slot.IsLocked ());
		}

		/// <summary>
		/// Per-product data gathered before slots are filled; view_slot_index is stored but the
		/// builders place items by list position.
		/// </summary>
		class ShopItemInfo {
			public GameItem item;
			public int group_id;
			public short view_slot_index;
			public short ref_slot_index;
			public int pvp_league_ref_id;
		}

		/// <summary>
		/// Acts only while this window's input layer is on top. A press on the payment slot's
		/// collider opens the tooltip, and any release hides it.
		/// </summary>
		public override void Update ()
		{
			base.Update ();

			if (InputModule.layer == input_layer) {
				if (pay_item_slot != null) {
					TouchData td = InputModule.SingleTouchDown ();
					if (td != null) {
						Collider hit_col = InputModule.HitCollider (td.pos);
						if (pay_item_slot.col == hit_col) {
							// The tooltip needs the event shop's active event for its drop list;
							// without one, pressing the slot shows nothing.
							ScheduledEvent shop_event = cur_goblin_shop.GetEventShop().FindShopEvent();
							if (shop_event != null) {
								pay_item_tooltip.Setup (pay_item_slot.game_item,shop_event);
							}
						}
					}

					td = InputModule.SingleTouchUp ();
					if (td != null) {
						if (pay_item_tooltip.activeSelf == true) {
							pay_item_tooltip.SetActive (false);
						}
					}
				}
			}
		}

	}
}
