/*
 * Spawns a status-effect visual from the pool, attaches it to a character's body, head or named
 * bones, and can time its own destruction. Spawn pools the object, calls Setup to pick the target
 * transform, and sets destroy_time from CalcAnimationLength when destroy_at_ani_end is set. Each
 * frame after that, LateUpdate moves the effect onto its target and turns it toward the main
 * camera. Update destroys the object once its deadline passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DelayStart = TelteLor.Scene.DelayStartAnimation;

namespace GarriNex
{
namespace Field
{
	public class FieldStatusEffect : MonoBehaviour
	{
		public enum AttachType
		{
			Head,
			Body,
			Custom
		}

		public AttachType attach_type = AttachType.Body;
		public bool destroy_at_ani_end = false;

		float destroy_time = 0f;

		[System.Serializable]
		public class CustomAttach
		{
			public Transform source;
			public string bone_name;
			[HideInInspector] public Transform target_tr;
		}

		public CustomAttach[] custom_attachs = null;

		Transform target_tr;
		Transform tr;

		void Awake()
		{
			tr = transform;
		}

		// Use this for initialization
		void Start()
		{
		
		}
	
		// Update is called once per frame
		void Update()
		{
			if(Application.isPlaying)
			{
				// A destroy_time of zero means no timed destruction, so effects spawned without
				// destroy_at_ani_end never reach this check.
				if(destroy_time!=0) {
					if(Time.time>=destroy_time) {
						Object.Destroy(gameObject);
					}
				}
			}
		}

		void LateUpdate()
		{
			// Until Setup has run, target_tr is null and the effect stays where it is.
			if(target_tr==null) {
				return;
			}
			UpdatePos();
		}

		public static float CalcAnimationLength(Transform tr_root)
		{
			// Returns the longest finishing time among enabled or disabled children. For example,
			// a 1.5 s clip with a 0.5 s DelayStart gives 2.0, and a particle system with a 1.0 s
			// duration and a 0.3 s start delay gives 1.3, so the result is 2.0.
			float max_time = 0f;
			Animation[] ar = tr_root.GetComponentsInChildren<Animation>(true);
			foreach(Animation an in ar) {
				if(an.clip == null) {
					continue;
				}
				float clip_time = an.clip.length;
				DelayStart ds = an.GetComponent<DelayStart>();
				if(ds!=null) {
					clip_time+=ds.delay_time;
				}
				if(clip_time>max_time) {
					max_time = clip_time;
				}
			}

			ParticleSystem[] pars = tr_root.GetComponentsInChildren<ParticleSystem>(true);
			foreach(ParticleSystem par in pars) {
				// Looping systems have no end, so they do not count toward the length.
				if(par.loop) {
					continue;
				}
				if((par.duration+par.startDelay)>max_time) {
					max_time = par.duration+par.startDelay;
				}
			}
			return max_time;
		}

		void Setup(Transform body, Transform head)
		{
			switch(attach_type) {
			case AttachType.Head:
				target_tr = head;
				break;
			case AttachType.Body:
				target_tr = body;
				break;
			case AttachType.Custom:
				{
					TelteLor.Scene.RigManager rm = body.GetComponent<TelteLor.Scene.RigManager>();
					foreach(CustomAttach at in custom_attachs) {
						// A source whose bone is not found is hidden, and UpdatePos skips it.
						at.target_tr = rm.FindChild(at.bone_name);
						at.source.gameObject.SetActive(at.target_tr!=null);
					}
					// The body is still set as the target so that LateUpdate keeps calling
					// UpdatePos for the custom sources.
					target_tr = body;
				}
				break;
			}
			tr = transform;
			UpdatePos();
		}

		void UpdatePos()
		{
			if(attach_type == AttachType.Custom) {
				foreach(CustomAttach at in custom_attachs) {
					if(at.target_tr==null) {
						continue;
					}
					// Each source faces against the camera's forward vector so the effect appears
					// flat toward the viewer.
					at.source.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
					at.source.position = at.target_tr.position;
				}
			}
			else {
				tr.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
				tr.position = target_tr.position;
			}
		}

		public static IEnumerator Spawn(string path, Transform body, Transform head, TelteLor.Scene.AssetLoadResult ar)
		{
			var re = new TelteLor.Scene.Pool.SpawnResult();
			yield return TelteLor.Scene.Pool.Spawn(path, TelteLor.Scene.AssetType.Effect, re);


			// If pooling fails, ar.obj_result is left untouched, which callers treat as no effect.
			if(re.tr_result==null) {
				yield break;
			}


			var fx = re.tr_result.GetComponent<FieldStatusEffect>();
			fx.Setup(body, head);

			if(fx.destroy_at_ani_end) {
				fx.destroy_time = Time.time + CalcAnimationLength(fx.transform);
			}

			ar.obj_result = fx;
		}
	}
}
}
