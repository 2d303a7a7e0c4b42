/*
 * Records the object's world position every frame into a fixed buffer of segment_count points and
 * feeds it to a LineRenderer as a trail. Until the buffer fills, the unused vertices repeat the
 * newest point so the line does not reach back to the world origin. After that, the buffer shifts
 * one slot per frame: the oldest point is first and the newest is last.
 */
using UnityEngine;

namespace TelteLor.Scene
{
	[RequireComponent(typeof(LineRenderer))]
   	public class TrailEffect : MonoBehaviour 
	{
		public int segment_count = 15;
		public Color color_begin;
		public Color color_end;
		public float width_start;
		public float width_end;
		
		private LineRenderer lr;
		private Vector3[] pos_array;
		private int used_count;

		private Transform tr;

		private void Start () 
		{
			tr = transform;

			lr = GetComponent<LineRenderer>();
			if (lr == null) {
				lr = gameObject.AddComponent<LineRenderer>();
			}
			lr.useWorldSpace = true;
			// The vertex count and the buffer size are fixed here from segment_count. Update keeps
			// looping to segment_count, so changing it after Start would index past pos_array.
			lr.SetVertexCount (segment_count);
			lr.SetColors (color_begin, color_end);
			lr.SetWidth (width_start, width_end);
			
			used_count = 0;
			pos_array = new Vector3[segment_count];
		}

		private void Update()
		{
			Vector3 pos = tr.position;
			if (used_count < segment_count) {
				pos_array [used_count] = pos;
				used_count++;
				for (int i = 0; i < segment_count; i++) {
					if (i < used_count) {
						lr.SetPosition (i, pos_array [i]);
					} else {
						// Example with 15 segments after 3 frames: vertices 0–2 hold the recorded
						// points and vertices 3–14 all sit on point 2.
						lr.SetPosition (i, pos_array [used_count - 1]);
					}
				}
			} else {
				// shift trail
				for (int i = 0; i < segment_count; i++) {
					if (i < segment_count - 1) {
						pos_array [i] = pos_array [i + 1];
					} else {
						pos_array[i] = pos;	// newest
					}
					lr.SetPosition (i, pos_array[i]);
				}
			}
		}
	}

}
