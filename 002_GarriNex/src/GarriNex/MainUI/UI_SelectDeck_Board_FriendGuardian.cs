/*
 * Shows friends' guardians as pooled cards in a horizontally scrolling board. Refrsh builds one
 * card for each friend who has a guardian, marks guardians whose custom settings forbid use as
 * overlapped, and sorts the cards so free ones come first. Taps on free cards and long presses go
 * straight to the typed owner, and RefreshDeckRegisterState marks the guardian placed in the
 * friend slot as registered. Input handling follows the same steps as the deck board, but with a
 * one-second long press and no tutorial check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TelteLor;
using TelteLor.Scene;
using TelteLor.UI;
using UserContext = A.GameServerClient;

namespace GarriNex.MainUI
{
	public class UI_SelectDeck_Board_FriendGuardian : ScrollBoardControlH
	{
		public UI_SelectDeck_Item last_selected
		{	get { return selected_item.GetComponent<UI_SelectDeck_Item>(); }
		}
		
		/// <summary>
		/// Typed owner that is called directly, unlike the SendMessage calls of the deck board.
		/// </summary>
		public UI_Stage_Deck_Select owner;
		
		public bool show_op_state;

		/// <summary>
		/// Inactive template that each friend card is cloned from through Pool.
		/// </summary>
		public UI_SelectDeck_Item item_source;
		
		public override void Awake()
		{
			base.Awake();

			item_source.gameObject.SetActive( false );
		}
		
		/// <summary>
		/// Cards from the latest Refrsh in build order; items holds the sorted array, so the two
		/// orders can differ.
		/// </summary>
		private UI_SelectDeck_Item[] cur_items;
		
		/// <summary>
		/// Spawns, activates and parents one clone of the template with Init(null) already applied;
		/// the caller fills in the rest.
		/// </summary>
		private UI_SelectDeck_Item MakeItem()
		{
			GameObject new_item = Pool.Spawn( item_source.transform ).gameObject;
			new_item.gameObject.SetActive( true );
			
			ChildAttachData.AttachToParent( scroll_root, new_item );

			UI_SelectDeck_Item ik = new_item.GetComponent<UI_SelectDeck_Item>();
			
			ik.owner = this;
			
			ik.Init( null );
			
			return ik;
		}
		
		public override void DeleteItem(ScrollBoardItemH item)
		{
			Pool.Despawn( item.transform );
		}
		
		/// <summary>
		/// Each friend entry's indigenous_character_id finds both the friend's player data and
		/// their guardian; a friend without a guardian gets no card.
		/// </summary>
		public void Refrsh()
		{
			RemoveAllItems();

			List<UI_SelectDeck_Item> result = new List<UI_SelectDeck_Item>();

			var npv = UserContext.Inst().GetAccount().GetFriendModule().GetFriendInfo().GetFriendPVs();
			
			foreach( var npv_data in npv )
			{
				var pc = UserManager.Instance.GetFriend( npv_data.Value.indigenous_character_id );
				var data = UserManager.Instance.GetFriendGuardian( npv_data.Value.indigenous_character_id );

				if( data == null )
					continue;
				
				UI_SelectDeck_Item ik = MakeItem();
				ik.Init( null );
				ik.use_op_state = show_op_state;
				ik.Setup( data );
				ik.SetFriendPC( pc );
				
				// Custom settings are looked up first from the guardian, then from the friend's
				// NPC record. A card that cannot be used is marked overlapped, so OnSelChanged
				// ignores it.
				var custom = GuardianCustomManager.Instance.GetGuardianCustom(data);
				if( custom == null )
					custom = GuardianCustomManager.Instance.GetNPCGuardianCustom( pc );
				
				if( custom != null )
				{
					if( custom.canBeUse == false )
						ik.reg_state = UI_SelectDeck_Item.RegState.overlapped;
				}
				
				result.Add( ik );
				// Reassigned on each pass, so after the loop it holds every card in build order;
				// if no card is built, it is left unchanged.
				cur_items = result.ToArray();
			}
			
			// Sorting puts cards in state non first, then lower grade, then lower level.
			result.Sort( new Compare_ForDisplay() );
			
			items = result.ToArray();
	
			PostBuildItemList();
		}
		
		private float deep_press_time = 0;
		
		/// <summary>
		/// Only cards in state non reach the owner; registered and overlapped cards ignore taps,
		/// and no sound plays.
		/// </summary>
		protected override void OnSelChanged(ScrollBoardItemH new_item )
		{	
			UI_SelectDeck_Item item = new_item.GetComponent<UI_SelectDeck_Item>();
			if( item != null )
			{
				if( owner != null )
				{
					if( item.reg_state == UI_SelectDeck_Item.RegState.non )
					{
						owner.SelectDeckItem( item );
					}
				}
			}
		}		
		
		public void RefreshDeckRegisterState(UI_SelectDeck_Item registered_decks)
		{
			// Nothing has been built before the first Refrsh, so there is nothing to mark.
			if( cur_items == null )
				return;

			// With a guardian in the slot, the matching nid is marked registered and other registered
			// items are set to non. With an empty slot, only registered items are cleared and others
			// keep their state.
			if( registered_decks.guardian != null )
			{
				long registered = registered_decks.guardian.guardian_nid;
				
				foreach( var item in cur_items )
				{
					if( registered == item.guardian.guardian_nid )
						item.reg_state = UI_SelectDeck_Item.RegState.registered;
					else if( item.reg_state == UI_SelectDeck_Item.RegState.registered )
						item.reg_state = UI_SelectDeck_Item.RegState.non;
				}
			}
			else
			{
				foreach( var item in cur_items )
				{
					if( item.reg_state == UI_SelectDeck_Item.RegState.registered )
						item.reg_state = UI_SelectDeck_Item.RegState.non;
				}
			}
		}
		
		/// <summary>
		/// Uses the same checks as the deck board's long press, but leaves the scroll position and
		/// drag state untouched and calls owner.SelectDeepTouched directly.
		/// </summary>
		public void ProcessDeepTouch(TouchData touch)
		{
			if( items == null )
				return;
			
			Collider hit_col = InputModule.HitCollider( touch.pos );
			
			if( col_start == null )
				return;
			
			if( hit_col != col_start )
				return;
			
			if( !clipper.IsTouchInside( touch ) )
				return;
			
			ScrollBoardItemH hit_item = null;
			
			foreach( var item in items )
			{
				if( item.col == hit_col )
					hit_item = item;
			}
			
			if( hit_item != null )
			{
				UI_SelectDeck_Item dk = hit_item.GetComponent<UI_SelectDeck_Item>();
				
				if( dk != null )
				{
					if( owner != null )
					{
						deep_press_time = 0;
						first_touch = null;
						owner.SelectDeepTouched( dk );
					}
				}
			}
		}
		
		/// <summary>
		/// Same loop as the deck board's input handling, except that the long-press threshold is
		/// one second and the long press is armed even during a tutorial.
		/// </summary>
		private void ProcessInput()
		{
			if( InputModule.layer != input_layer )
				return;
			
			TouchData data = InputModule.SingleTouchDown();
			
			if( data != null )
			{
				smooth_scroll = false;
				
				last_touch = data;
				first_touch = data;

				deep_press_time = Time.time;
				
				col_start = InputModule.HitCollider( data.pos );
				
				scroll_right = false;
				
				scroll_depth = Camera.main.WorldToScreenPoint( scroll_root.position ).z;
				if( scroll_enable )
				{
					if( col_start == scroll_col )
					{
						scroll_right = true;
					}
					else
					{
						RaycastHit hit_info = new RaycastHit();
						if( InputModule.HitCollider( scroll_col, data.pos, ref hit_info ) )
							scroll_right = true;
					}
				}
			}
			
			data = InputModule.SingleTouchMove();
			
			if( data != null )
			{
				if( deep_press_time != 0 )
				{
					// A long press needs the press held for over one second and moved less than a
					// tenth of the screen height.
					if( Time.time - deep_press_time > 1 )
					{
						Vector2 touch_diff = data.pos - first_touch.pos;
						
						if( touch_diff.magnitude < ( Screen.height / 10f ) )
							ProcessDeepTouch( data );
						else
							deep_press_time = 0;
					}
				}
				
				if( scroll_right )
				{
					Vector3 old_scroll_pos = scroll_root.InverseTransformPoint( last_touch.ToWorldPoint( scroll_depth ) );
					Vector3 cur_scroll_pos = scroll_root.InverseTransformPoint( data.ToWorldPoint( scroll_depth ) );
					
					Vector3 pos_diff = cur_scroll_pos - old_scroll_pos;
					
					float new_x = Mathf.Clamp( scroll_root.localPosition.x + pos_diff.x, scroll_start_bounce, scroll_end_bounce );
					
					scroll_root.localPosition = new Vector3( new_x, scroll_root.localPosition.y, scroll_root.localPosition.z );
					
					last_diff = pos_diff.x;
					last_touch = data;
				}
			}
			
			data = InputModule.SingleTouchUp();
			
			if( data != null )
			{
				if( scroll_right )
				{
					Vector3 old_scroll_pos = scroll_root.InverseTransformPoint( last_touch.ToWorldPoint( scroll_depth ) );
					Vector3 cur_scroll_pos = scroll_root.InverseTransformPoint( data.ToWorldPoint( scroll_depth ) );
					
					Vector3 pos_diff = cur_scroll_pos - old_scroll_pos;
					
					float new_x = Mathf.Clamp( scroll_root.localPosition.x + pos_diff.x, scroll_start_bounce, scroll_end_bounce );
					
					scroll_root.localPosition = new Vector3( new_x, scroll_root.localPosition.y, scroll_root.localPosition.z );
					
					smooth_scroll_target = Mathf.Clamp( new_x + last_diff * 10f, scroll_start, scroll_end );
					
					smooth_scroll = smooth_scroll_target != new_x;
					smooth_scroll_speed = Mathf.Clamp( Mathf.Abs( -last_diff * 10f ), 2f, 100f );
					
					scroll_right = false;
				}
				
				if( first_touch != null )
				{
					Vector2 touch_diff = data.pos - first_touch.pos;
					
					if( touch_diff.magnitude < ( Screen.height / 10f ) )
						Process_ItemClick( data );
				}
			}
			
			if( smooth_scroll )
			{
				float diff = Mathf.Abs( smooth_scroll_target - scroll_root.localPosition.x ) * 10f * Time.deltaTime;
				
				if( diff < 0.03f )
					diff = 0.03f;
				
				float new_x = Mathf.MoveTowards( scroll_root.localPosition.x, smooth_scroll_target, diff );
					
				scroll_root.localPosition = new Vector3( new_x, scroll_root.localPosition.y, scroll_root.localPosition.z );
				
				smooth_scroll = smooth_scroll_target != new_x;
				
				if( smooth_scroll == false )
				{
					if( scroll_to_end == true )
					{
						scroll_to_end = false;
					}
				}
			}			
		}
		
		/// <summary>
		/// Runs the base Update before this board's own input handling.
		/// </summary>
		public override void Update()
		{
			base.Update();

			ProcessInput();
		}
		
		/// <summary>
		/// When states differ, a card in state non goes before the other; otherwise lower grade
		/// comes first, then lower level. Grades 3 and 5 give -2, so grade 3 sorts first.
		/// </summary>
		public class Compare_ForDisplay : IComparer<UI_SelectDeck_Item>
		{
			public int Compare(UI_SelectDeck_Item a, UI_SelectDeck_Item b)
			{
				if( a.reg_state != b.reg_state )
				{
					return a.reg_state == UI_SelectDeck_Item.RegState.non ? -1 : 1;
				}

				int result = a.guardian.grade - b.guardian.grade;
				if( result == 0 )
					result = a.guardian.level - b.guardian.level;
				
				return result;
			}
		}
	}
}
