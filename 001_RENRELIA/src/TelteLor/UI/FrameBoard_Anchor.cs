/*
 * Runs in edit mode as well as in play. In LateUpdate it places this object at an edge or the
 * center of a FrameBoard's area. It builds a point in the board's local space from GetTotalBegin
 * (left/bottom) and GetTotalEnd (right/top), then converts it to world space through the board's
 * transform. Offsets push inward from the chosen edge; for Center they are added.
 */
using UnityEngine;

namespace TelteLor.UI
{
	// FrameBoard基準のAnchor設定
	// 基準点以外の座標を動的に設定可能
	[ExecuteInEditMode()]
	public class FrameBoard_Anchor : MonoBehaviour 
	{
		public FrameBoard target;					// FrameBoardのさす場所を決定する

		public float offset_h;
		public float offset_v;
		public enum HAlign{Left, Right, Center};		// Horizontal Align
		public HAlign align_h;
		public enum VAlign{Top, Bottom, Center};		// Vertical Align
		public VAlign align_v = VAlign.Bottom;
		
		private Transform target_tr;
		private Transform tr;

		void Start () {

		}

		/// <summary>
		/// Follows another board from the next LateUpdate on.
		/// </summary>
		public void SetTarget(FrameBoard board)
		{
			target = board;
			// Clearing the cached transform makes LateUpdate fetch the new board's transform;
			// without this, the old board's space would still be used.
			target_tr = null;
		}
		void Update () {
			
		}

		void LateUpdate()
		{
			if (target == null) {
				// error
				return;
			}

			// default
			if(target_tr == null){ target_tr = target.transform; }
			if(tr == null){ tr = transform; }

			Vector3 pos = Vector3.zero;
			if (align_h == HAlign.Right) {
				// Example: an end x of 10 with offset_h 2 gives a local x of 8. The local z is
				// always 0, so the anchor sits on the board's plane.
				pos.x = target.GetTotalEnd().x - offset_h;
			} else if (align_h == HAlign.Left) {
				pos.x = target.GetTotalBegin().x + offset_h;
			} else if (align_h == HAlign.Center) {
				pos.x = (target.GetTotalBegin().x + target.GetTotalEnd().x) / 2f + offset_h;
			}

			if (align_v == VAlign.Bottom) {
				pos.y = target.GetTotalBegin().y + offset_v;
			} else if (align_v == VAlign.Top) {
				pos.y = target.GetTotalEnd().y - offset_v;
			} else if (align_v == VAlign.Center) {
				pos.y = (target.GetTotalEnd().y + target.GetTotalBegin().y) / 2f + offset_v;
			}
			
			// TransformPoint applies the board's position, rotation and scale, so the anchor
			// follows the board as it moves or scales.
			Vector3 tr_pos = target_tr.TransformPoint(pos);
			tr.position = tr_pos;
		}
	}
}
