using UnityEngine;
using System.Collections;

using GarriNex.Popup;
using GarriNex.SandBox;
using TelteLor.UI;
using TelteLor.MiniJSON;
using A;
using UI_Inventory_Desc_Equip = GarriNex.MainUI.UI_ItemGrid_Desc_Equip;

namespace GarriNex.MainUI
{
	public class UI_Inventory : UI_ItemGrid
	{
		public enum PresentType : int
		{
			Skill = 0,
			Stage = 1,
			MainUI = 2,
			BattlePrompt = 3
		}
		
		// 스케일폼-----------------------------
		public TelteLor.UI.PopupPanel popup_panel;
		public TelteLor.UI.ButtonControl btn_close;
		
		// 상세설명
		public UI_ItemGrid_Desc_Chest desc_chest;
		public UI_Inventory_Desc_Equip desc_equip;
		public UI_Inventory_Desc_Equip desc_equip_new;
		public UI_ItemGrid_Desc_Potion desc_potion;
		public UI_ItemGrid_Desc_Etc desc_etc;
		public UI_ItemGrid_Desc_Summon_Stone desc_summon_stone;
		public UI_ItemGrid_Desc_Rune desc_rune;
		public UI_ItemGrid_Desc_Socket desc_socket;
		public UI_ItemGrid_Desc_Piece desc_piece;
		public UI_ItemGrid_Desc_Guardian_Piece desc_guardian_piece;
		
		// 슬롯 개수 표시----------------------
		public TelteLor.UI.TextLabel slot_count;
		// 하단 버튼들...----------------------
		public TelteLor.UI.ButtonControl btn_stone_change_op;
		public TelteLor.UI.ButtonControl btn_stone_enchant;
		public TelteLor.UI.ButtonControl btn_stone_sell;
		
		// 상세설명의 버튼----------------------
		public TelteLor.UI.ButtonControl btn_in_desc_change_op;
		public TelteLor.UI.ButtonControl btn_in_desc_enchant;
		public TelteLor.UI.ButtonControl btn_socket_manage;
		
		public TelteLor.UI.FrameBoard frame_in_desc_enchant;
		public TelteLor.UI.ThreeDivFrame frame_op_change;
		public TelteLor.UI.FrameBoard frame_btn_in_change;
		
		int				prev_layer;
		A.PlayerCharacter			cur_character;
		A.CharacterItems			cur_inventory;
		
		// 한번이라도 갱신을 시도한 다음 이 값과 다르면 갱신한다.
		// 최초 상태엔 -1이고, 이 유효한 값으로 초기화 되어 있지 않다면
		// 갱신 절차가 돈다.
		int				revision_id;
		int				inventory_size;
		
		public System.Collections.Generic.List<long> confirm_item_list
					= new System.Collections.Generic.List<long>();
		
		bool			update_lock;
		
		long			selected_guardian_stone_uid;
		int				selected_guardian_stone_type;
		
		long			selected_socket_stone_uid;
		
		private static UI_Inventory		_instance;
		/// <summary>
		/// Lazily instantiates the prefab on first access. InitSingleton switches the object off
		/// again, so the first access yields a hidden panel until Show.
		/// </summary>
		public static UI_Inventory instance
		{
			get
			{
				if( _instance == null )
				{
					GameObject target = Instantiate( Resources.Load(
								                        "ui/UI_Inventory", 
								                        typeof( GameObject ) ) )
						                as GameObject;
					
					target.name = "UI_Inventory";
					
					_instance = target.GetComponent<UI_Inventory>();
					
					if( _instance != null )
					{
						MainUI_AttachData.AttachToCamera( _instance );
						target.SetActive( true );
						
						_instance.SendMessage( "InitSingleton" );
					}
				}
				return _instance;
			}
		}
		PresentType present_type;
		
		public static bool IsVisible()
		{
			if( _instance == null )
				return false;
			return _instance.gameObject.activeSelf;
		}
		
		void InitSingleton()
		{
			gameObject.SetActive( false );
			
			btn_close.SetCallback( this.gameObject, "OnBtnClose" );
			
			btn_stone_change_op.SetCallback( this.gameObject, "OnBtnSocketStone" );
			btn_stone_enchant.SetCallback( this.gameObject, "OnBtnSocketStone" );
			btn_stone_sell.SetCallback( this.gameObject, "OnBtnSellSocketStone" );
			
			btn_in_desc_change_op.SetCallback( this.gameObject, "OnBtnSocketStone" );
			btn_in_desc_enchant.SetCallback( this.gameObject, "OnBtnSocketStone" );
			btn_socket_manage.SetCallback( this.gameObject, "OnBtnManageSocket" );
		}
		
		public void Show()
		{
			// Returns early when already visible, so a second Show never stacks another input
			// layer.
			if( gameObject.activeSelf )	return;
			
			BgManager.HideMainHud_Bottom();
			
			gameObject.SetActive( true );
			popup_panel.FadeIn();
			
			// The panel's controls are put on the layer just raised so they take input above what
			// is underneath. Hide lowers the same layer.
			TelteLor.InputModule.LayerUp();
			TelteLor.UI.BaseControl.SetInputLayer( transform, TelteLor.InputModule.layer );
			
			OnShow();
			
			// This runs before the scroll reset because a rebuild replaces this.items, and
			// items[0] must refer to the new rows.
			Check_n_Refresh();
			
			// scroll position reset
			if( items[0] != null )
			{
				force_scroll_to_item = items[0];
				force_scroll_to_top = true;
				smooth_scroll = true;
				
				RearrangeNow();
			}
			
			// 일단 계약소지 갯수 반영해주는 유일하게 한구역 찍어서 하는 함수.
			RefreshTrigger();
			
			Coroutine		promotion = A.BattleLogSender.GetInstance().Send( 
					A.GameServerClient.GetInstance().GetSession(),
					A.ItemScreenLogEntries.InventoryOpened()
			);
		}
		
		/// <summary>
		/// Marks with SetConfirmed(true) only items whose GetCount() is 1, but hides the new icon on every slot.
		/// </summary>
		void ClearAllNew()
		{
			A.GameItem[] items = cur_inventory.GetAllItems();
			foreach( A.GameItem item in items )
			{
				// 구매로 생성된 세로운 템에 대해서 확인을 한다.
				if( item.GetCount() == 1 )
				{
					item.SetConfirmed( true );
				}
			}
			
			// 아이콘 옆에 new 아이콘을 제거한다.
			foreach( UI_ItemGrid_Row row in this.items )
			{
				if( this.items != null && this.items.Length > 0 )
				{
					foreach( UI_ItemSlot item_slot in row.items )
					{
						if( item_slot.new_item != null )
						{
							item_slot.new_item.gameObject.SetActive( false );
						}
					}
				}
			}
		}
		
		public void Hide()
		{
			// Clears new-item marks before fading, and lowers the layer raised by Show.
			ClearAllNew();
			
			TelteLor.InputModule.LayerDown();
			
			if( selected_item_slot != null )
			{
				OnSameSlotSelClicked();
			}
			
			popup_panel.FadeOut();
		}
		
		/// <summary>
		/// Deferred moves run only after fade-out finishes. A nonzero uid means a move is pending,
		/// and each uid is reset to 0 so it fires once.
		/// </summary>
		public void OnFadeEnd( bool is_fade_out )
		{
			if( is_fade_out )
			{
				// hide
				
				// 여기서 이 함수 호출해주면 끝.
				// OnBtnClose같은 함수에서는 사용 금지...
				if( selected_guardian_stone_uid != 0 )
				{
					BgManager.instance.MoveToGuardianDelay( 
							selected_guardian_stone_uid, 
							selected_guardian_stone_type );
					
					selected_guardian_stone_uid = 0;
					selected_guardian_stone_type = 0;
				}
				
				if( selected_socket_stone_uid != 0 )
				{
					BgManager.instance.MoveToEnchantDelay( selected_socket_stone_uid );
					
					selected_socket_stone_uid = 0;
					selected_guardian_stone_type = 0;
				}
				
				gameObject.SetActive( false );
			}
		}
		
