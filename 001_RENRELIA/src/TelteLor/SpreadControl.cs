/*
 * Lays out a horizontal and a vertical list of child items end to end, works out the scroll range
 * from the clipper sizes, and eases the vertical root toward a target y. Awake lays out once and
 * snaps the root to the collapsed target. Start records the resting y, lays out again and
 * registers the root with Clipper.Setup_R. Items call MarkRearrange while their size animates, and
 * Update runs one layout pass for that flag after stepping the scroll. RearrangeH and RearrangeV
 * write the same scroll fields, and RearrangeV runs second, so its values are the ones kept when
 * both lists exist.
 */
using UnityEngine;

namespace TelteLor
{
	namespace UI
	{
		public class SpreadControl : MonoBehaviour
		{
			public Transform scroll_root_H;
			public Transform scroll_root_V;

			public Clipper clipper_H;
			public Clipper clipper_V;

			public int input_layer;

			#region protected
			/// <summary>
			/// Set by MarkRearrange; many calls in one frame collapse into a single layout pass in
			/// Update.
			/// </summary>
			protected bool rearrange = false;

			protected float init_scroll_pos_x = 0;
			protected float init_scroll_pos_y = 0;

			protected Collider scroll_col;
			protected float scroll_page_size = 0f;
			protected float scroll_start = 0f;
			protected float scroll_end = 0f;
			protected float scroll_start_bounce = 0f;
			protected float scroll_end_bounce = 0f;
			public float scroll_start_interval_x = 0f;
			public float scroll_start_interval_y = -0f;
			public float scroll_end_interval = 0f;
			protected float last_diff = 0f;
			protected float scroll_depth = 0f;
			protected float scroll_length = 0f;

			protected bool smooth_scroll = false;
			protected float smooth_scroll_target_x = 0;
			protected float smooth_scroll_target_y = 0;
			protected float smooth_scroll_speed = 0;

			protected Collider col_start;
			#endregion

			public SpreadCtrlItemH[] itemsH;
			public SpreadCtrlItemV[] itemsV;

			protected bool spread = false;
			protected bool scroll_to_end = false;

			public virtual void Awake()
			{
				spread = false;

				RearrangeH();
				RearrangeV();

				scroll_root_V.localPosition = new Vector3(
						scroll_root_V.localPosition.x,
						smooth_scroll_target_y,
						scroll_root_V.localPosition.z
				);
			}

			public virtual void Start()
			{
				// Read after Awake has snapped the root to the collapsed target, so this holds the
				// collapsed y.
				init_scroll_pos_y = scroll_root_V.localPosition.y;

				PostBuildItemList();
			}

			public virtual void Update()
			{
				ProcessInput();

				if (rearrange)
				{
					RearrangeNow();
					rearrange = false;
				}
			}

			public void MarkRearrange()
			{
				rearrange = true;
			}

			/// <summary>
			/// Places each active item at the running sum of widths including its own, so widths 2
			/// and 3 give x positions 2 and 5; inactive items are skipped and keep their old
			/// position.
			/// </summary>
			private void RearrangeH()
			{
				if (itemsH == null) return;

				float current_pos = 0f;

				scroll_page_size = clipper_H.end.x * clipper_H.transform.localScale.x;
				scroll_col = clipper_H.collider;

				int length = 0;
				foreach (SpreadCtrlItemH ctrl in itemsH)
				{
					if (ctrl.gameObject.activeSelf == false) continue;
					Vector3 localpos = ctrl.transform.localPosition;

					current_pos = current_pos + ctrl.width;
					localpos.x = current_pos;
					ctrl.transform.localPosition = localpos;

					length++;

					// Reached only when every item is active, since length counts active items;
					// the last width is then added to current_pos once more.
					if (length == itemsH.Length) current_pos = current_pos + ctrl.width;
				}

				float start_offset = 0f;
				if (length > 0) start_offset = itemsH[0].width * 0.5f;

				scroll_start = (clipper_H.transform.localPosition.x - current_pos + scroll_page_size) + start_offset;
				scroll_end = clipper_H.transform.localPosition.x + start_offset + scroll_end_interval;
				scroll_length = scroll_end - scroll_start;
				scroll_start_bounce = scroll_start - scroll_page_size;
				scroll_end_bounce = scroll_end + scroll_page_size;

				smooth_scroll = false;
				if (spread == false)
				{
					smooth_scroll = true;
					smooth_scroll_speed = scroll_page_size * 2f;
				}
				else
				{
					smooth_scroll = true;
				}
			}

