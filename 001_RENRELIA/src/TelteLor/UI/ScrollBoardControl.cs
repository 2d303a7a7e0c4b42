/*
 * Lays out a vertical stack of rows under a scroll root and lets a single touch drag that root
 * inside a clipper's area. Each ScrollBoardItem eases its height toward a target and asks its
 * owner for a new layout. The owner's Update then re-stacks the active rows from the top,
 * recomputes the scroll range and bounce margins, and either follows the finger, flicks on
 * release, or eases the root toward smooth_scroll_target. RearrangeNow must run once before any
 * input is read, because it sets the scroll collider, page size and initial root position that
 * everything else uses.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TelteLor.UI
{
	/// <summary>
	/// Row of a vertical board; owner must be assigned before height first differs from
	/// target_height, because Update calls back into it on every frame of that animation.
	/// </summary>
	[RequireComponent( typeof(TelteLor.Scene.ChildAttachData) )]
	public class ScrollBoardItem : MonoBehaviour
	{
		public ScrollBoardControl owner;

		public Collider col;
		public float height = 1.0f;
		public float target_height = 1.0f;

		public virtual void Start()
		{
		}

		/// <summary>
		/// The step is the remaining gap times 10 times deltaTime, with a floor of 0.01; for
		/// example, a gap of 0.5 at deltaTime 0.02 moves 0.1. MoveTowards never overshoots, so the
		/// last step lands exactly on target_height and the animation stops. MarkRearrange is
		/// called every frame of the animation so the rows below follow the changing height.
		/// </summary>
		public virtual void Update()
		{
			if ( this.target_height != this.height )
			{
				var dist = Mathf.Abs( this.target_height - this.height ) * Time.deltaTime * 10.0f;

				if ( dist < 0.01f )
				{
					dist = 0.01f;
				}

				this.height = Mathf.MoveTowards( this.height, this.target_height, dist );
				this.owner.MarkRearrange();
			}
		}

		public virtual void OnSelected()
		{
		}
		public virtual void OnDeselected()
		{
		}

		/// <summary>
		/// White marks the row's top at local y 0 and red marks its bottom at -height, so stacking
		/// gaps can be seen in the editor.
		/// </summary>
		public virtual void OnDrawGizmos()
		{
			Vector3 pos1 = new Vector3( -0.2f, 0.0f, 0 );
			Vector3 pos2 = new Vector3( 2.5f, 0.0f, 0 );

			Vector3 pos3 = new Vector3( -0.2f, -this.height, 0 );
			Vector3 pos4 = new Vector3( 2.5f, -this.height, 0 );

			Gizmos.color = Color.white;

			Gizmos.DrawLine( this.transform.TransformPoint( pos1 ), this.transform.TransformPoint( pos2 ) );

			Gizmos.color = Color.red;

			Gizmos.DrawLine( this.transform.TransformPoint( pos3 ), this.transform.TransformPoint( pos4 ) );

		}

	}

	/// <summary>
	/// Vertical scrolling list whose positions are scroll_root local y values. scroll_start is the
	/// root's resting y, and scroll_end is scroll_start plus content height minus one page.
	/// </summary>
	public class ScrollBoardControl : BaseControl
	{
		public Transform scroll_root;
		public Clipper clipper;
		public int input_layer = 0;
		/// <summary>
		/// Rows in display order; inactive rows stay in the array but take no space in the layout.
		/// </summary>
		protected ScrollBoardItem[] items = null;

		/// <summary>
		/// Set by MarkRearrange and consumed once in Update, so many height changes in one frame
		/// cost a single layout pass.
		/// </summary>
		protected bool rearrange = false;
		/// <summary>
		/// The root y captured by the first RearrangeNow; later rebuilds and RemoveAllItems move
		/// the root back to it.
		/// </summary>
		protected bool init_scroll_pos_set = false;
		protected float init_scroll_pos = 0;
		/// <summary>
		/// last_touch is the previous sample used for the drag delta, and first_touch is the
		/// touch-down point used for the click-distance test.
		/// </summary>
		protected TouchData last_touch = new TouchData();
		protected TouchData first_touch = new TouchData();
		protected Collider scroll_col;
		protected float scroll_page_size = 0;
		protected float scroll_start = 0;
		protected float scroll_end 	= 0;
		/// <summary>
		/// Drag limits that sit one page beyond each end, so the list can be pulled past its ends
		/// and then eased back into range on release.
		/// </summary>
		protected float scroll_start_bounce = 0;
		protected float scroll_end_bounce 	= 0;
		/// <summary>
		/// Delta of the most recent drag step, reused on release as the flick speed.
		/// </summary>
		protected float last_diff = 0;
		/// <summary>
		/// Screen-space depth of the scroll root, used to project touch positions onto the root's
		/// plane.
		/// </summary>
		protected float scroll_depth = 0;
		protected float scroll_length = 0;

		protected bool smooth_scroll = false;
		protected float smooth_scroll_target = 0;

		protected bool scroll_enable = false;
		/// <summary>
		/// scroll_enable is true only when the content is taller than a page; always_scroll allows
		/// dragging even when the content fits.
		/// </summary>
		protected bool always_scroll = false;
		protected Collider col_start = null;
		protected bool scroll_down = false;
		protected ScrollBoardItem selected_item = null;
		/// <summary>
		/// When set, the next layout aims the smooth scroll at this row; force_scroll_to_top puts
		/// the row's top where the first row rests, and otherwise its bottom goes one page below
		/// that point.
		/// </summary>
		protected ScrollBoardItem force_scroll_to_item = null;
		protected bool force_scroll_to_top = false;
		protected bool force_scroll_to_bottom = false;
		/// <summary>
		/// Adds a full page to scroll_end, so the last row can be scrolled further than the bottom
		/// of the page.
		/// </summary>
		protected bool scroll_end_over = false;

		/// <summary>
		/// While set, touch is ignored but easing still runs.
		/// </summary>
		protected bool lock_touch = false;

		protected Transform tr;
		/// <summary>
		/// Reused vector for writes to scroll_root; its y is the last root y this class wrote, and
		/// both PostAddRow and cur_scrollpos read it back.
		/// </summary>
		private Vector3 temp_scroll_pos = new Vector3( 0.0f, 0.0f, 0.0f );
		private TouchData touch = new TouchData();
		protected float cur_scrollpos { get { return this.temp_scroll_pos.y; } }

		public virtual void Awake()
		{
			this.tr = this.transform;
			if ( this.scroll_root != null )
			{
				if ( this.clipper != null )
					Clipper.Setup_R( this.scroll_root.gameObject, this.clipper );
			}
		}

		public virtual void Start()
		{
		}

		/// <summary>
		/// Each frame reads touch (or only eases when locked), then runs at most one pending
		/// layout, then refreshes scroll_depth if the control's transform has moved.
		/// </summary>
		public virtual void Update()
		{
			if ( this.lock_touch )
			{
				this._UpdateItemPos( 0.0f );
			}
			else
				this.ProcessInput();

			if ( this.rearrange )
			{
				this.RearrangeNow();
				this.rearrange = false;
			}

			if ( this.tr != null )
			if ( this.tr.hasChanged )
			{			
				this.scroll_depth = Camera.main.WorldToScreenPoint( this.scroll_root.position ).z;
				this.tr.hasChanged = false;
			}	
		}

		public void MarkRearrange()
		{
			this.rearrange = true;
		}

		public void SetForceScrollToTop( bool b )
		{
			this.force_scroll_to_top = b;
		}

		/// <summary>
		/// Yellow is scroll_start and magenta is scroll_end, both drawn in the control's own space.
		/// </summary>
		public void OnDrawGizmos()
		{
			Vector3 s = new Vector3( 0, this.scroll_start, 0 );
			Vector3 s2 = new Vector3( 2.5f, this.scroll_start, 0 );
			Vector3 e = new Vector3( 0, this.scroll_end, 0 );
			Vector3 e2 = new Vector3( 2.5f, this.scroll_end, 0 );


			Gizmos.color = Color.yellow;

			Gizmos.DrawLine( this.transform.TransformPoint( s ), this.transform.TransformPoint( s2 ) );
		
			Gizmos.color = Color.magenta;

			Gizmos.DrawLine( this.transform.TransformPoint( e ), this.transform.TransformPoint( e2 ) );

		}

		/// <summary>
		/// Re-stacks the remaining active rows, recomputes the scroll range the same way
		/// RearrangeNow does, destroys the row through DeleteItem, and only then swaps in the
		/// shorter array. Nothing happens when there are no rows; a row that is not in the array is
		/// still passed to DeleteItem.
		/// </summary>
		protected void RemoveItem( ScrollBoardItem remove_item )
		{
			if ( this.items == null || this.items.Length == 0 )
				return;

			List<ScrollBoardItem> temp_list = new List<ScrollBoardItem>();

			// Stacking starts from the first row's current y rather than zero, even when that
			// first row is the one being removed.
			var pos_y = this.items[ 0 ].transform.localPosition.y;
			var pos_target_y = this.items[ 0 ].transform.localPosition.y;

			foreach ( ScrollBoardItem item in this.items )
			{
				if ( item == remove_item )
					continue;

				temp_list.Add( item );

				if ( item.gameObject.activeSelf == false )
					continue;
					
				var item_pos = item.transform.localPosition;
				item_pos.y = pos_y;
				item.transform.localPosition = item_pos;

				if ( this.force_scroll_to_item == item )
				{
					if ( this.force_scroll_to_top )
					{
						this.smooth_scroll_target = this.scroll_start - pos_target_y;
					}
					else
					{
						this.smooth_scroll_target = this.scroll_start - this.scroll_page_size - pos_target_y + this.force_scroll_to_item.target_height;
					}
					this.smooth_scroll = true;
				}

				// Placement uses current heights while the range uses target heights, so the range
				// already matches the final size while rows animate.
				pos_y -= item.height;
				pos_target_y -= item.target_height;
			}

			if ( -pos_target_y > this.scroll_page_size )
			{
				this.scroll_end = this.scroll_start - pos_target_y - this.scroll_page_size;
				if ( this.scroll_end_over == true )
					this.scroll_end += this.scroll_page_size;
			}
			else
			{
				this.scroll_end = this.scroll_start;
			}

			this.scroll_enable = Mathf.Abs( -pos_target_y ) > this.scroll_page_size;
			this.scroll_length = this.scroll_end - this.scroll_start;
			this.scroll_start_bounce = this.scroll_start - this.scroll_page_size;
			this.scroll_end_bounce = this.scroll_end + this.scroll_page_size;
			this.scroll_depth = Camera.main.WorldToScreenPoint( this.scroll_root.position ).z;

			// Only the target is set here; easing toward it happens only while smooth_scroll is
			// true.
			if ( this.force_scroll_to_bottom )
			{
				this.smooth_scroll_target = this.scroll_end;
			}
			this.DeleteItem( remove_item );

			this.items = temp_list.ToArray();
		}

		/// <summary>
		/// Stacks active rows downward from local y 0 by their current heights and derives the
		/// range from the sum of target heights. The first call records init_scroll_pos. The method
		/// does nothing while items is null, so scroll_col stays unset and ProcessInput returns
		/// early until rows exist.
		/// </summary>
		protected virtual void RearrangeNow()
		{
			if ( this.items == null )
				return;

			if ( this.init_scroll_pos_set == false )
			{
				this.init_scroll_pos = this.scroll_root.localPosition.y;
				this.init_scroll_pos_set = true;
			}

			var pos_y = 0.0f;
			var pos_target_y = 0.0f;

			this.scroll_start = this.init_scroll_pos;
			this.scroll_page_size = this.clipper.end.y * this.clipper.transform.localScale.y * 0.95f; //cheat
			this.scroll_col = this.clipper.collider;
			foreach ( ScrollBoardItem item in this.items )
			{
				if ( item.gameObject.activeSelf == false )
					continue;

				var item_pos = item.transform.localPosition;
				item_pos.y = pos_y;
				item.transform.localPosition = item_pos;

				// Example: a row at offset -8 with target height 1, page 4 and start 0 gives a
				// target of 8 for top alignment and 0 - 4 + 8 + 1 = 5 otherwise.
				if ( this.force_scroll_to_item == item )
				{
					if ( this.force_scroll_to_top )
					{
						this.smooth_scroll_target = this.scroll_start - pos_target_y;
					}
					else
					{
						this.smooth_scroll_target = this.scroll_start - this.scroll_page_size - pos_target_y + this.force_scroll_to_item.target_height;
					}
					this.smooth_scroll = true;
				}

				pos_y -= item.height;
				pos_target_y -= item.target_height;
			}

			// Example: start 0, target heights summing to 10 and page 4 give scroll_end 6 and
			// bounce limits of -4 and 10; with scroll_end_over, scroll_end becomes 10. Content of
			// 3 gives scroll_end equal to start, so the range is empty.
			if ( -pos_target_y > this.scroll_page_size )
			{
				this.scroll_end = this.scroll_start - pos_target_y - this.scroll_page_size;
				if ( this.scroll_end_over == true )
					this.scroll_end += this.scroll_page_size;
			}
			else
			{
				this.scroll_end = this.scroll_start;
			}

			// Keeps any pending ease inside the new range, for example after rows shrink.
			this.smooth_scroll_target = Mathf.Clamp( this.smooth_scroll_target, this.scroll_start, this.scroll_end );

			this.scroll_enable = Mathf.Abs( -pos_target_y ) > this.scroll_page_size;
			this.scroll_length = this.scroll_end - this.scroll_start;
			this.scroll_start_bounce = this.scroll_start - this.scroll_page_size;
			this.scroll_end_bounce = this.scroll_end + this.scroll_page_size;
			this.scroll_depth = Camera.main.WorldToScreenPoint( this.scroll_root.position ).z;

			if ( this.force_scroll_to_bottom )
			{
				this.smooth_scroll_target = this.scroll_end;
			}
		}

		/// <summary>
		/// Call this after filling items. It clears the selection, returns the root to the initial
		/// y once that is known, lays the rows out at once instead of waiting for Update, and then
		/// passes the root to Clipper.Setup_R.
		/// </summary>
		protected void PostBuildItemList()
		{
			this.selected_item = null;
			this.force_scroll_to_item = null;

			if ( this.init_scroll_pos_set )
			{
				this.temp_scroll_pos.Set( this.scroll_root.localPosition.x, this.init_scroll_pos, this.scroll_root.localPosition.z );
				this.scroll_root.localPosition = this.temp_scroll_pos;
			}

			this.RearrangeNow();

			Clipper.Setup_R( this.scroll_root.gameObject, this.clipper );
		}

		/// <summary>
		/// Places the root at the given y before layout, then eases toward that y clamped to the
		/// new range; for example, y 8 with a new scroll_end of 6 eases to 6.
		/// </summary>
		protected void PostBuildItemList( float remain_temp_scroll_pos_y )
		{
			this.selected_item = null;
			this.force_scroll_to_item = null;

			if ( this.init_scroll_pos_set )
			{
				this.temp_scroll_pos.Set( this.scroll_root.localPosition.x, remain_temp_scroll_pos_y, this.scroll_root.localPosition.z );
				this.scroll_root.localPosition = this.temp_scroll_pos;
			}

			this.RearrangeNow();

			// 이전 스크롤 위치 되돌림.
			this.smooth_scroll = true;
			this.smooth_scroll_target = Mathf.Clamp( remain_temp_scroll_pos_y, this.scroll_start, this.scroll_end );

			Clipper.Setup_R( this.scroll_root.gameObject, this.clipper );
		}

		/// <summary>
		/// items must not be null here. The row is appended and the list rebuilt at the root y last
		/// written by this class.
		/// </summary>
		protected void PostAddRow( ScrollBoardItem new_row )
		{
			List<ScrollBoardItem> temp_list = new List<ScrollBoardItem>();
			temp_list.AddRange( this.items );
			temp_list.Add( new_row );

			this.items = temp_list.ToArray();

			float remain_temp_scroll_pos_y = this.temp_scroll_pos.y;
			this.PostBuildItemList( remain_temp_scroll_pos_y );

		}

		public void SetLockTouch( bool b )
		{
			lock_touch = b;
		}
		
		/// <summary>
		/// An input_layer of -1 accepts any layer; on a different layer only easing runs. When
		/// scroll_col is unset, the method returns before easing as well.
		/// </summary>
		void ProcessInput()
			{
			if ( this.input_layer != -1 )
			if ( InputModule.layer != this.input_layer )
			{
				this._UpdateItemPos( 0.0f );
				return;
				}
			if ( this.scroll_col == null )
				return;

			Vector3	t1, t2;
			Vector3	t_sub;
			float new_pos_y = 0.0f;
			
			// A touch-down stops easing. Dragging starts only when scrolling is possible and the
			// touch is on the clipper's collider, either as the first hit or by a direct test
			// against it, so a touch that starts on a row can still drag.
			if ( InputModule.SingleTouchDown(ref touch) )
			{
				this.smooth_scroll = false;
				this.last_touch.Set( touch );
				this.first_touch.Set( touch );

				this.col_start = InputModule.HitCollider( touch.pos );

				this.scroll_down = false;

				if ( this.scroll_enable || this.always_scroll )
				{
					if ( this.col_start == this.scroll_col )
					{
						this.scroll_down = true;
					}
					else
					{
						if ( InputModule.HitCollider( this.scroll_col, touch.pos ) )
						{
							this.scroll_down = true;
						}
					}

				}

				this.OnTouchDown();
			}

			// Both touches are projected to the root's depth and converted into scroll_root local
			// space; the y delta is subtracted from the root y and clamped to the bounce limits.
			if ( InputModule.SingleTouchMove(ref touch) )
			{
				if ( this.scroll_down )
				{
					t1 = this.scroll_root.InverseTransformPoint( this.last_touch.ToWorldPoint( this.scroll_depth ) );
					t2 = this.scroll_root.InverseTransformPoint( touch.ToWorldPoint( this.scroll_depth ) );
					t_sub = t2 - t1;

					new_pos_y = Mathf.Clamp( this.scroll_root.localPosition.y - t_sub.y, this.scroll_start_bounce, this.scroll_end_bounce );
					this.temp_scroll_pos.Set( this.scroll_root.localPosition.x, new_pos_y, this.scroll_root.localPosition.z );

					this.scroll_root.localPosition = this.temp_scroll_pos;


					this.last_diff = t_sub.y;
					this.last_touch.Set( touch );
				}
			}
			
			// A release within a tenth of the screen height of the down point counts as a click
			// (108 pixels on a 1080-high screen), and a click still ends any drag.
			if ( InputModule.SingleTouchUp(ref touch) )
			{
				bool item_touched = false;

				this.OnTouchUp();


				if ( this.first_touch != null )
				{
					Vector2 diff = touch.pos - this.first_touch.pos;
					if ( diff.magnitude < Screen.height / 10.0f )
					{
						this.Process_ItemClick( touch );
						item_touched = true;
					}
				}

				if ( this.scroll_down )
				{
					t1 = this.scroll_root.InverseTransformPoint( this.last_touch.ToWorldPoint( this.scroll_depth ) );
					t2 = this.scroll_root.InverseTransformPoint( touch.ToWorldPoint( this.scroll_depth ) );
					t_sub = t2 - t1;

					new_pos_y = Mathf.Clamp( this.scroll_root.localPosition.y - t_sub.y, this.scroll_start_bounce, this.scroll_end_bounce );
					// On a click there is no flick; the root only eases back if it was pulled past
					// the range.
					if ( item_touched == true )
					{
						this.temp_scroll_pos.Set( this.scroll_root.localPosition.x, new_pos_y, this.scroll_root.localPosition.z );
						this.scroll_root.localPosition = this.temp_scroll_pos;

						this.smooth_scroll_target = Mathf.Clamp( new_pos_y, this.scroll_start, this.scroll_end );
						this.smooth_scroll = (this.smooth_scroll_target != new_pos_y);

					}
					else
					{
						this.temp_scroll_pos.Set( this.scroll_root.localPosition.x, new_pos_y, this.scroll_root.localPosition.z );
						this.scroll_root.localPosition = this.temp_scroll_pos;

						// Flick: the target is the release y minus ten times the last step,
						// clamped; a last step of 0.3 aims 3 units further.
						this.smooth_scroll_target = Mathf.Clamp( new_pos_y - this.last_diff * 10.0f, this.scroll_start, this.scroll_end );

						this.smooth_scroll = (this.smooth_scroll_target != new_pos_y);

					}


					this.scroll_down = false;
				}
			}

			this._UpdateItemPos( new_pos_y );
		}

		/// <summary>
		/// When the content fits and no drag is active, a root above scroll_end is sent back to it.
		/// Each easing step is ten times the gap times deltaTime with a 0.01 floor; a gap of 3 at
		/// deltaTime 0.02 moves 0.6. smooth_scroll turns false on the frame the target is reached.
		/// </summary>
		void _UpdateItemPos( float new_pos )
		{
			if ( this.scroll_enable == false && this.scroll_down == false )
			{
				if ( this.items != null )
				{
					if ( this.smooth_scroll == false )
					{
						if ( this.scroll_root.localPosition.y > this.scroll_end )
						{
							this.smooth_scroll_target = this.scroll_end;
							this.smooth_scroll = true;
						}
					}
					else
					{
						if ( this.smooth_scroll_target > this.scroll_end )
						{
							this.smooth_scroll_target = this.scroll_end;
						}
					}
				}
			}
			if ( this.smooth_scroll )
			{
				var dist = Mathf.Abs( this.smooth_scroll_target - this.scroll_root.localPosition.y ) * 10.0f * Time.deltaTime;
				if ( dist < 0.01f )
					dist = 0.01f;


				new_pos = Mathf.MoveTowards( this.scroll_root.localPosition.y, this.smooth_scroll_target, dist );
				this.temp_scroll_pos.Set( this.scroll_root.localPosition.x, new_pos, this.scroll_root.localPosition.z );
				this.scroll_root.localPosition = this.temp_scroll_pos;

				this.smooth_scroll = this.smooth_scroll_target != new_pos;
			}

			// Called every frame after the root has moved for that frame; the base version only
			// checks its guards.
			this.EnsureSelectedItemVisible();

		}


		protected virtual void OnTouchDown()
		{
		}

		protected virtual void OnTouchUp()
		{
		}

		/// <summary>
		/// A click counts only when the collider under the release is the one hit at touch-down and
		/// the touch is inside the clipper. If several rows share that collider, the last one in
		/// the array wins.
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

			ScrollBoardItem new_item = null;

			foreach ( ScrollBoardItem item in this.items )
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
		/// selected_item is assigned after OnSelected, so during that call it still holds the
		/// previous row.
		/// </summary>
		protected virtual void OnSelChanged( ScrollBoardItem new_item )
		{

			if ( this.selected_item )
			{
				this.selected_item.OnDeselected();
			}

			new_item.OnSelected();

			this.selected_item = new_item;
		}

		protected virtual void OnSameSelClicked()
		{
			return;
		}

		/// <summary>
		/// Resets the root, stops easing and destroys the rows. The layout inside PostBuildItemList
		/// returns at once because items is null, so the last scroll range is kept.
		/// </summary>
		public virtual void RemoveAllItems()
		{
			if ( this.init_scroll_pos_set )
			{
				this.scroll_root.localPosition = new Vector3( this.scroll_root.localPosition.x, this.init_scroll_pos, this.scroll_root.localPosition.z );
			}

			this.smooth_scroll = false;
			this.force_scroll_to_item = null;
			if ( this.items != null )
			{
				foreach ( ScrollBoardItem item in this.items )
				{
					this.DeleteItem( item );
				}

				this.items = null;

				this.PostBuildItemList();
			}
		}

		/// <summary>
		/// Override point for releasing a row; Unity's Destroy takes effect at the end of the
		/// frame.
		/// </summary>
		public virtual void DeleteItem( ScrollBoardItem item )
		{
			UnityEngine.GameObject.Destroy( item.gameObject ); ;
		}

		public override void SetInputLayer( int layer )
		{
			this.input_layer = layer;
		}

		public override void EnableControl( bool b )
		{
		}

		public virtual void EnsureSelectedItemVisible()
		{
			if ( this.scroll_down == true )
				return;
			if ( this.selected_item == null )
				return;
		}

		/// <summary>
		/// Reparenting under the control takes the row out of scroll_root, and deactivating it
		/// makes the layout skip it; the row stays in items.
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

		public virtual void HideItem( params Component[] cs )
		{
			foreach ( Component t in cs )
				this.HideItem( t.transform );
		}

		public ScrollBoardItem GetSelectedItem()
			{
			return selected_item;
		}	
		}
		}
