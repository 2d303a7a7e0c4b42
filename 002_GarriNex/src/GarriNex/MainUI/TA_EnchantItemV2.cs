/*
 * Tutorial actors that walk the player through a first enchant, or through decomposing an item and
 * then using the result on sockets. Start picks a target item and a material item of the given
 * stock type, and ends the actor if either is missing. It then binds one of two per-frame handlers
 * to updator, which Update calls. Each handler is a step machine on the inherited step field: a
 * step waits for a UI condition, points a tip guide at the next control and advances. Steps whose
 * case is empty wait for step to change outside these methods, after the actor has been handed to
 * a UI callback setter.
 */
using UnityEngine;
using TelteLor;
using GarriNex.Popup;
using A;
using asz = A.CharacterItems;

namespace GarriNex.MainUI
{
	public partial class TA_EnchantItemV2 : UI_Tutorial_Actor
	{
		/// <summary>
		/// Chooses both the item-selection branch in Start and the handler bound to updator.
		/// </summary>
		public enum EventType
		{
			First_Enchant,
			Decomposit,
		}

		delegate void update_delegate();
		/// <summary>
		/// Assigned only in Start, after item selection succeeds; Update calls whatever it holds.
		/// </summary>
		update_delegate updator;

		/// <summary>
		/// Stock type used both to query the bag and to look up the equipped slot; it is cast to
		/// short for both calls.
		/// </summary>
		int item_type;
		int mat_type;
		EventType enchant_type;
		CharacterItems inventory;
		asz equip_slot; 

		GameItem target_item;
		GameItem material_item;
		UI_ItemSlot target_item_slot;
		public TA_EnchantItemV2(EventType tp, int tar_it)
		{
			this.enchant_type = tp;
			this.item_type = tar_it;
		}

        /// <summary>
        /// Later steps pass desc_msg plus an offset from 1 to 6, so consecutive tutorial messages
        /// follow this base id.
        /// </summary>
        public override void RefreshByTutorialData(GarriNex.SandBox.RefTutorial.RefTutorial_Record tutorial_Data)
        {
			desc_msg = tutorial_Data.string_ui_id;
		}

		public override int GetResumeOffset()
		{
			return -1;
		}

