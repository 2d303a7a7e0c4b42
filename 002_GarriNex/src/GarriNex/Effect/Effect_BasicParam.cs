using UnityEngine;
using System.Collections;
using TelteLor.Scene;

namespace GarriNex.Effect
{
	/// <summary>
	/// The root of a spawned effect: where its parts send their events (event_callback), its
	/// gravity parts and how long its animations run. The parts find it by walking up from
	/// themselves (Find_BasicParam).
	/// </summary>
	public class Effect_BasicParam : MonoBehaviour
	{
		public class AsyncSpawnResult
		{
			public Effect_BasicParam effect_result;
		}

		public GameObject event_callback;
		public GravityEffect[] gravity_effect;
		public float animation_length;

		private void Awake()
		{
			// Gathered when the effect wakes, and again when the pool hands it out anew.
			gravity_effect = GetComponentsInChildren<GravityEffect>(true);
			animation_length = CalcAnimationLength(transform);
		}

		/// <summary>
		/// Loads the effect by name through the pool, puts it under parent at pivot's position and
		/// hands its Effect_BasicParam to result (an effect whose prefab has none is given one).
		/// result stays null when the effect can't be loaded.
		/// </summary>
		public static Coroutine Spawn(string name, AssetType asset_type, Transform parent, Transform pivot, AsyncSpawnResult result = null)
		{
			return AssetManager.GetInstance().StartCoroutine(_Spawn(name, asset_type, parent, pivot, result));
		}

		private static IEnumerator _Spawn(string name, AssetType asset_type, Transform parent, Transform pivot, AsyncSpawnResult result)
		{
			if(result != null)
				result.effect_result = null;

			Pool.SpawnResult sr = new Pool.SpawnResult();
			yield return Pool.Spawn(name, asset_type, sr);

			if(sr.tr_result == null)
				yield break;

			Transform tr = sr.tr_result;
			// The prefab's own rotation and scale are kept under the new parent.
			Quaternion local_rot = tr.localRotation;
			Vector3 local_scale = tr.localScale;
			tr.parent = parent;
			tr.localRotation = local_rot;
			tr.localScale = local_scale;
			tr.position = pivot.position;

			Effect_BasicParam ebp = tr.GetComponent<Effect_BasicParam>();
			if(ebp == null)
				ebp = tr.gameObject.AddComponent<Effect_BasicParam>();

			if(result != null)
				result.effect_result = ebp;
		}

		/// <summary>
		/// The nearest Effect_BasicParam on t or above it; null when there is none.
		/// </summary>
		public static Effect_BasicParam Find_BasicParam(Transform t)
		{
			while(t != null)
			{
				Effect_BasicParam ebp = t.GetComponent<Effect_BasicParam>();
				if(ebp != null)
					return ebp;
				t = t.parent;
			}
			return null;
		}

		/// <summary>
		/// Every gravity part of the effect flies to target.
		/// </summary>
		public void SetGravityEffectTarget(Transform target)
		{
			foreach(GravityEffect ge in gravity_effect)
			{
				ge.gravity_target = target;
			}
		}

		/// <summary>
		/// The bone of that name on the object the effect plays for (event_callback), through its
		/// rig; null when the rig has no such bone.
		/// </summary>
		public Transform FindBone(string bone_name)
		{
			return event_callback.GetComponent<RigManager>().FindChild(bone_name);
		}

		/// <summary>
		/// Replays the effect's animations and one-shot particles under tr_root, as a gravity part
		/// does with its hit effect.
		/// </summary>
		public static void Restart_Particle_n_Anis(Transform tr_root)
		{
			GravityEffect.Restart_Particle_n_Anis(tr_root);
		}

		/// <summary>
		/// The longest finish time under tr_root, inactive parts too: each animation clip plus its
		/// start delay, each non-looping particle system plus its start delay; 0 when nothing ends.
		/// </summary>
		public static float CalcAnimationLength(Transform tr_root)
		{
			float max_time = 0f;
			Animation[] ar = tr_root.GetComponentsInChildren<Animation>(true);
			foreach(Animation an in ar)
			{
				if(an.clip == null)
					continue;
				float clip_time = an.clip.length;
				DelayStartAnimation ds = an.GetComponent<DelayStartAnimation>();
				if(ds != null)
					clip_time += ds.delay_time;
				if(clip_time > max_time)
					max_time = clip_time;
			}

			ParticleSystem[] pars = tr_root.GetComponentsInChildren<ParticleSystem>(true);
			foreach(ParticleSystem par in pars)
			{
				// A looping system never ends.
				if(par.loop)
					continue;
				if(par.duration + par.startDelay > max_time)
					max_time = par.duration + par.startDelay;
			}
			return max_time;
		}

		/// <summary>
		/// The attack the effect shows, whose hits its parts play.
		/// </summary>
		public A.AttackResult attack_result;

		float destroy_time;

		/// <summary>
		/// Puts an instance of the prefab under parent at pivot's position, showing the attack
		/// given (or none); its events go to parent's object (the caster).
		/// </summary>
		public static Effect_BasicParam Spawn(GameObject pfb, Transform parent, Transform pivot, A.AttackResult attack_result = null)
		{
			if(pfb == null)
				return null;
			GameObject go = (GameObject)Instantiate(pfb);
			go.transform.parent = parent;
			go.transform.position = pivot.position;
			Effect_BasicParam ebp = go.GetComponent<Effect_BasicParam>();
			if(ebp == null)
				ebp = go.AddComponent<Effect_BasicParam>();
			ebp.attack_result = attack_result;
			ebp.event_callback = parent.gameObject;
			return ebp;
		}

		/// <summary>
		/// The hits the effect lands on its caster's target: one for each projectile.
		/// </summary>
		public int GetHitEventCount()
		{
			return GetComponentsInChildren<Effect_Grab_n_Shoot>(true).Length;
		}

		/// <summary>
		/// Each of the effect's parts named after a bone of the caster's rig goes onto that bone,
		/// keeping its local place.
		/// </summary>
		public void Attach_To_Bone_All()
		{
			if(event_callback == null || event_callback.GetComponent<RigManager>() == null)
				return;
			foreach(Transform part in GetComponentsInChildren<Transform>(true))
			{
				if(part == transform)
					continue;
				Transform bone = FindBone(part.name);
				if(bone == null)
					continue;
				Vector3 local_pos = part.localPosition;
				Quaternion local_rot = part.localRotation;
				part.parent = bone;
				part.localPosition = local_pos;
				part.localRotation = local_rot;
			}
		}

		/// <summary>
		/// The effect goes at that time.
		/// </summary>
		public void SetDestroyTime(float time)
		{
			destroy_time = time;
		}

		void Update()
		{
			if(destroy_time > 0f && Time.time >= destroy_time)
				Destroy(gameObject);
		}
	}
}
