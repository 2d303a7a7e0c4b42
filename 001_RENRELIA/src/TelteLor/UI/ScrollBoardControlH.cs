/*
 * Lays out items in columns of item_row entries along x under a scroll root, and lets one touch
 * drag that root sideways inside a clipper. Items ease their width toward a target and mark the
 * owner for layout. The owner's Update reads touch and eases the root toward smooth_scroll_target,
 * then runs any pending layout. Start captures the root's x and does the first layout, so
 * scroll_root and clipper must be set before it runs. Selecting the last item makes layouts ease
 * to scroll_start until that ease finishes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TelteLor.UI
{
	/// <summary>
	/// owner must be assigned before width first differs from target_width, because Update calls
	/// back into it.
	/// </summary>
	[RequireComponent( typeof(TelteLor.Scene.ChildAttachData) )]
	public class ScrollBoardItemH : MonoBehaviour
	{
		public ScrollBoardControlH owner;

		public Collider col;
		public float width = 1.0f;
		public float target_width = 1.0f;
		public float height = 1.0f;
		private bool fold_item = false;

		private List<UnityEngine.Transform> list_active_child = new List<Transform>();

		public virtual void Start()
		{
		}

		/// <summary>
		/// Uses the same easing as the vertical row: ten times the gap times deltaTime, with a 0.01
		/// floor. Once fold_item is set and the width has settled, the stored children are
		/// reactivated, OnItemFold is sent to the owner, and the flag is cleared so this happens
		/// once.
		/// </summary>
		public virtual void Update()
		{
			if ( this.target_width != this.width )
			{
				var dist = Mathf.Abs( this.target_width - this.width ) * Time.deltaTime * 10.0f;

				if ( dist < 0.01f )
				{
					dist = 0.01f;
				}

				this.width = Mathf.MoveTowards( this.width, this.target_width, dist );
				this.owner.MarkRearrange();
			}

			if( this.fold_item == true && this.target_width == this.width )
			{
				foreach( UnityEngine.Transform child_Transform in this.list_active_child )
				{
					child_Transform.gameObject.SetActive( true );
				}

				this.owner.SendMessage( "OnItemFold", this );
				this.fold_item = false;
			}
		}

		public virtual void OnSelected()
		{
			Debug.Log( "Selected!!" );
		}

		public virtual void OnDeselected()
		{
		}

	}

	public class ScrollBoardControlH : BaseControl
	{
		public Transform scroll_root;
		public Clipper clipper;
		public int input_layer = 0;
		public ScrollBoardItemH[] items = null;
		/// <summary>
		/// Number of items per column; it must be at least 1, because layout takes indexes modulo
		/// this value.
		/// </summary>
		public int item_row = 1; // 가로 기준

		protected bool rearrange = false;
		protected float init_scroll_pos = 0;
		protected Collider scroll_col;
		protected float scroll_page_size = 0;
		public float scroll_start = 0;
		public float scroll_end 	= 0;
		protected float scroll_start_bounce = 0;
		protected float scroll_end_bounce 	= 0;
		public float scroll_start_interval = 0;
		public float scroll_end_interval 	= 0;
		/// <summary>
		/// 0 uses the page size as the threshold, -1 always enables scrolling, and a positive value
		/// is the content width above which scrolling is enabled.
		/// </summary>
		public float scroll_enable_pivot_value = 0.0f;
		protected TouchData last_touch = null;
		protected TouchData first_touch = null;
		protected float last_diff = 0;
		protected float scroll_depth = 0;
		protected float scroll_length = 0;

		protected bool smooth_scroll = false;
		protected float smooth_scroll_target = 0;
		protected float smooth_scroll_speed = 0;

		protected bool scroll_enable = false;
		protected Collider col_start = null;
		protected bool scroll_right = false;
		protected ScrollBoardItemH selected_item = null;

		/// <summary>
		/// Set when the last item is selected and cleared when an ease reaches its target.
		/// </summary>
		protected bool scroll_to_end = false;

		public virtual void Awake()
		{
		}

		public virtual void Start()
		{
			this.init_scroll_pos = this.scroll_root.localPosition.x;
			this.PostBuildItemList();
		}

		/// <summary>
		/// Easing happens inside ProcessInput, so it also stops while another input layer is
		/// active.
		/// </summary>
		public virtual void Update()
		{
			this.ProcessInput();

			if ( this.rearrange )
			{
				this.RearrangeNow();
				this.rearrange = false;
			}
		}

		/// <summary>
		/// Rebuilds, then overrides whatever target the layout chose with the initial x; clearing
		/// scroll_right ends any drag.
		/// </summary>
		public void ResetScrollPos()
		{
			this.PostBuildItemList();
			this.smooth_scroll_target = this.init_scroll_pos;
			this.smooth_scroll = true;

			this.smooth_scroll_speed = Mathf.Clamp( Mathf.Abs( -this.last_diff * 10.0f ), 2.0f, 100.0f );
			this.scroll_right = false;
		}

		public void MarkRearrange()
		{
			this.rearrange = true;
		}

		/// <summary>
		/// Places active items column by column and sets pos to the total width of the completed
		/// columns. It then derives the range, enables or disables scrolling, and decides whether
		/// to ease. For example, with init 0, page 4, pivot 0 and pos 10, start is -6 and end is 0;
		/// with pos 3, start is 0 and end is 4.
		/// </summary>
		public virtual void RearrangeNow()
		{
			if ( this.items == null )
				return;

			var old_scroll_enable = this.scroll_enable;

			var pos = 0.0f;

			this.scroll_page_size = this.clipper.end.x * this.clipper.transform.localScale.x;
			this.scroll_col = this.clipper.collider;
			int idx_b = 0;
			UnityEngine.Vector3 item_pos_b = UnityEngine.Vector3.zero;
			foreach ( ScrollBoardItemH item in this.items )
			{
				if ( item.gameObject.activeSelf == false )
					continue;
				
				// The first active item's position sets the y and z for the first column.
				if( idx_b == 0 )
				{
					item_pos_b = item.transform.localPosition;
				}
					
				item_pos_b.x = pos;
					
				// Each new column starts at that item's own current y, not at the first column's
				// top.
				if( idx_b != 0 && idx_b % this.item_row == 0 )
					item_pos_b.y = item.transform.localPosition.y;
					
				item.transform.localPosition = item_pos_b;
					
				item_pos_b.y -= item.height;
					
				// pos grows only after a column's last slot, so an incomplete final column adds no
				// width; five items with item_row 2 and width 3 give pos 6.
				if( (idx_b + 1) % this.item_row == 0 )
					pos += item.width;
					
				idx_b++;
			}

			if ( pos < this.scroll_page_size && pos < this.scroll_enable_pivot_value )
			{
				this.scroll_start = this.init_scroll_pos;
				this.scroll_end = this.scroll_page_size;
			}
			else if ( pos < this.scroll_enable_pivot_value )
			{
				this.scroll_start = this.init_scroll_pos - pos * 0.5f;
				this.scroll_end = this.scroll_start + pos;
			}
			else
			{
				if ( this.scroll_enable_pivot_value != 0.0f )
				{
					if ( this.scroll_enable_pivot_value == -1 && pos < this.scroll_page_size )
					{
						this.scroll_start = this.init_scroll_pos;
						this.scroll_end = this.init_scroll_pos;
					}
					else
					{
						this.scroll_start = this.init_scroll_pos - ( pos - this.scroll_page_size );
						this.scroll_end = this.scroll_start + ( pos - this.scroll_page_size );
					}
				}
				else
				{
					if ( pos < this.scroll_page_size )
					{
						this.scroll_start = this.init_scroll_pos;
						this.scroll_end = this.scroll_page_size;
					}
					else
					{
						this.scroll_start = this.init_scroll_pos - ( pos - this.scroll_page_size );
						this.scroll_end = this.scroll_start + ( pos - this.scroll_page_size );
					}
				}
			}



			if ( this.scroll_enable_pivot_value == -1.0f )
			{
				this.scroll_enable = true;
			}
			else if ( this.scroll_enable_pivot_value > 0.0f )
			{
				this.scroll_enable = this.scroll_enable_pivot_value < pos;
			}
			else
				this.scroll_enable = Mathf.Abs( -pos ) > this.scroll_page_size;

			this.scroll_length = this.scroll_end - this.scroll_start;
			this.scroll_start_bounce = this.scroll_start - this.scroll_page_size;
			this.scroll_end_bounce = this.scroll_end + this.scroll_page_size;
			this.scroll_depth = Camera.main.WorldToScreenPoint( this.scroll_root.position ).z;


			// Each layout cancels any ease in progress. It re-arms only when scrolling has just
			// been switched off or the content is narrower than a page.
			this.smooth_scroll = false;
			if ( (this.scroll_enable == false && old_scroll_enable == true ) || pos < this.scroll_page_size )
			{
				this.smooth_scroll_target = this.scroll_start;
				this.smooth_scroll = true;
				this.smooth_scroll_speed = this.scroll_page_size * 2.0f;
			}

			if ( this.scroll_to_end && pos > this.scroll_page_size )
			{
				this.smooth_scroll_target = this.scroll_start;	// 최하단으로 자동 스크롤...
				this.smooth_scroll = true;
			}
		}

		/// <summary>
		/// Clears the selection and lays out immediately; unlike the vertical board, it does not
		/// move the root back.
		/// </summary>
		protected void PostBuildItemList()
		{
			this.selected_item = null;

			this.RearrangeNow();

			Clipper.Setup_R( this.scroll_root.gameObject, this.clipper );
		}

		/// <summary>
		/// Requires an exact layer match, with no -1 wildcard.
		/// </summary>
		void ProcessInput()
		{
			if ( InputModule.layer != this.input_layer )
				return;

			TouchData touch;

			// Down
			touch = InputModule.SingleTouchDown();
			// InputModule returns null when there is no such event this frame.
			if ( touch != null )
			{
				this.smooth_scroll = false;
				
				this.last_touch = touch;
				this.first_touch = touch;

				this.col_start = InputModule.HitCollider( touch.pos );

				this.scroll_right = false;
				// Depth is refreshed at every touch-down, because layout is the only other place
				// that sets it.
				this.scroll_depth = Camera.main.WorldToScreenPoint( this.scroll_root.position ).z;

				if ( this.scroll_enable )
				{
					if ( this.col_start == this.scroll_col )
					{
						this.scroll_right = true;
					}
					else
					{
						RaycastHit hit = new RaycastHit();
						if ( InputModule.HitCollider( this.scroll_col, touch.pos, ref hit ) )
						{
							this.scroll_right = true;
						}
					}
				}
			}

			// Move
			touch = InputModule.SingleTouchMove();
			if ( touch != null )
			{
				if ( this.scroll_right )
				{
					Vector3 t1 = this.scroll_root.InverseTransformPoint( this.last_touch.ToWorldPoint( this.scroll_depth ) );
					Vector3 t2 = this.scroll_root.InverseTransformPoint( touch.ToWorldPoint( this.scroll_depth ) );
					Vector3 t_sub = t2 - t1;

					// Here the delta is added, so the root follows the finger in x.
					var new_pos_x = Mathf.Clamp( this.scroll_root.localPosition.x + t_sub.x, this.scroll_start_bounce, this.scroll_end_bounce );
					this.scroll_root.localPosition = new Vector3( new_pos_x, this.scroll_root.localPosition.y, this.scroll_root.localPosition.z );

					this.last_diff = t_sub.x;
					this.last_touch = touch;
				}
			}

			// Up
			touch = InputModule.SingleTouchUp();
			if ( touch != null )
			{
				if ( this.scroll_right )
				{
					Vector3 t1 = this.scroll_root.InverseTransformPoint( this.last_touch.ToWorldPoint( this.scroll_depth ) );
					Vector3 t2 = this.scroll_root.InverseTransformPoint( touch.ToWorldPoint( this.scroll_depth ) );
					Vector3 t_sub = t2 - t1;

					// On release the delta is added, as it is during moves.
					var new_pos_x = Mathf.Clamp( this.scroll_root.localPosition.x + t_sub.x, this.scroll_start_bounce, this.scroll_end_bounce );
					this.scroll_root.localPosition = new Vector3( new_pos_x, this.scroll_root.localPosition.y, this.scroll_root.localPosition.z );

					// Flick example: a last step of 0.2 aims 2 units past the release position,
					// clamped to the range.
					this.smooth_scroll_target = Mathf.Clamp( new_pos_x + ( this.last_diff * 10.0f ), this.scroll_start, this.scroll_end );
					this.smooth_scroll = (this.smooth_scroll_target != new_pos_x);

					this.smooth_scroll_speed = Mathf.Clamp( Mathf.Abs( -this.last_diff * 10.0f ), 2.0f, 100.0f );

					this.scroll_right = false;
				}

				// The click test runs after the drag release; a release within 10 units of
				// touch.pos from the down point counts as a click even after a short drag.
				if ( this.first_touch != null )
				{
					Vector2 temp = touch.pos - this.first_touch.pos;
					if ( temp.magnitude < 10.0f )
					{
						this.Process_ItemClick( touch );
					}
				}
			}

			if ( this.smooth_scroll )
			{


				var dist = Mathf.Abs( this.smooth_scroll_target - this.scroll_root.localPosition.x ) * 10.0f * Time.deltaTime;
				if ( dist < 0.01f )
					dist = 0.01f;

				var new_pos = Mathf.MoveTowards( this.scroll_root.localPosition.x, this.smooth_scroll_target, dist );
				this.scroll_root.localPosition = new Vector3( new_pos, this.scroll_root.localPosition.y, this.scroll_root.localPosition.z );

				this.smooth_scroll = this.smooth_scroll_target != new_pos;

				if ( !this.smooth_scroll && this.scroll_to_end )
				{
					this.scroll_to_end = false;
				}
			}
		}

		/// <summary>
		/// Uses the same click rules as the vertical board: the same collider at down and up,
		/// inside the clipper, with the last matching item winning.
		/// </summary>
		protected virtual void Process_ItemClick( TouchData touch )
		{
			if ( this.items == null )
				return;

			Collider hit_col = InputModule.HitCollider( touch.pos );

			if ( this.col_start == null || hit_col != this.col_start )
				return;

			if ( !this.clipper.IsTouchInside( touch ) )
				return;

			ScrollBoardItemH new_item = null;

			foreach ( ScrollBoardItemH item in this.items )
			{
				if ( item.col == hit_col )
					new_item = item;
			}

			if ( new_item != null )
			{
				if ( new_item != this.selected_item )
				{
					this.OnSelChanged( new_item );
				}
				else
				{
					OnSameSelClicked();
				}
			}
		}

		/// <summary>
		/// selected_item is set before OnSelected. scroll_to_end is set only when there is more
		/// than one item and the new item is the last element of the array.
		/// </summary>
		protected virtual void OnSelChanged( ScrollBoardItemH new_item )
		{
			if ( this.selected_item )
			{
				this.selected_item.OnDeselected();
			}

			this.selected_item = new_item;

			this.scroll_to_end = false;
			if ( this.items != null && this.items.Length > 1 && new_item == this.items[ this.items.Length - 1] )
			{
				this.scroll_to_end = true;
			}

			new_item.OnSelected();
		}

		protected virtual void OnSameSelClicked()
		{
		}

		/// <summary>
		/// Destroys the items without moving the root; the follow-up layout returns at once because
		/// items is null.
		/// </summary>
		public virtual void RemoveAllItems()
		{
			if ( this.items != null )
			{
				foreach ( ScrollBoardItemH item in this.items )
				{
					this.DeleteItem( item );
				}

				this.items = null;

				this.PostBuildItemList();
			}
		}

		public virtual void DeleteItem( ScrollBoardItemH item )
		{
			Destroy( item.gameObject );
		}

		public override void SetInputLayer( int layer )
		{
			this.input_layer = layer;
		}

		public override void EnableControl( bool b )
		{
		}

		/// <summary>
		/// Moves the item out of scroll_root and deactivates it so the layout skips it; it stays in
		/// items.
		/// </summary>
		public virtual void HideItem( Transform t )
		{
			t.parent = transform;
			t.gameObject.SetActive( false );
		}

		public virtual void HideItem( Transform[] ts )
		{
			foreach ( Transform t in ts )
				this.HideItem( t );
		}

		/// <summary>
		/// Receives the message that items send after a fold; the base version does nothing.
		/// </summary>
		public virtual void OnItemFold( ScrollBoardItemH item )
		{
		}
	}
}