			private void RearrangeV()
			{
				if (itemsV == null) return;

				float current_pos = 0f;

				scroll_page_size = clipper_V.end.y * clipper_V.transform.localScale.y;
				scroll_col = clipper_V.collider;

				int length = 0;
				foreach (SpreadCtrlItemV ctrl in itemsV)
				{
					if (ctrl.gameObject.activeSelf == false) continue;
					Vector3 localpos = ctrl.transform.localPosition;

					current_pos = current_pos + ctrl.height;
					localpos.x = scroll_root_V.localPosition.x;
					localpos.y = current_pos;
					ctrl.transform.localPosition = localpos;

					length++;

					if (length == itemsV.Length) current_pos = current_pos + ctrl.height;
				}

				float start_offset = 0f;
				if (length > 0) start_offset = itemsV[0].height * 0.5f;

				// With the clipper at y 0, a page of 4 and three active items of height 1,
				// current_pos is 4 and start_offset is 0.5, so scroll_start is 0.5 and scroll_end
				// is 0.5 plus scroll_end_interval.
				scroll_start = (clipper_V.transform.localPosition.y - current_pos + scroll_page_size) + start_offset;
				scroll_end = clipper_V.transform.localPosition.y + start_offset + scroll_end_interval;
				scroll_length = scroll_end - scroll_start;
				// The bounce limits lie one page beyond each end of the range.
				scroll_start_bounce = scroll_start - scroll_page_size;
				scroll_end_bounce = scroll_end + scroll_page_size;

				// Depth of the root in screen space as seen by Camera.main.
				scroll_depth = Camera.main.WorldToScreenPoint(scroll_root_V.position).z;

				smooth_scroll = false;
				if (spread == false)
				{
					// While collapsed the target sits past scroll_start by the total length plus
					// one average item height (averaged over all items, active or not); an empty
					// itemsV counts as one item so the average is 0.
					smooth_scroll_target_y = scroll_start - current_pos - (current_pos / (float)Mathf.Max(1, itemsV.Length)) + scroll_start_interval_y;
					smooth_scroll = true;
					smooth_scroll_speed = scroll_page_size * 2f;
				}
				else
				{
					// When spread, the root eases to scroll_start at the speed last set.
					smooth_scroll_target_y = scroll_start;
					smooth_scroll = true;
				}
			}

			private void RearrangeNow()
			{
				RearrangeH();
				RearrangeV();
			}

			protected void PostBuildItemList()
			{
				RearrangeNow();
				Clipper.Setup_R(scroll_root_V.gameObject, clipper_V);
			}

			private void ProcessInput()
			{
				if (smooth_scroll)
				{
					float curposy = scroll_root_V.localPosition.y;
					float target = smooth_scroll_target_y;
					// The step is ten times the remaining gap per second: a gap of 3 with
					// deltaTime 0.02 moves 0.6 this frame, less as the gap shrinks.
					float length = Mathf.Abs(target - curposy) * 10f * Time.deltaTime;
					// A floor of 0.01 per frame on the step keeps the move going near the target
					// instead of slowing to nothing.
					if (length < 0.01f) length = 0.01f;
					curposy = Mathf.MoveTowards(curposy, target, length);

					scroll_root_V.localPosition = new Vector3(scroll_root_V.localPosition.x, curposy, scroll_root_V.localPosition.z);
					// MoveTowards never overshoots, so the root lands exactly on the target and
					// the flag then clears.
					smooth_scroll = (target == curposy) ? false : true;
				}
			}

			/// <summary>
			/// Only stores the flag; positions and targets pick it up on the next rearrange.
			/// </summary>
			public void SetSpread(bool b)
			{
				spread = b;
			}

			public bool IsSpread()
			{
				return spread;
			}
		}

	}
}