		// 이 UI가 액티브일때 갱신할 놈들
		AffordanceChecker.cache_equipable_item_inventory equip_cache
						{ get { return AffordanceChecker.instance.equipable_item; } }
		AffordanceChecker.cache_essence_count			essence_cache
						{ get { return AffordanceChecker.instance.essence_count; } }
		public override void Update()
		{
			base.Update();
			bool	need_refresh = false;
			
			// 검사를 했는데 갱신해야할 것들이 잡혔으면 트리거.
			if( equip_cache.check_n_refresh() ) { need_refresh = true; }
			// Both caches are checked every frame and the flag only collects their results.
			// Folding them into one short-circuit condition would skip the second check_n_refresh
			// whenever the first reports a change.
			if( essence_cache.check_n_refresh() ) { need_refresh = true; }
			
			if( need_refresh == true ) { RefreshTrigger(); }
		}
		
		/// <summary>
		/// Guardian pieces are checked by ria 50, which is a different field from the GetCategory() codes
		/// in GetDesc. Their check icon follows whether the recipe can be built, and stays
		/// unchanged when no recipe is found. All other items follow IsUpperGradeEquip.
		/// </summary>
		private void RefreshTrigger()
		{
			foreach( TelteLor.UI.ScrollBoardItem _item in items )
			{
				UI_ItemGrid_Row		row = _item as UI_ItemGrid_Row;
				if( row == null )
					continue;
				
				UI_ItemSlot[]		item_slots = row.items;
				
				foreach( UI_ItemSlot s in item_slots )
				{
					if( s.game_item != null )
					{
						int item_type = s.game_item.GetTableRecord().ria;
						const int ITEM_TYPE_GUARDIAN_PIECE = 50;
						// 레시피 리피스터리를 참조하여 체크를 할 ...
						if( item_type == ITEM_TYPE_GUARDIAN_PIECE )
						{
							RefGuardianRecipe.RefGuardianRecipe_Record
							recipe = AffordanceChecker.recipe_ref_cash
									.GetRecipeRefByPiece( s.game_item.GetItemUid() );
								
							if( recipe != null )
							{
								s.check_icon.gameObject.SetActive(
												essence_cache.IsBuildabeRecipe( recipe ) );
							}
						}
						else
						{
							s.check_icon.gameObject.SetActive(
											equip_cache.IsUpperGradeEquip( s.game_item ) );
						}
					}
				}
			}
		}
		
		public void OnBtnClose( TelteLor.UI.ButtonControl b )
		{
			Hide();
			
			if( UI_Equip.instance != null )
			{
				if( UI_Equip.instance.gameObject.activeSelf )
				{
					UI_Equip.instance.Hide();
					MainControl.instance.PrepareLeaderGuardianModel();
				}
			}
			
			// 일단 뭐든 메인 UI가 보이게 하긴 했지만......
			// 봐가면서 똑바르게 원래의 상태로 돌리도록 한다.
			BgManager.ShowMainHud_Bottom();
			
			if( BgManager.instance != null )
			{
				if( BgManager.instance.GetStep() == BgManager.Step.Enchant )
				{
					BgManager.instance.EndEnchant();
				}
			}
		}
		
		/// <summary>
		/// Requires a selected slot. With no SOCKET part it jumps to the blacksmith's change_socket
		/// job; otherwise it opens the socket popup.
		/// </summary>
		private void OnBtnManageSocket( TelteLor.UI.ButtonControl b )
		{
			if( selected_item_slot.game_item.GetPartItem( 
									(short)A.GameItem.PartOffset.SOCKET ) == null )
			{
				TelteLor.UI.AlphaFader.SceneChangeBackButtonLock = true;
				
				BgManager.instance.ForceSwipe( SectionPos.Blacksmith );
				UI_ForgeItemBox.instance.SetPresetPosetSelectJob(
								UI_ForgeItemBox.PostJobType.change_socket );
				
				// Recorded before closing so OnFadeEnd moves to the enchant view after the
				// fade-out.
				selected_socket_stone_uid = selected_item_slot.game_item.GetItemUid();
				
				instance.OnBtnClose( null );
			}
			else
			{
				GarriNex.Popup.UI_Popup_SocketManage.instance.Show( 
								selected_item_slot.game_item );
			}
		}
		
		public void OnBtnSocketStone( TelteLor.UI.ButtonControl b )
		{
			// Blocked when GetEnchantLimit() is at or below GetEnchantCount(), for example both 5. This is the same limit
			// the Enchant case tests with GetEnchantCount() >= GetEnchantLimit().
			if( selected_item_slot.game_item.GetEnchantLimit() 
					<= 
				selected_item_slot.game_item.GetEnchantCount() )
			{
				UI_Popup_Warning_Notice.instance.PushNotice( 
						TelteLor.UI.MultiLangTable.GetString( 
									"WARNING_GEM_ENCHANT_MAX_LEVEL" ) );
				return;
			}
			
			TelteLor.UI.AlphaFader.SceneChangeBackButtonLock = true;
			
			BgManager.instance.ForceSwipe( SectionPos.Blacksmith );
			
			selected_socket_stone_uid = selected_item_slot.game_item.GetItemUid();
			selected_guardian_stone_type = selected_item_slot.game_item.GetStockType();
			
			OnBtnClose( null );
		}
		
		public void OnBtnSellSocketStone( TelteLor.UI.ButtonControl b )
		{
			// CanStack() false uses the single-item sell popup, and true uses the count picker.
			if( ! selected_item_slot.game_item.CanStack() )
			{
				// 이렬게 수량이 없는 템들.. 일단은 맥락상 없는거 뿐...
				GarriNex.Popup.UI_Popup_Buy.Spawn_SellEquipItem( 
									selected_item_slot.game_item );
			}
			else
			{
				GarriNex.Popup.UI_Popup_StackCount.instance.Show( 
								selected_item_slot.game_item );
			}
		}
		
		public void RefreshSlotCount()
		{
			// 슬롯 개수의 재표시는 외부에서 불린다. 근데 이거 문제가 cur_inventory가
			// 갱신 전이어서 물품 개수가 잘못될 수 있다. 따라서 강제로 갱신체크를 해줌.
			Check_n_Refresh();
			
			slot_count.gameObject.SetActive( true );
			// Red when items exceed capacity, for example "42/40". Exactly full, such as "40/40",
			// keeps the normal color.
			if( cur_inventory.GetAllItems().Length > inventory_size )
				slot_count.SetColor( Color.red );
			else
				slot_count.SetColor( new Color( 0.83f, 0.78f, 0.78f, 1.0f ) );
			slot_count.SetText( string.Format( "{0}/{1}", 
										cur_inventory.GetAllItems().Length, inventory_size ) );
		}
		