		public override void Start ()
		{
			base.Start ();

			// 활성화 되는 버튼을 이펙트 추가
			BgManager.instance.col_enchant.enabled=true;

			// UI_Map으로 넘아간 시점에서 아이템 정보 찾기
			PlayerCharacter player_data = GameServerClient.GetInstance ().GetSession ().GetCurrentCharacter ();
			if (player_data == null) {
				Debug.LogError( "Player Data Not Exist!!" );
				this.EndActor();
				return;
			}
			this.inventory = player_data.GetBag(); // 창고
			this.equip_slot = player_data.GetEquippedItems(); // 장착에 있는 슬롯이지만, 1개만 표현됨

			GameItem[] such_all_items = this.inventory.GetItemsOfStockType( (short)this.item_type );

			if (this.enchant_type == EventType.Decomposit) {

				// 착용중인 장비와 강화하기로 선택한된 장비 찾기
				this.target_item = this.equip_slot.GetEquippedInSlot ( (short)this.item_type );
				// Starts from the equipped item's GetItemGrade() value. An inventory item replaces the
				// target only if its value is strictly higher and CanEquipAtLevel(GetLevel()) passes, so on a tie
				// the earlier item stays. Example: equipped 3, inventory 2, 5, 5 gives the first
				// 5.
				int material_rate=0;
				if(target_item!=null){
					material_rate = this.target_item.GetItemGrade ();
				}
				foreach( var item in such_all_items ){
					if(material_rate < item.GetItemGrade() ){
						// 꿰맨 경우에는 null 처리
						if(item.CanEquipAtLevel((int)player_data.GetLevel())){
							this.target_item = item;
							material_rate = item.GetItemGrade();
						}
					}
				}
				if(this.target_item==null){
					BgManager.instance.ForceSwipe(SectionPos.Square);
					this.EndActor();
					return;
				}
				// The material is the first inventory item, other than the target, with
				// GetItemGrade() above 1. Example: target uid 7 of grade 5, then items of grades 1
				// and 3 gives the grade 3 item.
				this.material_item = null;
				foreach( var item in such_all_items ){
					if(item.GetItemUid()==this.target_item.GetItemUid()){
						continue;
					}
					// 현재 장착되어있는 아이템이 아니면서
					// 장착하기에 요구레벨보다 낮은 레벨인 경우
					if(item.GetItemGrade()>1){
						this.material_item=item;
						break;
					}

				}
				// Unlike the enchant branch, a missing target or material here logs nothing; it
				// swipes the map back to Square and ends.
				if(this.material_item==null){
					BgManager.instance.ForceSwipe(SectionPos.Square);
					this.EndActor();
					return;
				}
			}else{
				// Picks the target by the same highest-grade, level-checked rule as the
				// decomposition branch.
				this.target_item = this.equip_slot.GetEquippedInSlot ( (short)this.item_type );
				int level = 0;
				if(target_item!=null)
					level = this.target_item.GetItemGrade ();
				foreach( var item in such_all_items ){
					// 더 높은 강화치를 갖은 아이템이면서, 사용가능한 레벨을 만족하는 경우
					if( level < item.GetItemGrade() ){
						// 꿰맨 경우에는 null 처리
						if( item.CanEquipAtLevel( (int)player_data.GetLevel() ) )
						{
							this.target_item = item;
							level = item.GetItemGrade();
						}
					}
				}

				// Ends here when no target item was found. The error is logged only when the
				// inventory returned no items of this type.
				if ( this.target_item == null ) {
					if( such_all_items == null || (such_all_items.Length==0 ) ){
						Debug.LogError ( "can't find equiped item : " + item_type );
						this.EndActor();
						return;
					}
					this.EndActor();
					return;
				}

				this.material_item = null;
				// Takes the first inventory item whose GetItemUid() differs from the target's. No level
				// check is applied.
				foreach( var item in such_all_items ){
					// 현재 장착되어있는 아이템이 아니면서
					// 장착하기에 요구레벨보다 낮은 레벨인 경우
					if (item.GetItemUid () != this.target_item.GetItemUid()) {
                        {
							this.material_item = item;
							break;
						}
					}
				}

				if ( this.material_item == null ) {
					Debug.LogError ( "not exist material item by type : " + item_type );
					this.EndActor();
					return;
				}
				
			}

			// For First_Enchant, the affordance data is refreshed and the equipable list rebuilt,
			// so step 0 can look up the enchant notification row.
			switch( enchant_type )
			{
			case EventType.First_Enchant:
				AffordanceChecker.instance.Update();
				UI_AffordanceNotification.instance.builded_equipable_items();
				updator = new update_delegate(first_enchat_update);
				break;
			case EventType.Decomposit:
				updator = new update_delegate(decomposition_update);
				ShowTipGuide(BgManager.instance.col_enchant);
				break;
			}
		}

		public override void Update ()
		{
			updator.Invoke ();
		}

