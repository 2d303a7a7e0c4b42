/*
 * Shows a horizontally scrolling list of pooled deck cards that lists either the player's
 * guardians or skills, depending on the deck selection state passed to Refrsh. Refrsh rebuilds the
 * list only when the state changes, putting already registered skills and condition-matching
 * guardians first. RefreshDeckRegisterState then marks each card as registered, reselect,
 * overlapped or free, using stage entry conditions and the cards already in the deck. Update
 * drives touch handling each frame: drags scroll the root, releases fling it or count as taps, and
 * a held press reports a long touch to the owner through SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

using TelteLor;
using TelteLor.Audio;
using TelteLor.Scene;
using TelteLor.UI;

using GarriNex.Popup;
using CharacterItem = A.Guardian;
using SkillEquip = A.Skill;
using SkillModule = GarriNex.Field.SkillDataContainer;
using PlayerCharacter = A.PlayerCharacter;
using UserContext = A.GameServerClient;
using GuardianLockTable = GarriNex.SandBox.GuardianRestriction;
using UI_Stage_PlayerDeck = GarriNex.MainUI.UI_Stage_Deck_Select;

namespace GarriNex.MainUI
{
	public class UI_SelectDeck_Board : ScrollBoardControlH
	{
		/// <summary>
		/// Reads the UI_SelectDeck_Item component from the base class's selected_item.
		/// </summary>
		public UI_SelectDeck_Item last_selected
		{
			get { return selected_item.GetComponent<UI_SelectDeck_Item>(); }
		}
		
		/// <summary>
		/// Receives SelectDeckItem and SelectDeepTouched through SendMessage; when it is null, a
		/// tap only plays the click sound.
		/// </summary>
		public GameObject owner;
		/// <summary>
		/// Inactive template that every card is spawned from through Pool.
		/// </summary>
		public UI_SelectDeck_Item item_source;
		
		public int limited_guardian_cost;
		/// <summary>
		/// When false, RefrshGuardian reorders guardians by entry conditions and lock status; when
		/// true, the sorted account list is shown as it is.
		/// </summary>
		public bool can_select_locked_guardian;
		
		public override void Awake()
		{
			base.Awake();

			// The template is hidden so only spawned clones appear in the list.
			item_source.gameObject.SetActive( false );
		}
		
		public override void Start()
		{
			base.Start();
		}
		
		/// <summary>
		/// Cards come from Pool.Spawn, so removing a card returns it to the pool instead of
		/// destroying it.
		/// </summary>
		public override void DeleteItem(ScrollBoardItemH item)
		{
			Pool.Despawn( item.transform );
		}
		
		/// <summary>
		/// Cards built by the latest RefrshGuardian or RefrshSkill, in display order;
		/// RefreshDeckRegisterState and FindFirstSelectableItem walk this array.
		/// </summary>
		private UI_SelectDeck_Item[] cur_items;
		
		/// <summary>
		/// Starts at None, so the first Refrsh with either select state always builds a list.
		/// </summary>
		private UI_Stage_Deck_Select.DeckSelectState showtype = UI_Stage_Deck_Select.DeckSelectState.None;
		
		/// <summary>
		/// Rebuilds only when the state changes: a call with the same state returns at once and
		/// keeps the existing cards, even if selected differs. Any state other than the two select
		/// states clears the list and builds nothing.
		/// </summary>
		public void Refrsh(UI_Stage_Deck_Select.DeckSelectState state, UI_SelectDeck_Item[] selected)
		{
			if( showtype == state )
				return;
			
			showtype = state;
			
			RemoveAllItems();
			
			switch( showtype )
			{
			case UI_Stage_Deck_Select.DeckSelectState.Select_Guardian:	RefrshGuardian( selected );	break;
			case UI_Stage_Deck_Select.DeckSelectState.Select_Skill:		RefrshSkill( selected );	break;
			}
			
			// After building, the scroll start bound moves back by one template width; for
			// example, 0 becomes -120 for a card 120 wide.
			scroll_start -= item_source.width;
		}
		
		/// <summary>
		/// The click sound plays on every selection change. A locked card never reaches the owner;
		/// instead its guardian lock table entry, if there is one, is turned into a warning notice.
		/// </summary>
		protected override void OnSelChanged(ScrollBoardItemH new_item )
		{	
			SoundEffectModule.PlayFromResources("audio_common/battle@skill_button_touch", 0f );
			
			UI_SelectDeck_Item item = new_item.GetComponent<UI_SelectDeck_Item>();
			if( item != null )
			{
				if( owner != null )
				{
					if( item.reg_state == UI_SelectDeck_Item.RegState.locked )
					{
						GuardianLockTable.LockInfo lock_info = GuardianLockTable.getInstance().getGuardianInfo( item.GetGuardian().guardian_nid );
						if( lock_info != null )
							UI_Popup_Warning_Notice.instance.PushNotice( CharacterItem.IpaLockDeckNoti( lock_info ) );
					}
					else
						owner.SendMessage( "SelectDeckItem", item );
				}
			}
		}

		/// <summary>
		/// Builds cards only for guardians whose option_type is 1, so the result can be shorter
		/// than gs. Each clone is activated because the template is inactive, then parented under
		/// scroll_root and set up with this board as its owner.
		/// </summary>
		private UI_SelectDeck_Item[] MakeItem( List<CharacterItem> gs )
		{
			List<UI_SelectDeck_Item> result = new List<UI_SelectDeck_Item>();
			
			foreach( var g in gs )
			{
				if( g.option_type == 1 )
				{
					GameObject new_item = Pool.Spawn( item_source.transform ).gameObject;
					new_item.gameObject.SetActive( true );
					
					ChildAttachData.AttachToParent( scroll_root, new_item );
	
					UI_SelectDeck_Item ik = new_item.GetComponent<UI_SelectDeck_Item>();
					ik.owner = this;
					ik.use_op_state = show_op_state;
					ik.Setup( g );
					result.Add( ik );
				}
			}
			
			return result.ToArray();
		}
		
		/// <summary>
		/// Skill variant: skips empty skill entries and, unlike the guardian variant, leaves
		/// use_op_state unchanged.
		/// </summary>
		private UI_SelectDeck_Item[] MakeItem( SkillEquip[] sas )
		{
			List<UI_SelectDeck_Item> result = new List<UI_SelectDeck_Item>();
			foreach( var sa in sas )
			{
				if( sa.is_empty == true )
					continue;
				
				GameObject new_item = Pool.Spawn( item_source.transform ).gameObject;
				new_item.gameObject.SetActive( true );
				
				ChildAttachData.AttachToParent( scroll_root, new_item );
				
				UI_SelectDeck_Item ik = new_item.GetComponent<UI_SelectDeck_Item>();
				ik.owner = this;
				ik.Setup( sa );
				result.Add( ik );
			}
			
			return result.ToArray();
		}

		/// <summary>
		/// Time.time at touch down, or 0 when no long press is pending; 0 turns off the long-press
		/// check in ProcessInput.
		/// </summary>
		private float deep_press_time = 0;
		/// <summary>
		/// Seconds a press must last before a move event can trigger ProcessDeepTouch.
		/// </summary>
		private const float deep_press_time_value = 0.3f;

		/// <summary>
		/// Guardians already in the deck are passed by nid to SortGuardianList. Without
		/// can_select_locked_guardian, the result is split into three groups, each kept in sorted
		/// order: guardians that match both entry condition lists, guardians that fail either list,
		/// and guardians with any lock table entry. For example, a locked guardian that meets the
		/// conditions still goes last.
		/// </summary>
		private void RefrshGuardian(UI_SelectDeck_Item[] selected)
		{
			List<long> registed = new List<long>();
			foreach( var item in selected )
			{
				if( item.GetGuardian() != null )
					registed.Add ( item.GetGuardian().guardian_nid );
			}
			
			List<CharacterItem> guardians = new List<CharacterItem>();

			var cm = UserContext.Inst().GetAccount().GetCharacterModule();
			List<CharacterItem> temp_items = cm.SortGuardianList( registed );			
			if( !can_select_locked_guardian )
			{
				// A null condition list means that condition is not applied, so every guardian
				// passes it.
				List<int> blind_times = UI_Stage_Deck_Select.instance.GetEnterCondition( 3 );
				List<int> open_levels = UI_Stage_Deck_Select.instance.GetEnterCondition( 2 );
				
				List<CharacterItem> for_temp = new List<CharacterItem>();
				List<CharacterItem> for_unmatched = new List<CharacterItem>();
				List<CharacterItem> for_locked = new List<CharacterItem>();
				foreach( var item in temp_items )
				{
					bool as_f4 = true;
					bool as_f5 = true;
					
					if( blind_times != null )
						as_f4 = blind_times.Contains( item.blind_time );
					
					if( open_levels != null )
						as_f5 = open_levels.Contains( item.open_level );

					// The lock check comes first, so a locked guardian never lands in the matched
					// or unmatched group.
					if( GuardianLockTable.getInstance().getGuardianInfo( item.guardian_nid ) != null )
					{
						for_locked.Add( item );
						continue;
					}
					
					if( as_f5 && as_f4 )
						for_temp.Add( item );
					else
						for_unmatched.Add( item );
				}

				for_temp.AddRange( for_unmatched );
				for_temp.AddRange( for_locked );
				guardians = for_temp;
			}
			else
			{
				guardians.AddRange( temp_items );
			}

			// items is the base class list used for layout and hit tests; cur_items keeps the same
			// array for the state pass.
			cur_items = MakeItem( guardians );
			items = cur_items;
			
			PostBuildItemList();
		}
		
		/// <summary>
		/// Puts the deck's registered skills first, in deck order, then every other learned skill
		/// (level above 0). Registered skills are looked up with their step as the dictionary key,
		/// so they appear even at level 0, and a step with no dictionary entry is dropped.
		/// </summary>
		private void RefrshSkill(UI_SelectDeck_Item[] selected)
		{
			List<long> registed = new List<long>();
			foreach( var item in selected )
			{
				if( item.GetSkillActive() != null )
					registed.Add ( (long)item.GetSkillActive().step );
			}
			
			PlayerCharacter pc = UI_Stage_PlayerDeck.GetPCData();

			SkillModule sm = pc.GetSkillModule(); 
			Dictionary<int, SkillEquip> temp = sm.GetAllSkillList();

			List<SkillEquip> eqp = new List<SkillEquip>();			
			foreach( var m in temp.Values )
			{
				if( m.level > 0 && registed.Contains( (long)m.step ) == false ) eqp.Add( m );
			}
			
			List<SkillEquip> values = new List<SkillEquip>();
			
			foreach( var gid in registed )
			{
				SkillEquip sa;
				if( temp.TryGetValue( (int)gid, out sa ) == true )
					values.Add ( sa );
			}
			
			eqp.InsertRange( 0, values.ToArray() );
			
			cur_items = MakeItem( eqp.ToArray() );
			items = cur_items;

			PostBuildItemList();
		}
		
		/// <summary>
		/// The limits come from the first element of entry conditions 5 and 7. The mystic limit is
		/// capped at three times the plain limit when both apply: a limit of 4 and a mystic value
		/// of 15 give a mystic limit of 12.
		/// </summary>
		public void RefreshDeckRegisterState(UI_SelectDeck_Item selected, UI_SelectDeck_Item[] registered_decks)
		{
			int except_cost = 0;
			int except_mystic_cost = 0;
			
			List<int> get_levels = UI_Stage_Deck_Select.instance.GetEnterCondition( 5 );
			
			if( get_levels != null )
				except_cost = get_levels[0];
			
			get_levels = UI_Stage_Deck_Select.instance.GetEnterCondition( 7 );
			
			if( get_levels != null )
			{
				except_mystic_cost = get_levels[0];
				
				if( except_cost != 0 && ( except_cost * 3 ) < except_mystic_cost )
					except_mystic_cost = except_cost * 3;
			}
			
			
			// States other than the two select states leave every card unchanged.
			switch( showtype )
			{
			case UI_Stage_Deck_Select.DeckSelectState.Select_Guardian:
				{
					// totall_cost sums the lv of every deck guardian except the selected slot.
					// registered_keys collects the super_key of each deck guardian whose key
					// differs from the selected one, so swapping the selected slot for a guardian
					// with the same key is not blocked.
					List<long> registed = new List<long>();
					long selected_nid = 0;
					int totall_cost = 0;
					
					int selected_key = 0;
					
					List<int> registered_keys = new List<int>();
		
					if( selected.guardian != null )
					{
						selected_nid = selected.guardian.guardian_nid;
						selected_key = selected.guardian.super_key;
					}
					
					foreach( var item in registered_decks )
					{
						if( item.guardian != null )
						{
							if( item != selected )
								totall_cost += item.guardian.lv;
							
							registed.Add ( item.guardian.guardian_nid );
							
							if( selected_key != item.guardian.super_key )
							{
								if( registered_keys.Contains( item.guardian.super_key ) == false )
									registered_keys.Add( item.guardian.super_key );
							}
						}
					}
				
					
					// Checks run in priority order, and locked cards keep their state. A deck
					// guardian becomes reselect if it sits in the selected slot, otherwise
					// registered. A shared super_key gives overlapped. Next, a nonzero plain limit
					// marks guardians whose lv exceeds it. Only when that limit is 0 does the
					// mystic limit apply: with a limit of 12, other slots totalling 8 and lv 5,
					// the 4 left is below 5, so the card is overlapped.
					foreach( var item in cur_items )
					{
						if( item.reg_state == UI_SelectDeck_Item.RegState.locked )
							continue;
						
						if( registed.Contains( item.guardian.guardian_nid ) )
						{
							if( item.guardian.guardian_nid == selected_nid )
								item.reg_state = UI_SelectDeck_Item.RegState.reselect;
							else
								item.reg_state = UI_SelectDeck_Item.RegState.registered;
						}
						else if( registered_keys.Contains( item.guardian.super_key ) )
						{
							item.reg_state = UI_SelectDeck_Item.RegState.overlapped;
						}
						else if( except_cost != 0 )
						{
							if( item.GetGuardian().lv > except_cost )
								item.reg_state = UI_SelectDeck_Item.RegState.overlapped;
							else
								item.reg_state = UI_SelectDeck_Item.RegState.non;
						}
						else if( except_mystic_cost != 0 )
						{
							if( ( except_mystic_cost - totall_cost ) < item.GetGuardian().lv )
								item.reg_state = UI_SelectDeck_Item.RegState.overlapped;
							else
								item.reg_state = UI_SelectDeck_Item.RegState.non;
						}
						else
						{
							item.reg_state = UI_SelectDeck_Item.RegState.non;
						}
					}
				}
				break;
				
			case UI_Stage_Deck_Select.DeckSelectState.Select_Skill:
				{
					List<long> registed = new List<long>();
					foreach( var item in registered_decks )
					{
						if( item.skill != null )
							registed.Add ( (long)item.skill.step );
					}

					// Skill cards are matched to deck slots by step; reselect and overlapped are
					// never set here.
					foreach( var item in cur_items )
					{
						if( registed.Contains( (long)item.skill.step ) )
							item.reg_state = UI_SelectDeck_Item.RegState.registered;
						else
							item.reg_state = UI_SelectDeck_Item.RegState.non;
					}
				}
				break;
			}
		}
		
		/// <summary>
		/// Copied to each guardian card as use_op_state; skill cards don't receive it.
		/// </summary>
		public bool show_op_state;
		
		/// <summary>
		/// Runs once per frame from Update, and only while InputModule.layer equals this board's
		/// input_layer. Down, move and up are each polled in the same frame, then any fling
		/// animation advances.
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

				// During the tutorial, the long press is turned off by leaving the start time at
				// 0.
				if( UI_Tutorial.instance.gameObject.activeSelf )
				{
					deep_press_time = 0;
				}
				else
				{
					deep_press_time = Time.time;
				}

				
				col_start = InputModule.HitCollider( data.pos );
				
				scroll_right = false;
				
				// Screen-space depth of the scroll root, reused to turn touch positions into world
				// points on its plane.
				scroll_depth = Camera.main.WorldToScreenPoint( scroll_root.position ).z;
				// Dragging scrolls only when the press starts on scroll_col, either as the first
				// collider hit or by a direct ray test against it.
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
				// A long press fires once the press is older than 0.3 seconds and has moved less
				// than a tenth of the screen height from the first touch, e.g. under 108 pixels on
				// a screen 1080 high. Moving farther cancels it for this press.
				if( deep_press_time != 0 )
				{
					if( Time.time - deep_press_time > deep_press_time_value )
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
					// Both touches are mapped into the root's local space, so the x difference is
					// the drag distance in list units. The result is clamped to the bounce bounds,
					// which allow overshoot.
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
					
					// The fling target extends the last frame's drag tenfold and is clamped to the
					// hard bounds: x 50 with a last step of 3 aims at 80. A release outside the
					// hard bounds therefore springs back.
					smooth_scroll_target = Mathf.Clamp( new_x + last_diff * 10f, scroll_start, scroll_end );
					
					smooth_scroll = smooth_scroll_target != new_x;
					smooth_scroll_speed = Mathf.Clamp( Mathf.Abs( -last_diff * 10f ), 2f, 100f );
					
					scroll_right = false;
				}
				
				// first_touch is null after a long press, so that release is not also treated as a
				// click. Otherwise, a release within a tenth of the screen height of the start
				// counts as a tap.
				if( first_touch != null )
				{
					Vector2 touch_diff = data.pos - first_touch.pos;
					
					if( touch_diff.magnitude < ( Screen.height / 10f ) )
						Process_ItemClick( data );
				}
			}
			
			// Each step is ten times the remaining distance per second, with a 0.03 floor so the
			// motion finishes: 30 units away at 0.016 s per frame gives a step of 4.8. MoveTowards
			// never overshoots the target.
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
		/// Reports a long press only if the press started on a collider, is still over that same
		/// collider and lies inside the clipper; the last card with a matching collider is taken.
		/// Before notifying the owner, it pulls the scroll back within the hard bounds, stops
		/// dragging, and clears the long press and first_touch so the later release causes no tap.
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
						smooth_scroll_target = Mathf.Clamp(scroll_root.localPosition.x, scroll_start, scroll_end );
						
						smooth_scroll = smooth_scroll_target != scroll_root.localPosition.x;
			
						scroll_right = false;
						deep_press_time = 0;
						first_touch = null;
						owner.SendMessage( "SelectDeepTouched", dk );
					}
				}
			}
		}
		
		/// <summary>
		/// Replaces the base Update without calling it: input is handled first, then a set
		/// rearrange flag triggers RearrangeNow once.
		/// </summary>
		public override void Update()
		{
			ProcessInput();
			
			if( rearrange == true )
			{
				RearrangeNow();
				rearrange = false;
			}					
		}

		/// <summary>
		/// Returns the first card in display order that is not empty and is in state non, or null
		/// when no card qualifies.
		/// </summary>
		public UI_SelectDeck_Item FindFirstSelectableItem()
		{
			foreach( var item in cur_items )
			{
				if( item.IsEmpty() == true )
					continue;
				
				if( item.reg_state == UI_SelectDeck_Item.RegState.non )
					return item;
			}
			
			return null;
		}
	}
}