		/// <summary>
		/// Chooses the desc panel from GetCategory() and sets its buttons. Values 0 to 8 are handled, and
		/// any other value returns null.
		/// </summary>
		public override UI_ItemGrid_Desc_Base GetDesc( UI_ItemSlot item )
		{
			int item_type = item.game_item.GetCategory();
			
			const int ITEM_TYPE_CHEST = 0;
			const int ITEM_TYPE_EQUIP = 1;
			const int ITEM_TYPE_POTION = 2;
			const int ITEM_TYPE_ETC = 3;
			const int ITEM_TYPE_SUMMONING_STONE = 4;
			const int ITEM_TYPE_RUNE = 5;
			const int ITEM_TYPE_SOCKET_STONE = 6;
			const int ITEM_TYPE_PIECE = 7;
			const int ITEM_TYPE_GUARDIAN_PIECE = 8;
			
			UI_ItemGrid_Desc_Base ret = null;
			
			switch( item_type )
			{
			case ITEM_TYPE_CHEST:
				ret = desc_chest;
				ret.SetButtons( new string[]{ "Open", "Sell" }, false );
				break;
			case ITEM_TYPE_EQUIP:
				ret = desc_equip_new;
				
				// 이 갑옷을 판매할 수 있는가.
				if( item.game_item.CanEquipAtLevel( (int)this.GetPCData().GetLevel() ) == true )
				{
					ret.SetButtons( new string[]{ "Enchant", "Equip", 
											"Sell", "Decompose" }, false );
				}
				else
				{
					ret.SetButtons( new string[]{ "Enchant", "Reforge", 
											"Sell", "Decompose" }, false );
				}
				break;
			case ITEM_TYPE_POTION:
				ret = desc_potion;
				
				// 출전팩일 경우 사용시 혹은 보상 획득 후에 확인창을 띄우므로. 판매버튼 만.
				A.ShopProductOrigin		product_item = item.game_item.GetProductOrigin();
				
				// The checks run in order and the first match wins. Only IsExpPotion items that matched
				// nothing earlier get both Sell and Use.
				if( product_item != null && product_item.IsBundleProduct() )
				{
					ret.SetButtons( new string[]{ "Sell" }, false );
				}
				else if( item.game_item.IsBattlePackPotion() || item.game_item.IsRevivePotion() )
				{
					ret.SetButtons( new string[]{ "Sell" }, false );
				}
				else if( item.game_item.IsExpPotion() )
				{
					ret.SetButtons( new string[]{ "Sell", "Use" }, false );
				}
				else
				{
					ret.SetButtons( new string[]{ "Use" }, false );
				}
				
				break;
			case ITEM_TYPE_ETC:
				ret = desc_etc;
				
				if( item.game_item.GetTableRecord().ria == 10 )
				{
					ret.SetButtons( new string[]{ "Open", "Sell" }, false );
				}
				else if( item.game_item.GetTableRecord().ria == 60 )
				{
					// 경매장 입장권.
					ret = desc_etc;
					
					A.PlayerCharacter		 pc = GetPCData();
					A.GoblinShops		 park = pc.GetGoblinShops();
					GoblinShop	 shop = null;
					A.ScheduledEvent		 shop_event = null;
					
					if( park != null )
					{
						shop = park.GetEventShop();
					}
					
					if( shop != null )
					{
						shop_event = shop.FindShopEvent();
					}
					
					if( shop_event != null && shop_event.shop_event != null
							&& shop_event.shop_event.pay_item == item.game_item.GetItemUid() )
					{
						ret.SetButtons( new string[] { "Use", "Sell" }, false );
					}
					else
					{
						ret.SetButtons( new string[] { "Sell" }, false );
					}
				}
				else
				{
					ret.SetButtons( new string[]{ "Sell" }, false );
				}
				break;
			case ITEM_TYPE_SUMMONING_STONE:
				ret = desc_summon_stone;
				ret.SetButtons( new string[]{ "Summon" }, false );
				break;
			case ITEM_TYPE_RUNE:
				ret = desc_rune;
				ret.SetButtons( new string[] { "Sell", "Enchant" }, false );
				break;
			case ITEM_TYPE_SOCKET_STONE:
				ret = desc_socket;
				ret.SetButtons( new string[] 
						{ "SocketStone", "Sell" }, false );
				
				// Only change-option stones unlock the button. Other stones keep whatever state
				// the enchant screen left.
				if( item.game_item.GetStockType() == (int)STOCK_TYPE.STOCK_CHANGE_OPTION )
				{
					// 잠금을 풀어준다. 이전에 강화UI가 나왔을 수도 있으므로 잠궈둔 상태일 수 있음.
					btn_stone_change_op.btn_enable = true;
					frame_op_change.SetShader( Shader.Find( "DSCommon/UI/Basic" ) );
				}
				break;
			case ITEM_TYPE_PIECE:
				ret = desc_piece;
				ret.SetButtons( new string[] 
						{ "CombinePiece", "Sell" }, false );
				break;
			case ITEM_TYPE_GUARDIAN_PIECE:
				ret = desc_guardian_piece;
				
				// 정령갑옷 파편.
				RefGuardianRecipe.RefGuardianRecipe_Record		recipe = 
					AffordanceChecker.recipe_ref_cash.GetRecipeRefByPiece( 
											item.game_item.GetItemUid() );
				
				// Sell plus CombinePiece when the recipe can be built now, otherwise Sell plus
				// FromPiece.
				if( AffordanceChecker.instance.essence_count.IsBuildabeRecipe( recipe ) )
				{
					ret.SetButtons( new string[] { "Sell", "CombinePiece" }, false );
				}
				else
				{
					ret.SetButtons( new string[] { "Sell", "FromPiece" }, false );
				}
				break;
			}
			
			return ret;
		}
		
		/// <summary>
		/// MainControl takes priority over FieldControl, and the default is returned when neither
		/// exists.
		/// </summary>
		PCModel GetPCModel()
		{
			if( MainControl.instance != null )
			{
				return MainControl.instance.GetCharModel();
			}
			else if( GarriNex.Field.FieldControl.instance != null )
			{
				return GarriNex.Field.FieldControl.instance.GetMainPC();
			}
			
			return default( PCModel );
		}
		
		/// <summary>
		/// Returns null when neither controller exists, and the callers that check for this return
		/// early.
		/// </summary>
		A.PlayerCharacter GetPCData()
		{
			if( MainControl.instance != null )
			{
				return MainControl.instance.GetCharModel().char_data;
			}
			else if( GarriNex.Field.FieldControl.instance != null )
			{
				return GarriNex.Field.FieldControl.instance.GetMainPC().char_data;
			}
			
			return null;
		}
		
		public override void Check_n_Refresh()
		{
			// GetPCData()는 다른 PC의 인벤토리를 검사하는 경우엔 다른 값을
			// 돌려준다. 그러나 갱신함수에 들어오면 항상 메인 PC(그리고 장착
			// 아이템)을 대상으로하는 절차가 된다. 따라서 이에 대한 처리를 넣지
			// 않는다.
			A.PlayerCharacter char_data = this.GetPCData();
			if( char_data == null )
				return;
			
			// 이제 char_data 변수는 메인 캐릭터의 데이터가 된다.
			// 이전에 받아둔 캐릭터 정보와 다를 경우엔 무조건 리비전을 리셋
			// 해서 정보가 갱신되도록 한다. 사실은 캐릭터만 변하는 경우가
			// 있을 수 없지만 그래도..
			if( cur_character != char_data )
			{
				// A new character always forces a rebuild. The new inventory's revision could
				// happen to equal the revision cached from the previous one.
				this.revision_id = -1;
				
				cur_character = char_data;
				cur_inventory = cur_character.GetBag();
			}
			
			// The lock is tested only after the character swap, so cur_character and cur_inventory
			// follow the main PC even while a use or open sequence holds the lock.
			if( update_lock )	return;
			
			// A size change also triggers a rebuild, so an expanded inventory redraws even if the
			// item list revision stayed the same.
			if( cur_inventory.revision != this.revision_id 
						|| this.inventory_size != cur_character.inventory_size )
			{
				this.revision_id = cur_inventory.revision;
				this.inventory_size = cur_character.inventory_size;
				this.RefreshInventory();
			}
		}
		
		/// <summary>
		/// The flag is cleared right after RearrangeNow so it applies to this one rearrange only.
		/// </summary>
		public void SetForceScrollBottom()
		{
			force_scroll_to_bottom = true;
			smooth_scroll = true;

			RearrangeNow();
			
			// 가끔 있는 버그 대비..
			force_scroll_to_bottom = false;
		}
		
