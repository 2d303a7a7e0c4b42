/*
 * Shows a hidden drop_source at a target point at the scheduled event time, then pins it there
 * every LateUpdate. When attach_to_target is set, the point tracks the transform given to
 * SetFollowTarget; otherwise it comes from SetTargetPos. With no FieldControl instance and no
 * point set, the point is this object's position plus test_offset_pos.
 */
using UnityEngine;

namespace GarriNex.Effect
{
	public class Effect_Drop : Effect_EventBase
	{
		public enum DropTargetType
		{
			Target,
			Caster,
			All_Monster,
			All_Guardian,
			PC,
			Center_of_Monsters,
		
			AppliedTargets_Only,
			AppliedTargets_Only_Guardian,
			AppliedTargets_Only_PC,
			AppliedTargets_Only_Monster,
			AppliedTargets_Only_Enemy,
		}
		
		public Transform drop_source;
		public DropTargetType drop_target;
		public bool attach_to_target;
		
		public Vector3 test_offset_pos = new Vector3(0f, 0f, 5f);
		
		private Vector3 target_pos = Vector3.zero;
		private Transform follow_tr;
		
		public override void Start()
		{
			base.Start();
			
			if(Application.isPlaying == true)
			{
				if(drop_source != null)
				{
					drop_source.gameObject.SetActive(false);
				}
			
				if(GarriNex.Field.FieldControl.instance == null)
				{
					if(target_pos == Vector3.zero)
					{
						target_pos = this.transform.position + test_offset_pos;
					}
				}
			}
		}
		
		public override void FireNow()
		{
			if(drop_source != null)
			{
				drop_source.gameObject.SetActive(true);
				drop_source.position = target_pos;
			}
		}
		
		public void LateUpdate()
		{
			if(Application.isPlaying == true)
			{
				if(drop_source != null)
				{
					if(follow_tr != null && attach_to_target)
					{
						target_pos = follow_tr.position;
					}
				
					// Runs whether or not the event has fired, so even the hidden source is kept
					// at the point.
					drop_source.position = target_pos;
				}
			}
		}
		
		public void SetTargetPos(Vector3 pos)
		{
			target_pos = pos;
		}
		
		public void SetFollowTarget(Transform ft)
		{
			follow_tr = ft;
		}
		
		public Effect_Drop MakeClone()
		{
			// Only the three timing fields and a fresh copy of drop_source carry over, and other
			// settings keep their defaults on the new component. In play mode the new component's
			// own Start hides the copy.
			Effect_Drop comp = gameObject.AddComponent<Effect_Drop>();
			
			comp.event_time = event_time;
			comp.event_frame_30 = event_frame_30;
			comp.event_frame_60 = event_frame_60;
			
			comp.drop_source = ((GameObject)Instantiate(drop_source.gameObject)).transform;
			comp.drop_source.parent = drop_source.parent;
			comp.drop_source.localPosition = drop_source.localPosition;
			comp.drop_source.localScale = drop_source.localScale;
			comp.drop_source.localRotation = drop_source.localRotation;
		
			return comp;
		}
		
		public void CancelFire()
		{
			if(drop_source != null)
			{
				drop_source.gameObject.SetActive(false);
				// Clearing the reference makes later FireNow and LateUpdate calls do nothing.
				drop_source = null;	
			}
		}
	}
}
