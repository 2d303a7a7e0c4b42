/*
 * Runs a grab-and-throw effect as a state machine that Update steps in play mode. At grab time a
 * clone of the hidden projectile is attached to a named bone; at release time it is unparented,
 * aimed and moved at flying_speed to the shoot target. On arrival an optional hit effect plays
 * before Effect_FlyEnd is sent to the Effect_BasicParam callback. Arrival also plays hit_sound,
 * hides the clone and passes damage_ratio to the hit call of the callback's monster, PC or
 * guardian.
 */
using UnityEngine;

namespace GarriNex.Effect
{
	public class Effect_Grab_n_Shoot : MonoBehaviour 
	{
		public enum Step
		{
			WaitGrab,
			Grab,
			Fly,
			WaitHitEffect,
			FlyEnd,
		}
		
		public float grab_frame_30;
		public float release_frame_30;
		public float flying_speed;
		public Transform projectile;
		public string target_bone;
		public float lodge_time;
		public Vector3 lodge_offset;
		public Transform shoot_effect_root;
		public Transform hit_effect_root;
		public bool hit_effect_rotate_to_projectile = false;
		public AudioClip hit_sound;
		public Transform static_shoot_target;
		
		public Vector3 local_pos = Vector3.zero;
		public Vector3 local_rot = Vector3.zero;
		public Vector3 local_scale = Vector3.one;
		public float damage_ratio = 1f;
		public Vector3 shoot_local_rot = Vector3.zero;

		public Vector3 test_offset_pos = new Vector3(0f, 1f, 5f);
		
		protected float grab_time;
		protected float release_time;

		protected Effect_BasicParam basic_param;
		protected Vector3 shoot_target_pos = Vector3.zero;
		protected Transform projectile_instance;
		protected Transform lodge_target;

		protected Step step;
		protected float step_end_time;
		
		private void Awake()
		{
			basic_param = Effect_BasicParam.Find_BasicParam(transform);
		}
		
		private void Start () 
		{
			// Frame counts are at 30 fps: a grab_frame_30 of 15 grabs 0.5 s after Start.
			grab_time = Time.time + grab_frame_30/30f;
			release_time = Time.time + release_frame_30/30f;
			
			step = Step.WaitGrab;
			projectile.gameObject.SetActive(false);
			if(hit_effect_root != null)
			{
				hit_effect_root.gameObject.SetActive(false);
			}
			
			// A mirrored effect, with negative scale on X or Z, turns the shot a further 180
			// degrees about Y.
			if(transform.localScale.x < 0f || transform.localScale.z < 0f)
			{
				shoot_local_rot.y += 180f;
			}
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(Application.isPlaying == false)
				return;
		
			switch(step)
			{
				case Step.WaitGrab:
					Process_WaitGrab();
					break;
				case Step.Grab:
					Process_Grab();
					break;
				case Step.Fly:
					Process_Fly();
					break;
				case Step.WaitHitEffect:
					Process_WaitHitEffect();
					break;
				case Step.FlyEnd:
					Process_FlyEnd();
					break;
			}	
		}
		
		public virtual void Process_WaitGrab()
		{
			if(Time.time >= grab_time)
			{
				Start_Grab();
			}
		}
		
		public virtual void Start_Grab()
		{
			Transform bone = basic_param.FindBone(target_bone);
			
			GameObject obj = (GameObject)Instantiate(projectile.gameObject);
			
			projectile_instance = obj.transform;
			projectile_instance.parent = bone;
			projectile_instance.localPosition = local_pos;
			projectile_instance.localRotation = Quaternion.Euler(local_rot);
			projectile_instance.localScale = local_scale;
			
			// Trails stay off while the projectile is held and are turned on only at release, so
			// the bone's motion draws no streak.
			TrailRenderer[] trs = projectile_instance.GetComponentsInChildren<TrailRenderer>(true);
			foreach(TrailRenderer tr in trs)
			{
				tr.gameObject.SetActive(false);
			}
			
			projectile_instance.gameObject.SetActive(true);
			
			step = Step.Grab;
		}
		
		public virtual void Process_Grab()
		{
			if(Time.time >= release_time)
			{
				Start_Fly();
			}
		}
		
		public virtual void Start_Fly()
		{
			projectile_instance.parent = null;
				
			// With no target from SetShootTargetPos, the projectile flies test_offset_pos in world
			// axes from where it is; static_shoot_target overrides either.
			if(shoot_target_pos == Vector3.zero)
			{
				shoot_target_pos = projectile_instance.position + test_offset_pos;
			}
			
			if(static_shoot_target != null)
			{
				shoot_target_pos = static_shoot_target.position;
			}
			
			step = Step.Fly;
			
			TelteLor.Scene.BillboardRotation br = projectile_instance.GetComponent<TelteLor.Scene.BillboardRotation>();
			if(br != null)
			{
				br.enabled = false;
			}
			
			// Faces the target, then applies shoot_local_rot as an extra local turn; End_Fly
			// undoes that turn for the hit effect.
			projectile_instance.rotation = Quaternion.LookRotation(shoot_target_pos - projectile_instance.position) * Quaternion.Euler(shoot_local_rot);
			
			TrailRenderer[] trs = projectile_instance.GetComponentsInChildren<TrailRenderer>(true);
			foreach(TrailRenderer tr in trs)
			{
				tr.gameObject.SetActive(true);
			}
			
			if(shoot_effect_root != null)
			{
				shoot_effect_root.position = projectile_instance.position;
				shoot_effect_root.rotation = projectile_instance.rotation;
			}
		}
		