		/// <summary>
		/// Template rows and every desc panel are hidden first. The scroll position is saved before
		/// RemoveAllItems and passed to PostBuildItemList so the view stays where it was.
		/// </summary>
		public void RefreshInventory()
		{
			this.HideItem( new Component[] { row_source, row_source_addslot, 
									desc_chest, desc_equip, desc_potion, 
									desc_etc, desc_summon_stone, desc_rune,
									desc_socket, desc_equip_new, desc_piece,
									desc_guardian_piece } );
			
			float				cur_scroll = cur_scrollpos;
			
			RemoveAllItems();
			
			System.Collections.Generic.List<UI_ItemGrid_Row>	built_items
									= new System.Collections.Generic.List<UI_ItemGrid_Row>();
			System.Collections.Generic.List<UI_ItemSlot>		itemslots
									= new System.Collections.Generic.List<UI_ItemSlot>();
			
			A.GameItem[]		items = cur_inventory.GetAllItems();
			int			item_num = items.Length;
			
			// 한 줄에 4칸. 인벤토리 크기와 아이템 개수 중 큰 쪽으로 줄 수를 정한다.
			int			row_num = 0;
			// The row count uses whichever is larger, slot capacity or item count. For example,
			// size 30 with 33 items gives ceil(33/4) = 9 rows (36 slots, 3 empty), and size 30
			// with 10 items gives ceil(7.5) = 8 rows (32 slots).
			if( inventory_size > item_num )
				row_num = Mathf.CeilToInt( inventory_size / 4f );
			else
				row_num = Mathf.CeilToInt( item_num / 4f );
			
			// setup row for filling...
			for( int i = 0; i < row_num; ++i )
			{
				UI_ItemGrid_Row		new_one = this.MakeNewRow();
				
				itemslots.AddRange( new_one.items );
				built_items.Add( new_one );
			}
			
			// 추가 슬롯.
			built_items.Add( this.MakeNewRow_AddSlot() );
			
			UI_ItemSlot[]	usable_items = itemslots.ToArray();
			
			// Slot i shows items[i] in GetAllItems() order, and slots past the item count are emptied.
			for( int i = 0; i < usable_items.Length; ++i )
			{
				if( i >= items.Length )
				{
					usable_items[i].MakeEmpty();
					continue;
				}
				
				usable_items[i].Setup( items[i] );
				
				// If CanUseItem fails the slot is marked NOT_FOR_CLASS. If CanUseItem passes but CanUseAtLevel fails for
				// the current GetLevel() it is marked LOW_GRADE. Only when both pass is it shown as
				// usable.
				if( this.cur_character.CanUseItem( items[i] ) )
				{
					if( items[i].CanUseAtLevel( (int)cur_character.GetLevel() ) )
					{
						usable_items[i].SetNotMyItem( false );
					}
					else
					{
						usable_items[i].SetNotMyItem( true, 
							(int)UI_ItemSlot.NotMyItemType.LOW_GRADE );
					}
				}
				else
				{
					usable_items[i].SetNotMyItem( true, 
							(int)UI_ItemSlot.NotMyItemType.NOT_FOR_CLASS );
				}
			}
			
			// 실 데이터 셋팅........................
			
			this.items = built_items.ToArray();
			
			this.PostBuildItemList(cur_scroll);
			
			// 다이얼로그 페이드에 관한 정보를 갱신하도록 한다.
			this.popup_panel.ResetupFading();
			
			// slot 갯수 출력--------------------
			this.slot_count.gameObject.SetActive(true);
			if( cur_inventory.GetAllItems().Length > inventory_size )
				this.slot_count.SetColor(Color.red);
			else
				this.slot_count.SetColor( new Color(0.83f, 0.78f, 0.78f, 1.0f) );
			
			this.slot_count.SetText( string.Format( "{0}/{1}", 
										cur_inventory.GetAllItems().Length, inventory_size ) );
		}
		
		/// <summary>
		/// Unlike ClearAllNew, this marks every item regardless of GetCount().
		/// </summary>
		public void ConfirmInventoryItems()
		{
			A.PlayerCharacter		char_data = this.GetPCData();
			if( char_data == null )
				return;
			
			A.CharacterItems		inventory_data = char_data.GetBag();
			
			A.GameItem[]		items = inventory_data.GetAllItems();
			
			foreach( A.GameItem item in items )
			{
				// 구매로 생성된 세로운 템에 대해서 확인을 한다.
				item.SetConfirmed( true );
			}
		}
		
		public override void OnClickAddSlot()
		{
			GarriNex.Popup.UI_Popup_Buy.Spawn_ExpandInventory();
		}
		
		public void ForceUseItem( A.GameItem target_item )
		{
			Coroutine		unused = StartCoroutine( _ForceUseItem( target_item ) );
		}
		
		/// <summary>
		/// Raises one input layer at the start, and every exit path below lowers it exactly once.
		/// The update lock stops Check_n_Refresh from rebuilding the rows while item_slot is being
		/// edited in place, because a rebuild would replace that slot.
		/// </summary>
		IEnumerator _ForceUseItem( A.GameItem target_item )
		{
			// 락을 걸어준다.
			TelteLor.InputModule.LayerUp();
			
			// item slot을 잡아준다.
			UI_ItemSlot		item_slot = FindItem( target_item );
			
			// 락을 걸어준다. Constraint var 은 직접 콘트롤해준다.
			this.SetUpdateLock( true );
			
			TelteLor.MiniJSON.JsonDic		result;
			
			// 서버에 USE 요청을 한다.
			if( target_item.IsHpPotion() )
			{
				// 체력 포션
				result = new JsonDic();
				yield return A.GameServerClient.GetInstance().UseChargeItem( target_item.GetItemUid(), result );
			}
			else
			{
				result = new JsonDic();
				yield return A.GameServerClient.GetInstance().UseItem( target_item.GetItemUid(), result );
			}
			
			// The money panel is locked only after the request returns, and both the ok and
			// failure paths unlock it.
			UI_MoneyInfo.instance.SetUpdateLock( true );
			
			if( result.GetString( "result" ) == "ok" )
			{
				// 이펙트를 변경하자...
				if( target_item.IsEnergyPotion()
					|| target_item.IsHpPotion()
					|| target_item.IsRpPotion() )
				{
					// 백~
					GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult
							spawn_effect_result = 
								new GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult();
					
					yield return GarriNex.Effect.Effect_BasicParam
							.Spawn( "ui_potion_icon_blue", 
									TelteLor.Scene.AssetType.UI, 
									item_slot.board.transform,
									item_slot.board.transform,
									spawn_effect_result );
					
					GarriNex.Effect.Effect_BasicParam effect_result
									= spawn_effect_result.effect_result;
					
					effect_result.transform.localPosition = Vector3.zero;
					
					if( target_item.IsEnergyPotion() || target_item.IsHpPotion() )
					{
						TelteLor.Scene.GravityEffect[] effect_comps
										= effect_result.gravity_effect;
						
						for( int i = 0; i < effect_comps.Length; ++i )
						{
							TelteLor.Scene.GravityEffect gv = effect_comps[i];
							gv.gravity_target = UI_MoneyInfo.instance.energy_effect_pivot;
						}
					
						yield return new WaitForSeconds( 0.5f );
						
						UI_MoneyInfo.instance.ShowEnergyEffect( 
									(int)UI_MoneyInfo.EnergyType.COMMON );
					}
					else if( target_item.IsRpPotion() )
					{
						TelteLor.Scene.GravityEffect[] effect_comps
										= effect_result.gravity_effect;
						
						for( int i = 0; i < effect_comps.Length; ++i )
						{
							TelteLor.Scene.GravityEffect gv = effect_comps[i];
							gv.gravity_target = UI_MoneyInfo.instance.rp_effect_pivot;
						}
					
						yield return new WaitForSeconds( 0.5f );
						
						UI_MoneyInfo.instance.ShowEnergyEffect( 
									(int)UI_MoneyInfo.EnergyType.RP );
					}
				}
				
				// The item is looked up again by uid after the server reply. A null result means
				// the stack is gone and the slot is emptied in place. A GetCount() of 1 hides the stack
				// label, and any other value is written into it.
				A.GameItem			item = cur_character.GetBag().FindItem( target_item.GetItemUid() );
				if( item == null )
				{
					item_slot.MakeEmpty();
				}
				else
				{
					if( item.GetCount() == 1 )
					{
						item_slot.stock_count.gameObject.SetActive( false );
					}
					else
					{
						item_slot.stock_count.SetText( item.GetCount().ToString() );
					}
				}

				// The update lock is held through this wait so the in-place slot and the effect
				// stay visible before the next rebuild.
				yield return new WaitForSeconds( 1.4f );
				
				SetUpdateLock( false );
				UI_MoneyInfo.instance.SetUpdateLock( false );
			}
			else
			{
				// 실패
				// 풀어주고 팝업을 띄운다.
				SetUpdateLock( false );
				UI_MoneyInfo.instance.SetUpdateLock( false );
				
				TelteLor.InputModule.LayerDown();
				UI_Popup.Spawn_CommonSendReqError( result.GetString( "result" ) );
				yield break;
			}
			
			// 락을 해제해준다. item slot info 반영ㅇ후에 unlock 해도 새로운 인벤토리
			// 정보는 다음 프레임에 확인하므로 괜찮다.
			TelteLor.InputModule.LayerDown();
		}

