/*
 * Draws a lightning-like line behind a moving object. A world-space vertex is appended each time
 * the object has travelled at least min_distance, up to max_pos_count vertices. Every vertex
 * except the first and the newest is randomly displaced. With jitter_interval at zero or below,
 * the displacement is rerolled every frame. Otherwise new random targets are chosen every
 * jitter_interval seconds, and the shown points slide toward them at jitter_speed units per
 * second. When origin is set, the first vertex is pinned to it each frame.
 */
using UnityEngine;

namespace TelteLor.Scene
{
	[RequireComponent(typeof(LineRenderer))]
	public class TrailLightningEffect : MonoBehaviour
	{
		public float min_distance = 0.1f;
		public float width = 0.2f;
		public int max_pos_count = 50;
		public float jitter = 1.0f;
		public float jitter_speed = 2f;
		public Material material;
		public float jitter_interval;
		public Transform origin;

		private Vector3 last_pos;
		private LineRenderer lr;
		private Vector3[] pos_list;
		private int pos_index;
		private Transform tr;
		private Vector3[] target_pos_list;				// 目的の座標 (jitter_speed > 0 の場合）
		private Vector3[] cur_pos_list;					// 現在の座標 (jitter_speed > 0 の場合）
		private float next_jitter_time;
		private Transform cam_tr;
		
		void Awake()
		{
			pos_list = new Vector3[max_pos_count];
			// The target and current arrays exist only if jitter_interval is positive at Awake.
			// Update indexes them under the same test, so switching jitter_interval from zero to
			// positive later would reach null arrays.
			if (jitter_interval > 0.0f) {
				target_pos_list = new Vector3[max_pos_count];
				cur_pos_list = new Vector3[max_pos_count];
			}
			
			tr = transform;
			last_pos = tr.position;
			lr = GetComponent<LineRenderer>();
			lr.castShadows = false;
			lr.receiveShadows = false;
			lr.material = material;
			lr.SetVertexCount(1);
			lr.SetWidth(width, width);
			lr.SetPosition(0, last_pos);
			lr.useWorldSpace = true;
			pos_list[pos_index] = last_pos;
			pos_index = 1;
			next_jitter_time = 0.0f;
			
			cam_tr = Camera.main.transform;
		}

		void Start()
		{
			// Start re-reads the position, so the first vertex reflects any move made between
			// Awake and Start.
			last_pos = tr.position;
			pos_list[0] = last_pos;
			pos_index = 1;
			lr.SetPosition(0, last_pos);
		}

		// 座標を分散・平行にずらす
		public static Vector3 AddVectorJitter(Vector3 vector, float jitter)
		{
			// Each axis gets its own offset in ±jitter, so the point lands inside a cube of side
			// 2×jitter around the original.
			vector += Vector3.left * Random.Range(-jitter, jitter);
			vector += Vector3.up * Random.Range(-jitter, jitter);
			vector += Vector3.forward * Random.Range(-jitter, jitter);
			return vector;
		}

		// 座標を分散する
		public static Vector3 AddVectorJitterDir(Vector3 vector, Vector3 dir, float jitter)
		{
			// The displacement stays on the dir line, scaled by up to ±jitter.
			vector += dir * Random.Range(-jitter, jitter);
			return vector;
		}

		void Update()
		{
			if (origin != null) {
				Vector3 p = origin.position;
				pos_list[0] = p;
				lr.SetPosition(0, p);
			}

			Vector3 nv = tr.position - last_pos;
			// Once pos_index reaches max_pos_count, the line stops growing, but jitter still runs
			// on the existing vertices.
			if (nv.magnitude >= min_distance && pos_index < max_pos_count)
			{
				last_pos = tr.position;
				pos_list[pos_index] = last_pos;
				if (jitter_interval > 0.0f) {
					cur_pos_list[pos_index] = last_pos;
					target_pos_list[pos_index] = last_pos;
					// Appending vertex n makes vertex n−1 interior. Its target is reset to its
					// recorded position until the next reroll, so it starts moving from where it
					// was drawn.
					if (pos_index >= 2) {
						target_pos_list[pos_index - 1] = pos_list[pos_index - 1];
					}
				}
				lr.SetVertexCount(pos_index + 1);
				lr.SetPosition(pos_index, last_pos);
				pos_index++;
			}

			if (jitter_interval <= 0.0f) {
				// The loop runs from 1 to pos_index−2, so both end vertices stay fixed. With fewer
				// than three vertices, nothing is displaced.
				for (int i=1 ; i<pos_index-1 ; ++i)
				{
					lr.SetPosition(i, AddVectorJitter(pos_list[i], jitter));
				}
			}else{
				// update jitter pos
				if(Time.time >= next_jitter_time) {
					next_jitter_time = Time.time + jitter_interval;
					for (int i=1 ; i<pos_index-1 ; ++i)
					{
						target_pos_list[i] = AddVectorJitter(pos_list[i], jitter);
					}
				}
				
				// move to target_pos
				float move_len = jitter_speed * Time.deltaTime;
				for (int i=1 ; i<pos_index-1 ; ++i)
				{
					// MoveTowards never overshoots. With jitter_speed 2 at 60 fps, a point moves
					// at most about 0.033 units per frame toward its target.
					cur_pos_list[i] = Vector3.MoveTowards(cur_pos_list[i], target_pos_list[i], move_len);
					lr.SetPosition(i, cur_pos_list[i]);
				}
			}
		}
	}
}
