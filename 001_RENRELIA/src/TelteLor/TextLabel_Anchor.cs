/*
 * Keeps this object pinned to a chosen edge or the center of a TextLabel's total text bounds,
 * recomputed every LateUpdate and in edit mode too.
 */
using UnityEngine;

namespace TelteLor
{
	namespace UI
	{
		[ExecuteInEditMode]
		public class TextLabel_Anchor : MonoBehaviour
		{
			public TextLabel target;

			private Transform target_tr;
			private Transform tr;

			public enum HAlign
			{
				Left,
				Right,
				Center,
			}

			public enum VAlign
			{
				Top,
				Center,
				Bottom,
			}

			public HAlign align_h;
			public VAlign align_v = VAlign.Bottom;

			public float offset_h = 0f;
			public float offset_v = 0f;

			private void Start()
			{

			}

			private void Update()
			{

			}

			private void Reset()
			{
				// Clears the cached label transform so the next LateUpdate reads it from target
				// again.
				target_tr = null;
			}

			private void LateUpdate()
			{
				if (target == null) return;

				if (target_tr == null)
				{
					target_tr = target.transform;
				}

				if (tr == null)
				{
					tr = transform;
				}

				Vector3 local_pos = Vector3.zero;

				// Right and Top subtract their offset, so a positive offset moves inward from that
				// edge; Left, Bottom and Center add it.
				if (align_h == HAlign.Right)
				{
					local_pos.x = target.GetTotalEnd().x - offset_h;
				}
				else if (align_h == HAlign.Center)
				{
					local_pos.x = (target.GetTotalEnd().x + target.GetTotalBegin().x) * 0.5f + offset_h;
				}
				else
				{
					local_pos.x = target.GetTotalBegin().x + offset_h;
				}

				if (align_v == VAlign.Bottom)
				{
					local_pos.y = target.GetTotalBegin().y + offset_v;
				}
				else if (align_v == VAlign.Center)
				{
					local_pos.y = (target.GetTotalEnd().y + target.GetTotalBegin().y) * 0.5f + offset_v;
				}
				else
				{
					local_pos.y = target.GetTotalEnd().y - offset_v;
				}

				// The bounds are in the label's local space, so the point goes through its
				// transform before being set as a world position.
				Vector3 world_pos = target_tr.TransformPoint(local_pos);
				tr.position = world_pos;
			}
		}

	}
}
