/*
 * Puts a guardian on the field and drives its timed moves and attacks. CreateGuardian loads and
 * parents the object over two frames and hands it back through result. Spawn places it, while
 * Start_Seek and Begin_Attack only set the target, flags and deadlines. The per-frame Update in
 * the battle part reads these to move the guardian, queue the damage once and clear attacking.
 */
using UnityEngine;
using System.Collections;
using A;
using TelteLor.Scene;

namespace GarriNex.Field
{
	/// <summary>
	/// A guardian fighting beside the character on the field: its info, its offset from the
	/// character, its moves and its attack (the hit lands at HIT_TIME, the attack ends at
	/// ATTACK_TIME).
	/// </summary>
	public partial class FieldGuardian : MonoBehaviour
	{
		public const float GUARDIAN_SUMMON_DELAY = 0.5f;
		public const float HIT_TIME = 0.3f;
		public const float ATTACK_TIME = 0.8f;
		public const float SEEK_SPEED = 10f;

		public Vector3 diff_from_pc;
		public Transform status_head_dummy;

		protected Guardian guardian_info;
		protected int slot_index;
		protected bool attacking;
		protected bool hit_done;
		protected float hit_time;
		protected float step_end_time;
		protected AttackResult attack_result;
		protected Vector3 target_pos;
		protected float seek_start_time;
		protected bool seeking;

		/// <summary>
		/// Loads a guardian's field object, on the field's root (it goes with the field); it comes back in result.
		/// </summary>
		public static IEnumerator CreateGuardian(Guardian info, AssetLoadResult result)
		{
			GameObject pfb = Resources.Load("field/FieldGuardian", typeof(GameObject)) as GameObject;
			// The object is made one frame later, so result.obj_result stays unset until the
			// coroutine resumes.
			yield return null;
			GameObject go = Instantiate(pfb) as GameObject;
			go.name = "guardian_" + info.ref_id;
			go.transform.parent = FieldRoot.instance.transform;
			result.obj_result = go;
		}

		public void SetGuardianInfo(Guardian info)
		{
			guardian_info = info;
		}

		public Guardian GetGuardianInfo()
		{
			return guardian_info;
		}

		public void Spawn(Vector3 pos, int slot_index)
		{
			this.slot_index = slot_index;
			transform.position = pos;
		}

		/// <summary>
		/// A null info keeps the earlier guardian_info; otherwise the Guardian gets this object as
		/// its view.
		/// </summary>
		public void Spawn(Vector3 pos, Guardian info, Vector3 diff, int event_type)
		{
			if (info != null)
			{
				guardian_info = info;
				info.view = this;
			}
			diff_from_pc = diff;
			transform.position = pos;
			gameObject.SetActive(true);
		}

		public void Start_Seek(Vector3 pos, float delay)
		{
			target_pos = pos;
			// At Time.time 10 with delay 0.5, Update starts moving at 10.5, at SEEK_SPEED units
			// per second, until it reaches pos.
			seek_start_time = Time.time + delay;
			seeking = true;
		}

		public bool IsSeekEnd()
		{
			return seeking == false;
		}

		public void Start_Victory(Transform pos, float delay)
		{
			Start_Seek(pos.position, delay);
		}

		public float Start_Attack(AttackResult result)
		{
			attack_result = result;
			return Begin_Attack();
		}

		public float Start_Attack(AttackRecord rad)
		{
			attack_result = rad.result;
			return Begin_Attack();
		}

		/// <summary>
		/// Called at time 10, the hit is queued at 10.3 and attacking clears at 10.8; hit_done is
		/// reset so each attack shows its damage once.
		/// </summary>
		float Begin_Attack()
		{
			attacking = true;
			hit_done = false;
			hit_time = Time.time + HIT_TIME;
			step_end_time = Time.time + ATTACK_TIME;
			return ATTACK_TIME;
		}

		public AttackResult GetCurrentAttackResult()
		{
			return attack_result;
		}

		public bool IsAttackEnd()
		{
			return attacking == false;
		}

		public void FakeHit()
		{
			SendMessage("OnHit", false, SendMessageOptions.DontRequireReceiver);
		}

		public void FakeHit_Damage(float rate)
		{
			FakeHit();
		}

	}
}