		public virtual void Process_Fly()
		{
			if(projectile_instance.position != shoot_target_pos)
			{
				// MoveTowards never overshoots and lands exactly on the target, so the equality
				// test ends the flight. At speed 20 and 60 fps, each step covers about 0.33 units.
				projectile_instance.position = Vector3.MoveTowards(projectile_instance.position, shoot_target_pos, flying_speed*Time.deltaTime);
			}
			else
			{
				End_Fly();
			}
		}
		
		public virtual void End_Fly()
		{				
			// FlyEnd is the default outcome. With a hit effect the step moves on to WaitHitEffect
			// below, so IsFlyEnd turns true only after that effect's length has passed.
			step = Step.FlyEnd;
			TrailRenderer[] trs = projectile_instance.GetComponentsInChildren<TrailRenderer>(true);
			foreach(TrailRenderer tr in trs)
			{
				tr.gameObject.SetActive(false);
			}
			
			if(hit_effect_root != null)
			{
				hit_effect_root.gameObject.SetActive(true);
				
				hit_effect_root.position = projectile_instance.position;
				if(hit_effect_rotate_to_projectile == true)
					hit_effect_root.rotation = projectile_instance.rotation * Quaternion.Euler(-shoot_local_rot);
				
				Effect_BasicParam.Restart_Particle_n_Anis(hit_effect_root);
				// The hit effect's length sets how long to wait before Effect_FlyEnd; either
				// branch sends that message exactly once.
				float len = Effect_BasicParam.CalcAnimationLength(hit_effect_root);
				
				step = Step.WaitHitEffect;
				step_end_time = Time.time + len;
				
				Effect_ShakeCamera esc = gameObject.GetComponent<Effect_ShakeCamera>();
				if(esc != null)
				{
					esc.SendMessage("OnEvent_Hit");
				}
			}
			else
			{
				if(basic_param.event_callback != null)
				{
					basic_param.event_callback.SendMessage("Effect_FlyEnd", this);
				}
			}
			
			if(hit_sound != null)
			{
				TelteLor.Audio.SoundEffectModule.Play(hit_sound, 0f);
			}
			
			// Only the first of FieldMonster, FieldPC and FieldGuardian found on the callback, in
			// that order, gets the hit with damage_ratio; the projectile is hidden either way.
			if(basic_param != null && basic_param.event_callback != null)
			{
				projectile_instance.gameObject.SetActive(false);
				Field.FieldMonster fm = basic_param.event_callback.GetComponent<Field.FieldMonster>();
				Field.FieldPC fpc = basic_param.event_callback.GetComponent<Field.FieldPC>();
				Field.FieldGuardian fg = basic_param.event_callback.GetComponent<Field.FieldGuardian>();
				
				if(fm != null)
				{
					fm.FakeHit_Damage(damage_ratio);
				}
				else if(fpc != null)
				{
					fpc.OnHit(damage_ratio);
				}
				else if(fg != null)
				{
					fg.FakeHit_Damage(damage_ratio);
				}
			}
			else
			{
				projectile_instance.gameObject.SetActive(false);
			}
		}
		
		public virtual void Process_WaitHitEffect()
		{
			if(Time.time >= step_end_time)
			{
				step = Step.FlyEnd;
				if(basic_param.event_callback != null)
				{
					basic_param.event_callback.SendMessage("Effect_FlyEnd", this);
				}
			}
		}
		
		public virtual void Process_FlyEnd()
		{
		}
		
		public bool IsFlyEnd()
		{
			return step == Step.FlyEnd;
		}
		
		public void SetShootTargetPos(Vector3 pos)
		{
			shoot_target_pos = pos;
		}
		
		public void SetLodgeTarget(Transform lt)
		{
			lodge_target = lt;
		}
		
		/// <summary>
		/// Destroys the clone, which is a separate object from Instantiate and sits outside this
		/// hierarchy after release.
		/// </summary>
		public virtual void OnPool_Despawn()
		{
			if(projectile_instance != null)
			{
				Destroy(projectile_instance.gameObject);
				projectile_instance = null;
			}
		}
		
		public virtual void OnDestroy()
		{
			// Limited to play mode, since Destroy is not allowed in edit mode.
			if(Application.isPlaying == true)
			{
				if(projectile_instance != null)
				{
					Destroy(projectile_instance.gameObject);
					projectile_instance = null;
				}
			}
		}
	}

}