		public override IEnumerator OnBtnDescOperation( UI_ItemGrid_Desc_Button b )
		{
			if( this.selected_item_slot == null )
				yield break;
			
			A.GameItem		item = this.selected_item_slot.game_item;
			if( item == null )
				yield break;
			
			switch( b.btn_type )
			{
				case UI_ItemGrid_Desc_Button.ButtonType.Break:
				{
					UI_Popup.Spawn_BreakItem( item, 1 );
					
					break;
				}
			
				case UI_ItemGrid_Desc_Button.ButtonType.Equip:
				{
					// 이미 같은 종류의 것을 장비하고 있진 않다.
					System.Collections.Generic.Dictionary<short, A.GameItem> 
						equips = this.GetPCData().GetEquippedItems().GetEquippedBySlot();
					
					// Equipped items are refused before any request is sent.
					if( equips.ContainsValue( item ) == true )
					{
						// 이미 이 아이템은 장착 중이다.
						UI_Popup_Warning_Notice.instance.PushNotice( 
									TelteLor.UI.MultiLangTable.GetString( 
									            "WARNING_ALREADY_EQUIPED_ITEM" ) );
						break;
					}
					
					if( this.cur_character.CanUseItem( item ) == false )
					{
						UI_Popup_Warning_Notice.instance.PushNotice( 
									TelteLor.UI.MultiLangTable.GetString( 
							            "POPUP_ITEM_EQUIP_FAIL_CLASS" ) );
						break;
					}
					// Blocked when the character's GetLevel() is below the item's rig.
					if( this.cur_character.GetLevel() < item.GetTableRecord().rig )
					{
						UI_Popup_Warning_Notice.instance.PushNotice( 
									TelteLor.UI.MultiLangTable.GetString( 
							            "POPUP_ITEM_EQUIP_FAIL_LEVEL" ) );
						break;
					}
					
					// 락을 걸어준다.
					TelteLor.InputModule.LayerUp();
					
					// 서버에 장착 요청을 한다.
					TelteLor.MiniJSON.JsonDic		result = new JsonDic();
					
					yield return A.GameServerClient.GetInstance().EquipItem( item.GetItemUid(), result );
					if( result.GetString( "result" ) == "ok" )
					{
						A.MainQuests.CountMissionEvent( 400, 0, 0 );
						
						yield return this.GetPCModel().EquipItem(item);
						
						// HasSkill() chooses the weapon-change animation over the equip-change one.
						if( item.HasSkill() && MainControl.instance != null )
						{
							MainControl.instance.GetCharModel().Start_WeaponChange();
						}
						else if( MainControl.instance != null )
						{
							MainControl.instance.GetCharModel().Start_EquipChange();
						}
						
						// 등급 2 장비 장착시 부위별 이벤트.
						if( item.GetItemGrade() == 2 )
						{
							if( item.GetStockType() == 5 )
								A.MainQuests.CountMissionEvent( 470, 0, 0 );
							else if( item.GetStockType() == 2 )
								A.MainQuests.CountMissionEvent( 471, 0, 0 );
							else if( item.GetStockType() == 3 )
								A.MainQuests.CountMissionEvent( 472, 0, 0 );
							else if( item.GetStockType() == 1 )
								A.MainQuests.CountMissionEvent( 473, 0, 0 );
						}
						
						TelteLor.InputModule.LayerDown();
					}
					else
					{
						// 락을 해제해준다.
						TelteLor.InputModule.LayerDown();
						
						// 실패시 팝업 띄우기
						UI_Popup.Spawn_CommonSendReqError( result.GetString( "result" ) );
						
						yield break;
					}
					
					break;
				}
				
				case UI_ItemGrid_Desc_Button.ButtonType.Sell:
				{
					// 장착 장비는 판매가 불가능
					System.Collections.Generic.Dictionary<short, A.GameItem> 
						equips = this.GetPCData().GetEquippedItems().GetEquippedBySlot();
					
					if( equips.ContainsValue( item ) == true )
					{
						// 이미 이 아이템은 장착 중이다.
						UI_Popup_Warning_Notice.instance.PushNotice( 
							TelteLor.UI.MultiLangTable.GetString( 
								"WARNING_NEED_UNEQUIP_TO_DO" ) );
						break;
					}
					
					if( ! item.CanStack() )
					{
						if( item.GetStockType() == (int)STOCK_TYPE.STOCK_RUNE )
						{
							UI_Popup_Buy.Spawn_SellRuneItem( item );
						}
						else
						{
							// 이렬게 수량이 없는 템들.. 일단은 맥락상 없는거 뿐...
							UI_Popup_Buy.Spawn_SellEquipItem( item );
						}
					}
					else
					{
						// 수량이 있는, 그러니까 소모성 템들.
						UI_Popup_StackCount.instance.Show( item );
					}
							
					break;
				}

			case UI_ItemGrid_Desc_Button.ButtonType.Storage:
				{
					// 창고에 보관.
					TelteLor.MiniJSON.JsonDic result = new JsonDic();
					yield return A.GameServerClient.GetInstance().UnequipItem(item.GetItemUid(), result);
				}
				break;
				
				case UI_ItemGrid_Desc_Button.ButtonType.Use:
				{
					// This check comes before LayerUp, so leaving here needs no LayerDown.
					if( item.GetStockType() == 60 )
					{
						// 상점 입장권.
						UI_AffordanceNotification.instance.SetReservedMove(
									UI_AffordanceNotification_slot.MoveToDest.shop);
						
						OnBtnClose( null );
						break;
					}
					
					// 락을 걸어준다.
					TelteLor.InputModule.LayerUp();
					
					TelteLor.MiniJSON.JsonDic		result = new JsonDic();
					
					// The uid is captured before the request so the inventory can be queried after
					// the server has changed it.
					long use_item_uid = item.GetItemUid();
					
					if( item.IsMoneyPotion() )
					{
						SetUpdateLock( true );
						
						yield return A.GameServerClient.GetInstance().UseMoneyPotion( item.GetItemUid(), result );
						if( result.GetString( "result" ) == "ok" )
						{
							UI_MoneyInfo.instance.ResetRevision();
							
							// 백~
							UnityEngine.Coroutine spawn_effect =
								GarriNex.Effect.Effect_BasicParam.Spawn( "ui_item_use", 
											TelteLor.Scene.AssetType.UI, 
											this.selected_item_slot.board.transform,
											this.selected_item_slot.board.transform );
							
							if( cur_character.GetBag().FindItem( use_item_uid ) == null )
							{
								selected_item_slot.MakeEmpty( );
							}
							
							yield return new WaitForSeconds( 1.0f );
							
							SetUpdateLock( false );
							
							TelteLor.InputModule.LayerDown();
						}
						else
						{
							// 실패시 팝업 띄우기
							SetUpdateLock( false );
							
							TelteLor.InputModule.LayerDown();
							UI_Popup.Spawn_CommonSendReqError( result.GetString( "result" ) );
						}
						
						break;
					}
					
					// The layer is lowered at once because the rename popup takes over input.
					if( item.IsRenamePotion() )
					{
						// 이름 변경.
						TelteLor.InputModule.LayerDown();
						UI_Popup_CreateChar.instance.ShowForRename( item.GetItemUid(), cur_character.GetLevel() );
						break;
					}
					
					if( item.IsExpPotion() )
					{
						// Blocked before the request when IsMaxLevel() is true.
						if( cur_character.IsMaxLevel() )
						{
							TelteLor.InputModule.LayerDown();
							UI_Popup_Warning_Notice.instance.PushNotice( 
									TelteLor.UI.MultiLangTable.GetString( 
										"POPUP_HERO_NOTICE_LEVEL_MAX" ) );
							break;
						}
						
						SetUpdateLock( true );
						// SetPreLevelData runs before the request so the garrinex popup can
						// compare against the earlier state. UpdateLocked is set before the
						// request as well, and the wait further down depends on UI_Condition
						// clearing it.
						UI_Popup_GarriNex.instance.SetPreLevelData( cur_character );
						UI_Condition.instance.UpdateLocked = true;
						
						yield return A.GameServerClient.GetInstance().UseExpPotion( item.GetItemUid(), result );
						if( result.GetString( "result" ) != "ok" )
						{
							UI_Condition.instance.UpdateLocked = false;
							SetUpdateLock( false );
							
							TelteLor.InputModule.LayerDown();
							UI_Popup.Spawn_CommonSendReqError( result.GetString( "result" ) );
							break;
						}
						
						GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult use_effect_result
								= new GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult();
						
						yield return GarriNex.Effect.Effect_BasicParam
									.Spawn( "ui_item_use", 
											TelteLor.Scene.AssetType.UI, 
											this.selected_item_slot.transform,
											this.selected_item_slot.transform,
											use_effect_result );
						
						if( cur_character.GetBag().FindItem( use_item_uid ) == null )
						{
							selected_item_slot.MakeEmpty( );
						}
						
						// 컨디션 갱신과 이펙트가 끝날 때까지 기다린다.
						do
						{
							yield return 0;
						}
						while( UI_Condition.instance.UpdateLocked );
						
						while( use_effect_result.effect_result != null )
						{
							yield return 0;
						}
						
						SetUpdateLock( false );
						TelteLor.InputModule.LayerDown();
						
						// Check_n_Show runs only after both the update lock and the input layer
						// are released.
						UI_Popup_GarriNex.instance.Check_n_Show( cur_character );
						break;
					}
					
					if( item.IsStageTryPotion() )
					{
						TelteLor.InputModule.LayerDown();
						UI_Popup_ExtendStageTryCount.instance.Show( item );
						break;
					}
					
					if( item.IsFriendshipPotion() )
					{
						SetUpdateLock( true );
						
						yield return A.GameServerClient.GetInstance().UseFriendshipPotion( item.GetItemUid(), result );
						if( result.GetString( "result" ) != "ok" )
						{
							SetUpdateLock( false );
							
							TelteLor.InputModule.LayerDown();
							UI_Popup.Spawn_CommonSendReqError( result.GetString( "result" ) );
							break;
						}
						
						UnityEngine.Coroutine spawn_effect =
							GarriNex.Effect.Effect_BasicParam.Spawn( "ui_item_use", 
										TelteLor.Scene.AssetType.UI, 
										this.selected_item_slot.board.transform,
										this.selected_item_slot.board.transform );
						
						if( cur_character.GetBag().FindItem( use_item_uid ) == null )
						{
							selected_item_slot.MakeEmpty( );
						}
						
						yield return new WaitForSeconds( 1.0f );
						
						SetUpdateLock( false );
						
						TelteLor.InputModule.LayerDown();
						break;
					}
					
					if( item.IsBattleChargePotion() )
					{
						// VIP 혜택에 따른 충전 한도 검사.
						A.VipRecord		vip_info = A.GameServerClient.GetInstance().GetSession().GetVipRecord();
						int			charge_limit = RefVipBenefit.GetInstance()
										.GetVipBenefit( vip_info.GetVipLevel(), 11 ).benefit_value;
						
						// Use is blocked only when GetChargeCount() has reached the limit and GetEffectAmount() is 0. The
						// limit comes from the VIP benefit table for the current GetVipLevel().
						if( vip_info.GetChargeCount() >= charge_limit && item.GetEffectAmount() == 0 )
						{
							TelteLor.InputModule.LayerDown();
							UI_Popup.Spawn_CommonConfirm( 
									TelteLor.UI.MultiLangTable.GetString( 
										"WARNING_CANNOT_USE_BY_CHARGE_BATTLE_FINISH" ) );
							break;
						}
						
						yield return A.GameServerClient.GetInstance().UseChargeItem( item.GetItemUid(), result );
						if( result.GetString( "result" ) != "ok" )
						{
							TelteLor.InputModule.LayerDown();
							UI_Popup.Spawn_CommonSendReqError( result.GetString( "result" ) );
							break;
						}
						
						TelteLor.InputModule.LayerDown();
						break;
					}

					// The lock is raised before the type switch. Type 1 hands the item to
					// ForceUseItem with the lock still set, and that coroutine releases it.
					SetUpdateLock( true );

					A.PlayerCharacter pc = this.GetPCData();

					int item_type = item.GetPotionType();

					switch (item_type)
					{
						case 1:
							{
								// The layer is lowered here because ForceUseItem raises its own
								// layer, which keeps the LayerUp and LayerDown calls in pairs.
								TelteLor.InputModule.LayerDown();
								ForceUseItem( item );
								yield break;
							}

						case 3:
							{
								// 에너지 포션.
								// 빈 자리 체크, 없으면 팝업
								if (pc.GetEnergy() + item.GetEffectAmount() > pc.GetMaxEnergy())
								{
									SetUpdateLock( false );
									UI_MoneyInfo.instance.SetUpdateLock( false );

									TelteLor.InputModule.LayerDown();

									A.PlayerCharacter pc_data = this.GetPCData();
									int free_space = pc_data.GetMaxEnergy() - pc_data.GetEnergy();
									int need_item_count = item.GetEffectAmount();
									int min_use_count = UnityEngine.Mathf.Min(free_space, need_item_count);

									if (min_use_count == 0)
									{
										GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(TelteLor.UI.MultiLangTable.GetString("WARNING_CANNOT_USE_BY_ENERGY_MAX"));
									}
									else
									{
										GarriNex.Popup.UI_Popup.Spawn_PotionUseOverflow(item, min_use_count);
									}

									yield break;
								}

								break;
							}

						case 4:
							{
								// 스태미나 포션.
								if (pc.GetRp() + item.GetEffectAmount() > pc.GetMaxRp())
								{
									SetUpdateLock(false);
									UI_MoneyInfo.instance.SetUpdateLock(false);

									TelteLor.InputModule.LayerDown();

									A.PlayerCharacter pc_data = this.GetPCData();
									int free_space = pc_data.GetMaxRp() - pc_data.GetRp();
									int need_item_count = item.GetEffectAmount();
									int min_use_count = UnityEngine.Mathf.Min(free_space, need_item_count);

									if (min_use_count == 0)
									{
										GarriNex.Popup.UI_Popup_Warning_Notice.instance.PushNotice(TelteLor.UI.MultiLangTable.GetString("WARNING_CANNOT_USE_BY_ENERGY_MAX"));
									}
									else
									{
										GarriNex.Popup.UI_Popup.Spawn_PotionUseOverflow(item, min_use_count);
									}

									yield break;
								}

								break;
							}
					}

					// 서버에 사용 요청을 한다.
					yield return A.GameServerClient.GetInstance().UseItem( item.GetItemUid(), result );
					
					UI_MoneyInfo.instance.SetUpdateLock( true );
					
					if( result.GetString( "result" ) != "ok" )
					{
						SetUpdateLock( false );
						UI_MoneyInfo.instance.SetUpdateLock( false );
						
						TelteLor.InputModule.LayerDown();
						UI_Popup.Spawn_CommonSendReqError( result.GetString( "result" ) );
						break;
					}
					
					// 이펙트를 변경하자...
					if( item.IsEnergyPotion()
						|| item.IsRpPotion() )
					{
						GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult spawn_effect_result = new GarriNex.Effect.Effect_BasicParam.AsyncSpawnResult();
						
						// 백~
						yield return GarriNex.Effect.Effect_BasicParam
									.Spawn("ui_potion_icon_blue", 
											TelteLor.Scene.AssetType.UI, 
											this.selected_item_slot.board.transform,
											this.selected_item_slot.board.transform,
											spawn_effect_result );
						
						GarriNex.Effect.Effect_BasicParam effect_result = spawn_effect_result.effect_result;
						
						effect_result.transform.localPosition = Vector3.zero;
						
						if( item.IsEnergyPotion() )
						{
							TelteLor.Scene.GravityEffect[] effect_comps
											= effect_result.gravity_effect;
							
							for( int i = 0; i < effect_comps.Length; ++i )
							{
								TelteLor.Scene.GravityEffect gv = effect_comps[i];
								gv.gravity_target = UI_MoneyInfo.instance.energy_effect_pivot;
							}
						
							yield return new WaitForSeconds( 0.5f );
							
							UI_MoneyInfo.instance.ShowEnergyEffect( 
										(int)UI_MoneyInfo.EnergyType.COMMON );
						}
						else if( item.IsRpPotion() )
						{
							TelteLor.Scene.GravityEffect[] effect_comps
											= effect_result.gravity_effect;
							
							for( int i = 0; i < effect_comps.Length; ++i )
							{
								TelteLor.Scene.GravityEffect gv = effect_comps[i];
								gv.gravity_target = UI_MoneyInfo.instance.rp_effect_pivot;
							}
						
							yield return new WaitForSeconds( 0.5f );
							
							UI_MoneyInfo.instance.ShowEnergyEffect( 
										(int)UI_MoneyInfo.EnergyType.RP );
						}
						
						A.GameItem	item_res =  cur_character.GetBag().FindItem( item.GetItemUid() );
						if( item_res == null )
						{
							selected_item_slot.MakeEmpty( );
						}
						else
						{
							if( item_res.GetCount() == 1 )
							{
								this.selected_item_slot.stock_count.gameObject.SetActive( false );
							}
							else
							{
								this.selected_item_slot.stock_count.SetText( item_res.GetCount().ToString() );
							}
						}
						
						yield return new WaitForSeconds( 1.4f );
					}

					SetUpdateLock( false );
					UI_MoneyInfo.instance.SetUpdateLock( false );

					// 락을 해제해준다. item slot info 반영 이후에 unlock 해도 새로운 인벤토리
					// 정보는 다음 프레임에 확인하므로 괜찮다.
					TelteLor.InputModule.LayerDown();
					break;
				}

				case UI_ItemGrid_Desc_Button.ButtonType.Open:
				{
					// 락을 걸어준다.
					TelteLor.InputModule.LayerUp();
					
					
					TelteLor.MiniJSON.JsonDic		result = new JsonDic();
					
					if( item.GetStockType() == (int)STOCK_TYPE.STOCK_CHEST )
					{
						// The three currency labels are locked before the request. After an ok
						// reply, each one is unlocked only when its reward is 0; otherwise it
						// stays locked past this method.
						UI_MoneyInfo.instance.coin.Lock();
						UI_MoneyInfo.instance.cash.Lock();
						UI_MoneyInfo.instance.friendship_point.Lock();

						UI_MoneyInfo.instance.SetVipRankUpdateLock(true);

						UI_Inventory.instance.SetUpdateLock( true );

						// Before_count is a snapshot taken before the request. After an ok reply
						// it is subtracted from the new GetArenaCountLeft() to get arena_release.
						long arena_retry = -1;
						int before_count = A.GameServerClient.GetInstance().GetSession().GetVipRecord().GetArenaCountLeft();

						// 상자일 경우는 서버에서 처리 후 결과를 받아서 결과창 출력
						yield return A.GameServerClient.GetInstance().OpenChest(item.GetItemUid(), arena_retry, result );

						if (result.GetString("result") == "ok")
						{
							this.SetUpdateLock( true );

							UI_OpenChest.instance.Show((int)item.GetTableRecord().rib);

							System.Collections.Generic.List
										<A.GameItem> item_list = new System.Collections.Generic.List<A.GameItem>();
							
							// 내부 상자 보상 아이템 추출...
							A.CharacterItems container = this.GetPCData().GetBag();
							if( container != null )
							{
								System.Collections.Generic.List<object>			items
											= result.GetArray( "item_count" );
								
								foreach( object element in items )
								{
									TelteLor.MiniJSON.JsonDic	item_desc
												= (TelteLor.MiniJSON.JsonDic)element;
									
									long		uid = item_desc.GetInt( "item_uid" );
									
									A.GameItem		gitem = container.FindItem( uid );
									
									// Reward entries whose uid is not in the inventory are logged
									// and left out of the result list.
									if( gitem == null )
									{
										UnityEngine.Debug.LogError( "item not found." );
										continue;
									}
									
									int			count = item_desc.GetInt( "count" );
									
									// A separate A.GameItem is built for each reward entry with
									// SetFromItem(gitem, count), rather than passing the inventory's own
									// object to the result window.
									A.GameItem		new_item = new A.GameItem();
									new_item.SetFromItem( gitem, count );
									
									item_list.Add( new_item );
								}
								
								// 0개일 경우 SetUpdateLock을 풀어 줘야 함.
								if( items.Count == 0 )
								{
									UI_Inventory.instance.SetUpdateLock( false );
								}
							}

							int gold = result.GetInt("gold");
							int cash = result.GetInt("cash");
							int friendship_point = result.GetInt("friendship_point");

							// 아레나 잔여 횟수의 변경이 없을 경우 Lock 해제
							int arena_release = A.GameServerClient.GetInstance().GetSession().GetVipRecord().GetArenaCountLeft() - before_count;

							if (gold == 0)
								UI_MoneyInfo.instance.coin.Unlock();

							if (cash == 0)
								UI_MoneyInfo.instance.cash.Unlock();

							if (friendship_point == 0)
								UI_MoneyInfo.instance.friendship_point.Unlock();

							if (arena_release == 0)
								UI_MoneyInfo.instance.SetVipRankUpdateLock(true);

							UI_OpenChest.instance.SetItem( gold, cash, friendship_point, arena_release, item_list.ToArray() );
						}
						else
						{
							UI_MoneyInfo.instance.coin.Unlock();
							UI_MoneyInfo.instance.cash.Unlock();
							UI_MoneyInfo.instance.friendship_point.Unlock();
							UI_MoneyInfo.instance.SetVipRankUpdateLock(false);

							UI_Inventory.instance.SetUpdateLock( false );
							
							// 실패시 팝업 띄우기
							TelteLor.InputModule.LayerDown();
							UI_Popup.Spawn_CommonSendReqError( result.GetString( "result" ) );
							
							break;
						}
						
						// 락을 해제해준다. item slot info 반영 이후에 unlock 해도 새로운 인벤토리
						// 정보는 다음 프레임에 확인하므로 괜찮다...
						TelteLor.InputModule.LayerDown();
					}
					else
					{
						// 예외 처리용
						TelteLor.InputModule.LayerDown();
					}
					
					break;
				}

				case UI_ItemGrid_Desc_Button.ButtonType.Summon:
				case UI_ItemGrid_Desc_Button.ButtonType.Enchant:
				{
					if( A.GameItem.GetStockTypeGroup( this.selected_item_slot.game_item.GetStockType() )
								== (int)STOCK_TYPE_GROUPT.STOCK_ENCHANT )
					{
						// 강화한도에 도달한 경우 경고 띄우기
						if(this.selected_item_slot.game_item.GetEnchantCount() 
								>= this.selected_item_slot.game_item.GetEnchantLimit())
						{
							UI_Popup_Warning_Notice.instance.PushNotice( 
								TelteLor.UI.MultiLangTable.GetString( 
									"POPUP_SMITH_UPGRADE_LIMIT_DESCRIPTION" ) );

							break;
						}
						
						// 스왑 잠금을 풀고, 변경 명령.
						TelteLor.UI.AlphaFader.SceneChangeBackButtonLock = true;

						UI_ForgeItemBox.instance.SetPresetPosetSelectJob(
							UI_ForgeItemBox.PostJobType.enchant_equip	);

						BgManager.instance.ForceSwipe( SectionPos.Blacksmith );
						
						this.selected_socket_stone_uid 
								= this.selected_item_slot.game_item.GetItemUid();
					}
					else if( A.GameItem.GetStockTypeGroup( this.selected_item_slot.game_item.GetStockType() )
								== (int)STOCK_TYPE_GROUPT.STOCK_SUMMON_STONE )
					{
						// 스왑 잠금을 풀고, 변경 명령.
						TelteLor.UI.AlphaFader.SceneChangeBackButtonLock = true;
						
						BgManager.instance.ForceSwipe( SectionPos.Dock );
						
						this.selected_guardian_stone_uid 
								= this.selected_item_slot.game_item.GetItemUid();
						this.selected_guardian_stone_type
								= this.selected_item_slot.game_item.GetStockType();
					}

					OnBtnClose( null );
					
					break;
				}
				
				case UI_ItemGrid_Desc_Button.ButtonType.Reforge:
				{
					// When REFORGE_SELECTION is not unlocked, the unlock condition is shown
					// instead.
					if( A.ContentsOpen.GetInstance().IsOpen( A.ContentsOpen.Contents.REFORGE_SELECTION ) )
					{
						TelteLor.UI.AlphaFader.SceneChangeBackButtonLock = true;
					
						UI_ForgeItemBox.instance.SetPresetPosetSelectJob(
										UI_ForgeItemBox.PostJobType.reforge );
						
						BgManager.instance.ForceSwipe( SectionPos.Blacksmith );
						
						this.selected_socket_stone_uid 
									= this.selected_item_slot.game_item.GetItemUid();
						this.selected_guardian_stone_type
									= this.selected_item_slot.game_item.GetStockType();
						
						OnBtnClose( null );
					}
					else
					{
						UI_Popup_Warning_Notice.instance.PushNotice( 
								UI_Tutorial.GetUnlockStageCondition( 
								A.ContentsOpen.Contents.REFORGE_SELECTION ) );
					}
					break;
				}
				
				case UI_ItemGrid_Desc_Button.ButtonType.SocketStone:
				{
					TelteLor.UI.AlphaFader.SceneChangeBackButtonLock = true;
					
					BgManager.instance.ForceSwipe( SectionPos.Blacksmith );
					
					this.selected_socket_stone_uid = this.selected_item_slot.game_item.GetItemUid();
					this.selected_guardian_stone_type
								= this.selected_item_slot.game_item.GetStockType();
					
					OnBtnClose( null );
					
					break;
				}
				
				case UI_ItemGrid_Desc_Button.ButtonType.Decompose:
				{
					// 장착 장비는 분해가 불가능
					System.Collections.Generic.Dictionary<short, A.GameItem> 
						equips = this.GetPCData().GetEquippedItems().GetEquippedBySlot();
					
					if( equips.ContainsValue( this.selected_item_slot.game_item ) == true )
					{
						// 이미 이 아이템은 장착 중이다.
						UI_Popup_Warning_Notice.instance.PushNotice( 
							TelteLor.UI.MultiLangTable.GetString( 
								"WARNING_NEED_UNEQUIP_TO_DO" ) );
						break;
					}
					
					
					// normal grade item 은 분해 금지.
					if( this.selected_item_slot.game_item.GetItemGrade() <= 1 )
					{
						UI_Popup_Warning_Notice.instance.PushNotice( 
							TelteLor.UI.MultiLangTable.GetString( 
								"WARNING_CANNOT_DECOMPOSITION_NORMAL_GRADE" ) );
						break; 
					}
					
					TelteLor.UI.AlphaFader.SceneChangeBackButtonLock = true;
					
					UI_ForgeItemBox.instance.SetPresetPosetSelectJob(
									UI_ForgeItemBox.PostJobType.decompose_equip	);
					BgManager.instance.ForceSwipe( SectionPos.Blacksmith );
					
					this.selected_socket_stone_uid 
						= this.selected_item_slot.game_item.GetItemUid();
					
					OnBtnClose( null );
					break;
				}
				
				case UI_ItemGrid_Desc_Button.ButtonType.CombinePiece:
				{
					int		item_type = this.selected_item_slot.game_item.GetStockType();
					// Need-garrinex and essence items move to the dock and call MoveToGuardianDelay
					// directly, not through OnFadeEnd. Equipment pieces combine in the bag; other
					// types open the guardian forge.
					switch( item_type )
					{
						case (int)STOCK_TYPE.STOCK_EQUIP_PIECE:
						{
							StartCoroutine( TryToCombine( this.selected_item_slot.game_item ) );
							break;
						}
						case (int)STOCK_TYPE.STOCK_NEED_GARRINEX:
						case (int)STOCK_TYPE.STOCK_GUARDIAN_ESSENCE:
						{
							// 레벨업 시켜줘야되는 정령 갑옷.
							BgManager.instance.ForceSwipe(SectionPos.Dock);
							BgManager.instance.MoveToGuardianDelay( 
									this.selected_item_slot.game_item.GetItemUid(),
									item_type );
							
							UI_Inventory.instance.OnBtnClose( null );
							
							TelteLor.UI.AlphaFader.SceneChangeBackButtonLock = true;
							
							break;
						}
						default:
						{
							// 정령 갑옷 파편 조합
							UI_GuardianForge.instance.Show();
							UI_GuardianForge.instance.Setup( this.selected_item_slot.game_item );
							break;
						}
					}
					break;
				}
				
				case UI_ItemGrid_Desc_Button.ButtonType.FromPiece:
				{
					int		item_type = this.selected_item_slot.game_item.GetStockType();
					switch( item_type )
					{
						case (int)STOCK_TYPE.STOCK_GUARDIAN_PIECE:
						default:
						{
							UI_FromWhere.instance.Show( 
												this.selected_item_slot.game_item );
							break;
						}
					}
					break;
				}
			}
		}
		