		/// <summary>
		/// Cases 0 to 8 run in order, each advancing step by one. After case 8, step is 9, which
		/// falls to default. That branch also handles step -1, set by the failure paths.
		/// </summary>
		public void first_enchat_update()
		{
			switch( this.step )
			{
			case 0:
				UI_AffordanceNotification_slot row2 = UI_AffordanceNotification.instance.FindSectionNotifyItem(UI_AffordanceNotification_slot.MoveToDest.enchant);
				if( row2 == null )
				{
					this.step = -1;
					this.EndActor();
					return;
				}


				TelteLor.UI.ButtonControl col = row2.gameObject.GetComponent<TelteLor.UI.ButtonControl>();
				// Without a button control, step becomes -1 but the actor is not ended. From then
				// on, default ends it once the forge box is hidden.
				if( col == null )
				{
					this.step = -1;
					return;
				}
				
				ShowTipGuide( this.desc_msg, col.col );
				UI_AffordanceNotification.instance.SetTutrialCallBack( this );
				++this.step;
				break;
			case 1:
				break;
			// Waits for the forge box to open, then scrolls the target item's slot to the top and
			// points the second message at it.
			case 2:
				// 친절한 기사단
				if( IsPopupPanel_Opened(UI_ForgeItemBox.instance))
				{
					BgManager.instance.MoveToEnchant();
					target_item_slot = UI_ForgeItemBox.instance.FindItem( target_item );
					// A missing slot restores normal input by enabling collision and clearing the
					// collider filters before dropping to step -1.
					if(target_item_slot == null){
						// 이런 경우에는 들어 올 수 없지만.. 혹시 넘어 갈수도 있으니까
						HideTipGuide();
						TelteLor.InputModule.enable_collision = true;
						TelteLor.InputModule.col_filters = null;
						this.step = -1;
						return;
					}
					UI_ForgeItemBox.instance.SetItemScrollToTop( target_item_slot );
					ShowTipGuide( this.desc_msg+1,target_item_slot.col );
					++this.step;
				}

				break;
			case 3:
				// Advances only once the player has selected exactly the slot the guide pointed
				// at.
				if( UI_ForgeItemBox.instance.GetSelectedItemSlot() == target_item_slot )
				{
					target_item_slot = UI_ForgeItemBox.instance.FindItem( this.material_item );
					// 친절한 기사단
					ShowTipGuide( UI_ForgeItemBox.instance.btn_enchant_new.col );
					target_item_slot = null;
					++this.step;
				}
				break;
			case 4:
				// Once the enchant panel is open, the guide moves on to the material item's slot
				// in the forge box.
				if( IsPopupPanel_Opened(UI_Enchant.instance))
				{
					target_item_slot = UI_ForgeItemBox.instance.FindItem( this.material_item );
					if(target_item_slot == null){
						// 이런 경우에는 들어 올 수 없지만.. 혹시 넘어 갈수도 있으니까
						HideTipGuide();
						TelteLor.InputModule.enable_collision = true;
						TelteLor.InputModule.col_filters = null;
						this.step = -1;
						return;
					}
					UI_ForgeItemBox.instance.SetItemScrollToTop( target_item_slot );
					// 친절한 기사단
					ShowTipGuide( this.desc_msg+2,target_item_slot.col );
					++this.step;
				}
				break;
			case 5:
				// After the material slot is selected, the guide points at the Select button of
				// the item description.
				if( UI_ForgeItemBox.instance.GetSelectedItemSlot() == target_item_slot )
				{

					// 친절한 기사단
					var action_button = UI_ForgeItemBox.instance.GetCurDescButton( UI_ItemGrid_Desc_Button.ButtonType.Select );
					ShowTipGuide( action_button.col );
					++this.step;
				}
				break;
			case 6:

				// Both checks must pass in the same frame. The callback is registered only when
				// the enchant button's collider is enabled, just before the guide points at it.
				if( UI_Enchant.instance.IsReadyToEnchant() )
				{
					if( UI_Enchant.instance.btn_enchant.col.enabled )
					{
						UI_Enchant.instance.SetTutorialCallback( this );
						ShowTipGuide( UI_Enchant.instance.btn_enchant.col);
						++this.step;
					}
				}
				break;
			case 7:
				// 강화가 너무 빨리 수행되서, 잠시 기다리는 코드를 넣음.
				break;
			case 8:
				// Points at the close button once and moves to default, which waits for the forge
				// box to disappear.
				ShowTipGuide( UI_ForgeItemBox.instance.btn_close.col );
				++this.step;
				break;
			default:
                if( !UI_ForgeItemBox.IsVisible() )
				{
					// 친절한 기사단 - 지도가 보이지 않고 있다??
					BgManager.instance.ForceSwipe(SectionPos.Square);
					this.EndActor();
				}

				break;
			}
		}
		/// <summary>
		/// Steps follow the Step enum values in declaration order, and most cases advance with
		/// ++step. The failure paths set step to -1, which reaches default.
		/// </summary>
		public void decomposition_update()
		{
			switch( this.step )
			{
			case (int)Step.SelectTarget_Dec1:
				if( IsPopupPanel_Opened(UI_ForgeItemBox.instance))
				{
					// Step is set before the slot lookup, so a failed lookup still leaves this
					// case behind, because EndActor runs.
					this.step = (int)Step.SelectTarget_Dec2;
					// 파괴 슬롯에는 첫 재료 아이템으로 표시
					target_item_slot = UI_ForgeItemBox.instance.FindItem( this.material_item.GetItemUid() );
					UI_ForgeItemBox.instance.SetItemScrollToTop( target_item_slot );
					if(target_item_slot == null){
						// 이런 경우에는 들어 올 수 없지만.. 혹시 넘어 갈수도 있으니까
						Debug.LogError( "can't find item slot : " + target_item.GetItemName() );
						this.EndActor();
						return;
					}
					ShowTipGuide( this.desc_msg,target_item_slot.col );
				}
				break;
			case (int)Step.SelectTarget_Dec2:
				if( UI_ForgeItemBox.instance.GetSelectedItemSlot() == target_item_slot )
				{
					++this.step;
					target_item_slot = null;
					ShowTipGuide(UI_ForgeItemBox.instance.btn_decompose.col);
				}
				break;
			case (int)Step.SelectDecompButton:
				if( IsPopupPanel_Opened(UI_Popup_Decompose.instance) )
				{
					// 친절한 기사단
					ShowTipGuide(this.desc_msg+1,UI_Popup_Decompose.instance.btn_confirm.col);
					UI_Popup_Decompose.instance.SetTutorialCallback( this );
					++this.step;
				}
				break;
			case (int)Step.TouchConfirm_Dec:
				break;
			case (int)Step.WaitDecompResult:
				// Replaces material_item with the first active result slot whose stock type is
				// SOUL_50_Item_Up_Mat. The socket steps that follow therefore use the
				// decomposition result, not the decomposed item.
				UI_ItemSlot rent_slot_ref = null;
				material_item = null;
				foreach( UI_ItemSlot result_slot in UI_Popup_Decompose.instance.result_slot )
				{
					if( result_slot.gameObject.activeSelf )
					{
						// 만약에, 각각다른 아이템업그레이드 재료되는 2개의 결과가 나타난다면 어떻게 할것??
						if( result_slot.game_item.GetStockType() == (int)DecompositionSouls.SOUL_ENUM.SOUL_50_Item_Up_Mat )
						{
							material_item = result_slot.game_item;
							rent_slot_ref = result_slot;
							break;
						}
					}
				}
				// 아이템이 부서지는 경우는 적으니까... 
				// 아이템 부서짐이 강화재료 이외에는 보이지 않으니 tutoiral message는 정해진 위치를 사용하자
				if(material_item == null){
					// 이런경우는 있을수가 없지만.. NULL을 넘기면 HIDE
					ShowTipGuide(UI_ForgeItemBox.instance.btn_close.col );
					this.step=-1;
					return;
				}
				

				//친절한 기사단.
				ShowTipGuide(this.desc_msg+2,rent_slot_ref.board.transform);
				++this.step;
				break;
			case (int)Step.TouchResultSlot:
				// Any single touch release advances this step, not only a touch on the result
				// slot.
				if( InputModule.SingleTouchUp() != null )
				{
					ShowTipGuide(UI_Popup_Decompose.instance.btn_ok.col );
					++this.step;
				}
				break;
			case (int)Step.Touch_popup_Result:
				// Waits for the decomposition popup to close, then guides the player back to the
				// target item in the forge box.
				if( UI_Popup_Decompose.instance.gameObject.activeSelf == false )
				{
					target_item_slot = UI_ForgeItemBox.instance.FindItem( this.target_item.GetItemUid() );
					UI_ForgeItemBox.instance.SetItemScrollToTop( target_item_slot );
					if( target_item_slot == null ){
						Debug.LogError( "can't find item slot : " + target_item.GetItemName() );
						this.EndActor();
						return;
					}
					ShowTipGuide( target_item_slot.col );
					++this.step;
				}
				break;
			case (int)Step.TouchEquipItem:
				if( UI_ForgeItemBox.instance.GetSelectedItemSlot() == target_item_slot )
				{
					target_item_slot = null;
					ShowTipGuide( this.desc_msg+3, UI_ForgeItemBox.instance.btn_socket_manage.col );
					++this.step;
				}
				break;
			case (int)Step.Touch_SocketManage:
				if( IsPopupPanel_Opened( UI_SocketWork.instance ))
				{
					// The slot is looked up by the uid of the decomposition result chosen in
					// WaitDecompResult.
					target_item_slot = UI_ForgeItemBox.instance.FindItem( this.material_item.GetItemUid() );
					UI_ForgeItemBox.instance.SetItemScrollToTop( target_item_slot );
					// 친절한 기사단
					ShowTipGuide( target_item_slot.col );
					++this.step;
				}
				break;
			case (int)Step.TouchChageState_Btn:
				if( UI_ForgeItemBox.instance.GetSelectedItemSlot() != null )
				{
					// Compares uids rather than slot references, so any slot holding the result
					// item counts.
					if( UI_ForgeItemBox.instance.GetSelectedItemSlot().game_item.GetItemUid() == material_item.GetItemUid() )
					{
						// 친절한 기사단
						ShowTipGuide( UI_ForgeItemBox.instance.desc_socket.op_btns[0].col );
						++this.step;
					}
				}
				break;
			case (int)Step.Touch_SocketChangeConfirm:
				if( IsPopupPanel_Opened( UI_Popup_ChangeStone.instance ))
				{
					ShowTipGuide( this.desc_msg+4, UI_Popup_ChangeStone.instance.btn_confirm.col );
					++this.step;
				}
				break;
			case (int)Step.WaitChange:
				// WaitChange and WaitChange_End together wait for IsProcessig to turn true and
				// then false. The guide stays hidden while the change runs.
				if( UI_SocketWork.instance.IsProcessig )
				{
					HideTipGuide();
					++this.step;
				}
				break;
			case (int)Step.WaitChange_End:
				if( UI_SocketWork.instance.IsProcessig == false )
				{
					ShowTipGuide( UI_SocketWork.instance.btn_back.col );
					++this.step;
				}
				break;
			case (int)Step.Wait_BackTo_SocketWork:
				if( UI_SocketWork.instance.gameObject.activeSelf == false )
				{
					ShowTipGuide( this.desc_msg+5, UI_ForgeItemBox.instance.btn_socket_manage.col );
					++this.step;
				}
				break;
			case (int)Step.Touch_SocketManage2:
				if( IsPopupPanel_Opened( UI_Popup_SocketManage.instance ))
				{
					// 친절한 기사단 - 스톤 강화 달기
					ShowTipGuide( this.desc_msg+6, UI_Popup_SocketManage.instance.btn_enchant.btn.transform );
					++this.step;
				}
				break;
			case (int)Step.Touch_Enchant:
				// As in TouchResultSlot, any touch release advances, wherever it lands.
				if( InputModule.SingleTouchUp() != null )
				{
					// 친절한 기사단 - 스톤 강화 달기
					ShowTipGuide( UI_Popup_SocketManage.instance.btn_close.col );
					++this.step;
				}
				break;
			case (int)Step.Wait_BackTo_Result2:
				if( UI_Popup_SocketManage.instance.gameObject.activeSelf == false )
				{
					HideTipGuide();
					// Input is restored before the final wait, so the player can leave the forge
					// freely.
					TelteLor.InputModule.enable_collision = true;
					TelteLor.InputModule.col_filters = null;
					++this.step;
				}
				break;
			default:
				// Ends only when the enchant panel is inactive and the background manager reports
				// its Swipe step. It then forces a swipe to Square and hides the guide.
				if( UI_Enchant.instance.gameObject.activeSelf == false)
				{
                    if (BgManager.instance.GetStep() == BgManager.Step.Swipe)
					{
                        BgManager.instance.ForceSwipe(SectionPos.Square);
						HideTipGuide();
						this.EndActor();
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// An actor with no steps: Start runs the base setup and ends the actor at once.
	/// </summary>
	public class TA_EndTutorial : UI_Tutorial_Actor
	{
		public TA_EndTutorial()
		{
		}
		
		public override void Start ()
		{
			base.Start ();
			this.EndActor();
		}
	}
}
