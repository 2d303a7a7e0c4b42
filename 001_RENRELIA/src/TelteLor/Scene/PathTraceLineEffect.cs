/*
 * Draws a LineRenderer trail behind trace_target. A point is added whenever the target has moved
 * at least min_distance from the last point, up to max_pos_count points, in world space or in this
 * transform's local space. In one_path_trace mode, this object turns toward the target instead,
 * and the line becomes a straight run of points spaced min_distance apart. Interior points are
 * jittered through TrailLightningEffect.AddVectorJitter. The jitter is redone every frame, or,
 * with a positive jitter_interval, points ease toward targets refreshed on that interval.
 */
using UnityEngine;

namespace TelteLor.Scene
{
	[RequireComponent(typeof(LineRenderer))]
	public class PathTraceLineEffect : MonoBehaviour
	{
		// params
		public Material		material;
		public float		min_distance		= 0.1f;
		public float		width				= 0.2f;

		public int			max_pos_count		= 50;
		public float		jitter				= 1.0f;
		public float		jitter_interval		= 0;		// 지그재그로 꿈틀 속도 조절
		public float		jitter_speed		= 2.0f;

		public Transform	trace_target;
		public bool			use_localpos_path	= false;
		public bool 		one_path_trace		= false;

		Vector3				last_pos;

		LineRenderer		lr;
		Vector3[]			pos_list;
		int				pos_index;

		Transform			tr;

		// 지그재그로 꿈틀..
		Vector3[]			target_pos_list;
		Vector3[]			cur_pos_list;
		float				next_jitter_time;

		Transform			cam_tr;

		void Awake ()
		{
			pos_list	= new Vector3[max_pos_count];

			// The jitter arrays exist only if jitter_interval is positive at this point, and every
			// later use of them sits under the same test.
			if (jitter_interval > 0f)
			{
				target_pos_list	= new Vector3[max_pos_count];
				cur_pos_list	= new Vector3[max_pos_count];
			}

			tr				= transform;
			// Awake needs both trace_target and Camera.main to be set.
			last_pos		= use_localpos_path ? tr.InverseTransformPoint(trace_target.position) : trace_target.position;

			pos_list[0]		= last_pos;
			pos_index		= 1;
			
			lr				= GetComponent<LineRenderer>();
			lr.useWorldSpace= !use_localpos_path;
			lr.castShadows		= false;
			lr.receiveShadows	= false;
			lr.material		= material;
			lr.SetVertexCount(1);

			lr.SetWidth(width, width);
			lr.SetPosition(0, last_pos);
			
			next_jitter_time= 0f;

            cam_tr          = Camera.main.transform;
        }
		
		// Use this for initialization
		void Start ()
		{
			
		
			if(one_path_trace)
			{
				use_localpos_path	= true;
				lr.useWorldSpace	= !use_localpos_path;
				
				tr.LookAt(trace_target.position);
			}
			
			// Recomputed because one_path_trace may have just switched to local space and turned
			// this transform.
			last_pos		= use_localpos_path ? tr.InverseTransformPoint(trace_target.position) : trace_target.position;

			if(one_path_trace)
			{
				pos_list[0]		= use_localpos_path ? tr.localPosition : tr.position;
				
				lr.SetPosition(0, pos_list[0]);
			}
			else
			{
				pos_list[0]		= last_pos;
				
				lr.SetPosition(0, last_pos);
			}
			
			pos_index		= 1;
		}
		
		// Update is called once per frame
		void Update ()
		{
			if(one_path_trace)
			{
				tr.LookAt(trace_target.position);
			}
			
			Vector3 cur_pos		= use_localpos_path ? tr.InverseTransformPoint(trace_target.position) : trace_target.position;
			Vector3 diff		= cur_pos - last_pos;

			if (diff.magnitude>= min_distance)
			{
				if(one_path_trace)
				{
					diff = cur_pos - (use_localpos_path ? tr.localPosition : tr.position);
					
					// For example, 1.0 units at a min_distance of 0.1 gives 10, so 11 vertices,
					// drawn only while 10 is below max_pos_count.
					int		new_count		= Mathf.RoundToInt(diff.magnitude / min_distance);
				
					if(new_count < max_pos_count)
					{
						lr.SetVertexCount(new_count + 1);
						
						// Appends only from the current pos_index, stepping each point along z by
						// min_distance. If new_count shrank, the loop does nothing and the vertex
						// count alone shortens the line.
						while(pos_index <= new_count)
						{
							pos_list[pos_index]			= pos_list[pos_index-1];
							pos_list[pos_index].z	+= this.min_distance;
							
							if (jitter_interval > 0)
							{
								target_pos_list[pos_index]	=
								cur_pos_list[pos_index]		= pos_list[pos_index];
							}
							
							lr.SetPosition(pos_index, pos_list[pos_index]);
							
							++pos_index;
						}
						
						pos_index		= new_count + 1;
						last_pos		= cur_pos;
					}
				}
				else if(pos_index < max_pos_count)
				{
					last_pos		= cur_pos;
					
					pos_list[pos_index]		= last_pos;
	
					// 지그재그로 꿈틀..
					if (jitter_interval > 0)
					{
						cur_pos_list[pos_index]		= last_pos;
	
						target_pos_list[pos_index]	= last_pos;
	
						if (pos_index >= 2)
						{
							target_pos_list[pos_index-1]= pos_list[pos_index-1];
						}
					}
	
					lr.SetVertexCount(pos_index+1);
					lr.SetPosition(pos_index, last_pos);
	
					++pos_index;
				}
			}

			// 지그재그로 꿈틀..
			if (jitter_interval <= 0)
			{
				// Runs from index 1 to pos_index-3, so the first point and the newest two stay
				// still; with pos_index 5, only points 1 and 2 move.
				for (int i= 1; i < (pos_index-2); ++i)
				{
					lr.SetPosition(i, TrailLightningEffect.AddVectorJitter(pos_list[i], jitter));
				}
			}
			else
			{
				if (Time.time >= next_jitter_time)
				{
					next_jitter_time= Time.time + jitter_interval;

					for (int i = 1; i < (pos_index-2); ++i)
					{
						target_pos_list[i] = TrailLightningEffect.AddVectorJitter(pos_list[i], jitter);
					}
				}

				float	speed	= jitter_speed * Time.deltaTime;
	
				for (int i = 1; i < (pos_index-2); ++i)
				{
					// Moves each point at most jitter_speed units per second toward its target,
					// which smooths the jump between target sets.
					cur_pos_list[i]	= Vector3.MoveTowards(cur_pos_list[i], target_pos_list[i], speed);
					lr.SetPosition(i, cur_pos_list[i]);
				}
			}
		}
	}
}
