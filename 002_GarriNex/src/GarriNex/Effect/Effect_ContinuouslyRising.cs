/*
 * Lays out a row of clones of an inactive template, spaced delta_distance apart on the template's
 * local X, with as many clones as it takes to reach a target point. Each clone's
 * DelayStartAnimation delays are pushed back by delta_time per index. Setup builds the row and an
 * end time, and Update later sends Event_RisingEnd to the Effect_BasicParam callback once that
 * time passes. Clones are destroyed on pool despawn or on destroy.
 */
using UnityEngine;
using DelayStart = TelteLor.Scene.DelayStartAnimation;

/* 
 * need params: 
 * 	 요 이펙트를 X+ 방향을 바라보게 제작해야 함.
 * 
 */
namespace GarriNex.Effect
{
	public class Effect_ContinuouslyRising : MonoBehaviour 
	{
		public Transform obj_source;
		public float delta_distance;
		public float delta_time;
		
		private Vector3 target_pos = Vector3.zero;
		
		private Transform[] instances;
		private float end_time = 0f;
		private Effect_BasicParam basic_param;
		
		private void Awake()
		{
			obj_source.gameObject.SetActive(false);
			
			basic_param = Effect_BasicParam.Find_BasicParam(transform);
		}
		
		private void Start () 
		{
			if(Application.isEditor == true)
			{
				// In the editor, with no target set by Setup before Start, a test target 8 units
				// back on world Z is used.
				if(target_pos == Vector3.zero)
				{
					target_pos = obj_source.transform.position + new Vector3(0f, 0f, -8f);
					Setup(target_pos);
				}
			}
		}
		
		private void Update () 
		{
			if(end_time != 0f)
			{
				if (Time.time >= end_time)
				{
					if(basic_param.event_callback != null)
					{
						basic_param.event_callback.SendMessage("Event_RisingEnd", this);
					}
					
					// Zero marks nothing pending, so the message goes out once per Setup.
					end_time = 0f;
				}
			}
		}
		
		public float CalcAnimationLength(Transform t)
		{
			float result = 0f;
			Animation[] acs = t.GetComponentsInChildren<Animation>(true);
			foreach(Animation ac in acs)
			{
				float ani_len = ac.clip.length;
			
				DelayStart ds = ac.GetComponent<DelayStart>();
				if(ds != null)
					ani_len += ds.delay_time;	
			
				if(ani_len > result)
				{
					result = ani_len;		
				}
			}
		
			return result;
		}
		
		public void Setup(Vector3 tp)
		{
			target_pos = tp;
			
			Vector3 delta = obj_source.transform.position - target_pos;
			// Clones needed to cover the distance, rounded up: a 10-unit gap with delta_distance 3
			// gives 4.
			int instance_num = Mathf.CeilToInt(delta.magnitude / Mathf.Abs(delta_distance));
			
			// The end time is the last clone's start plus the longest template animation: 4
			// clones, delta_time 0.1 and a 1 s clip end 1.4 s from now.
			end_time = Time.time + (instance_num*delta_time) + CalcAnimationLength(obj_source);
		 
			instances = new Transform[instance_num];
			for(int iii=0; iii<instance_num; iii++)
			{
				GameObject obj = (GameObject)Instantiate(obj_source.gameObject);
				obj.gameObject.SetActive(true);
				
				Transform t = obj.transform;
				t.parent = obj_source.parent;
				
				t.localPosition = obj_source.localPosition + new Vector3(delta_distance*iii, 0f, 0f);
				t.localRotation = obj_source.localRotation;
				t.localScale = obj_source.localScale;
				
				DelayStart[] dss = obj.GetComponentsInChildren<DelayStart>();
				foreach(DelayStart ds in dss)
				{
					ds.delay_time += iii*delta_time;
				}
		
				instances[iii] = t;
			}
		}
		
		public void OnDestroy()
		{
			if(instances != null)
			{
				foreach(Transform ins in instances)
				{
					Destroy(ins.gameObject);
				}
				instances = null;
			}
		}
		
		private void OnPool_Despawn()
		{
			if(instances != null)
			{
				foreach(Transform ins in instances)
				{
					Destroy(ins.gameObject);
				}
				instances = null;
			}
		}
	}
}