		public int Get_UI_InventoryRevisionID()
		{
			return this.revision_id;
		}
		
		/// <summary>
		/// Minus one matches no revision, so the next unlocked Check_n_Refresh rebuilds.
		/// </summary>
		public void ResetRevision()
		{
			this.revision_id = -1;
		}
		
		public void SetUpdateLock( bool b ){ this.update_lock = b; }
		
		public void AddConfirmItem( long item_uid )
		{
			confirm_item_list.Add( item_uid );
		}
		
		/// <summary>
		/// Only listed uids are marked. The list is always cleared afterwards, including uids that
		/// matched nothing.
		/// </summary>
		public void Confirm_In_List()
		{
			A.PlayerCharacter		char_data = this.GetPCData();
			if( char_data == null )
				return;
			
			A.CharacterItems		inventory_data = char_data.GetBag();
			
			A.GameItem[]		items = inventory_data.GetAllItems();
			
			foreach( A.GameItem item in items )
			{
				// 구매로 생성된 세로운 템에 대해서 확인을 한다.
				if( this.confirm_item_list.Contains( item.GetItemUid() ) == true )
				{
					item.SetConfirmed( true );
				}
			}
			
			this.confirm_item_list.Clear();
		}
		
		/// <summary>
		/// Fills the first slot with no game_item, scanning rows in order, without rebuilding. This
		/// needs at least one empty slot; TryToCombine checks capacity before calling it.
		/// </summary>
		public void InsertItemLastSlot( A.GameItem gi )
		{
			// 이건 stock revision을 체크하지 않고 억지로 강제 창 업데이트를
			// 걸기 위해서 따로 부른 것.
			// active 상태에서만 호출해주면 됨.

			UI_ItemSlot		target_slot = null;
			
			foreach( UI_ItemGrid_Row row in this.items )
			{
				
				foreach( UI_ItemSlot slot in row.items )
				{
					if( slot.game_item == null )
					{
						target_slot = slot;
						break;
					}
				}
				
				if( target_slot != null )
				{
					break;
				}
			}
			
			target_slot.Setup( gi );
		}
		
