/*
 * A chat scroll board spawns pooled line objects from a per-type template array, sets each one up
 * by message type, and keeps at most chat_string_count lines, removing the oldest first. After
 * each add it rebuilds the base items array and rearranges. When the previous newest line sits
 * away from item_pivot, it leaves the scroll position alone and fades in an alert instead. Update
 * fades that alert out a second later, and OnFadeEnd hides its object.
 */
using System.Collections.Generic;
using UnityEngine;
using GarriNex;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	public class UI_Chat_Board : ScrollBoardControl
	{
		public UI_Chat_Item[] source_item;
		public int			  chat_string_count;

		public Transform	  item_pivot;
		public AlphaFader	  chat_alram;
		public float 	  	  auto_move_distance = 0.2f;

		float chat_alram_out_time;

		List<UI_Chat_Item> item_list = new List<UI_Chat_Item>();
	
		/// <summary>
		/// speech_type indexes source_item directly, so each message type used needs a template at
		/// that index. The copy is attached under scroll_root and given this board as owner.
		/// </summary>
		protected virtual UI_Chat_Item MakeNewItem( byte speech_type)
		{
			GameObject new_obj = TelteLor.Scene.Pool.Spawn( source_item[(int)speech_type].transform).gameObject;
			new_obj.gameObject.SetActive(true);

			TelteLor.Scene.ChildAttachData.AttachToParent(scroll_root, new_obj);

			UI_Chat_Item	chat_item = new_obj.GetComponent<UI_Chat_Item>();
			chat_item.owner = this;

			return chat_item;
		}

		public override void Start ()
		{
			base.Start ();
			chat_alram.gameObject.SetActive(false);
			chat_alram.SetCallback(gameObject);
		}
	
		public void AddItem( byte message_type, string user_name, string str_text, byte char_class, byte pvp_rank, int league_ref_id , int guardian_ref_id, string account_id, string account_type)
		{
			// Forwards with an empty extra_id, so AddExtraInfo is skipped.
			AddItem( message_type, user_name, str_text,  char_class,  pvp_rank,  league_ref_id , guardian_ref_id,  account_id,  account_type, string.Empty, string.Empty, 0 );
		}

		public void AddItem( byte message_type, string user_name, string str_text, byte char_class, byte pvp_rank, int league_ref_id , int guardian_ref_id, string account_id, string account_type, string extra_id, string extra_type , int extra_ref)
		{
			UI_Chat_Item new_item = MakeNewItem(message_type);
			
			bool is_auto_make_newline = false;
			// Type 0 drops the user name and always scrolls to the bottom. Type 1 keeps the name.
			// Types 2 to 4 pass class 0 and the guardian id. Any other value gets no Setup call.
			switch ( message_type)
			{
			case 0:
				new_item.Setup( str_text, string.Empty , char_class, pvp_rank, league_ref_id , 0, account_id, account_type);
				is_auto_make_newline = true;
				break;
			case 1:
				new_item.Setup( str_text, user_name , char_class, pvp_rank, league_ref_id , 0, account_id, account_type);
				break;
			case 2:
				new_item.Setup( str_text, string.Empty, 0, pvp_rank, league_ref_id , guardian_ref_id, account_id, account_type);
				break;
			case 3:
				new_item.Setup( str_text, string.Empty, 0, pvp_rank, league_ref_id , guardian_ref_id, account_id, account_type);
				break;
			case 4:
				new_item.Setup( str_text, string.Empty, 0, pvp_rank, league_ref_id , guardian_ref_id, account_id, account_type);
				break;
			}

			if( !string.IsNullOrEmpty(extra_id) )
			{
				new_item.AddExtraInfo(extra_id, extra_type , extra_ref);
			}
	
			item_list.Add(new_item);
	
			// max만큼 잘라냄
			if( item_list.Count > chat_string_count )
			{
				UI_Chat_Item old_item =  item_list[0];
				item_list.RemoveAt(0);

				Destroy( old_item.gameObject);
			}

			items = item_list.ToArray();
			// With more than three lines, the distance from item_pivot to the second-last line
			// shows whether the view was at the bottom. Beyond auto_move_distance (0.2 by
			// default), it rearranges without forcing a scroll and shows the alert.
			if( !is_auto_make_newline && items.Length > 3)
			{
				if( Vector3.Distance( item_pivot.position, items[ items.Length-2].transform.position) > auto_move_distance)
				{
					force_scroll_to_item = null;
					RearrangeNow();
					ShowAlram();
				}
				else
				{
					force_scroll_to_item = new_item;
					force_scroll_to_bottom = true;
					RearrangeNow();
				}
			}
			else
			{
				force_scroll_to_item = new_item;
				force_scroll_to_bottom = true;
				RearrangeNow();
			}

			Clipper.Setup_R( scroll_root.gameObject , clipper);
			
			// An inactive board gets no Update calls, so smooth scrolling is turned off and
			// scroll_root jumps straight to smooth_scroll_target.
			if( !gameObject.activeInHierarchy )
			{
				smooth_scroll = false;
				scroll_root.localPosition = new Vector3( scroll_root.localPosition.x , smooth_scroll_target , scroll_root.localPosition.z );
			}
		}
		
		// transform=> pool.spawn, delete pool despawn
		public override void RemoveAllItems()
		{
			// With items null, nothing is despawned and PostBuildItemList is not called.
			if( items != null)
			{
				foreach ( ScrollBoardItem item in items)
				{
					TelteLor.Scene.Pool.Despawn( item.transform);
				}
				items = null;
				item_list.Clear();
				
				PostBuildItemList();
			}
		}

		public virtual void OnShow()
		{
			if( scroll_root != null)
			{
				if( clipper != null)
					Clipper.Setup_R( scroll_root.gameObject , clipper);
			}			
		}
	
		public override void Update ()
		{
			base.Update();
			
			// Zero means no alert is pending. ShowAlram sets this to one second ahead.
			if( chat_alram_out_time != 0.0f)
			{
				if( Time.time > chat_alram_out_time)
				{
					chat_alram_out_time = 0.0f;
					chat_alram.FadeOut();
				}
			}
		}

		public void Init()
		{
			// Hides the templates so only spawned copies appear in the list.
			foreach( UI_Chat_Item item in source_item)
			{
				HideItem( item.transform);
			}
		}

		public void ShowAlram()
		{
			chat_alram.gameObject.SetActive( true );
			chat_alram.FadeIn();
			chat_alram_out_time = Time.time + 1.0f;
		}

		public void OnFadeEnd( bool is_fade_out)
		{
			if( is_fade_out)
			{
				chat_alram.gameObject.SetActive( false );
			}
		}
	} // End of [UI_Chat_Board]
}