		/// <summary>
		/// Adopts the current revision so the next Check_n_Refresh does not rebuild and wipe out
		/// the slot filled in place.
		/// </summary>
		public void ForceRevisionUpdate()
		{
			this.revision_id = cur_inventory.revision;
		}
		
		public IEnumerator TryToCombine( A.GameItem gi )
		{
			// No free slot left, for example 40 items with inventory_size 40, so the expand-purchase popup
			// is shown and no request is sent.
			if( cur_inventory.GetAllItems().Length >= cur_character.inventory_size )
			{
				// 인벤토리 자리가 없는 경우. 결제 요청을 한다.
				UI_Popup_Buy.Spawn_ExpandInventory();
				
				yield break;
			}
			
			TelteLor.InputModule.LayerUp();
				
			TelteLor.MiniJSON.JsonDic		result = new JsonDic();
			yield return A.GameServerClient.GetInstance().CombineItem( 
				(int)gi.GetItemUid(), result );

			if( result.GetString( "result" ) == "ok" )
			{
				// 2. 해당 아이템 1개를 추가해준다.
				A.GameItem		new_one = new A.GameItem();
				new_one.SetFromRecord( result.GetDic( "result_item" ) );
				
				long			uid = new_one.GetItemUid();
				// The slot gets the inventory's own object for the returned uid, not the parsed
				// new_one.
				A.GameItem			modified = cur_inventory.FindItem( uid );
				InsertItemLastSlot( modified );
				
				this.ForceRevisionUpdate();
				
				// 재료 아이템 소모 연출을 좀더 잘 확인하게 한 후에 닫아준다.
				yield return new WaitForSeconds(1.0f);
				this.ResetRevision();
				TelteLor.InputModule.LayerDown();
			}
			else
			{
				TelteLor.InputModule.LayerDown();
				
				UI_Popup.Spawn_CommonSendReqError( result.GetString( "result" ) );
				
				yield break;
			}
		}
	}
}
