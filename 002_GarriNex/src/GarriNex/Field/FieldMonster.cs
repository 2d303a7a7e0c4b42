using UnityEngine;
using System.Collections;
using A;
using TelteLor.Scene;

namespace GarriNex.Field
{
	/// <summary>
	/// A monster on the field: its battle info, its formation slot, the step it is in (it seeks
	/// its place, stands ready, attacks, falls) and the events it plays (coming back, rage).
	/// </summary>
	public partial class FieldMonster : MonoBehaviour
	{
		public enum Step
		{
			Idle,
			BattleReady,
			Attack,
			AttackEnd,
			Hit,
			Dying,
			Dead
		}

		public enum Event
		{
			None,
			Resurrect,
			Rage,
		}

		public const float SEEK_SPEED = 10f;
		public const float HIT_TIME = 0.3f;
		public const float ATTACK_TIME = 0.8f;
		public const float DYING_TIME = 0.5f;
		public const float EVENT_TIME = 1f;

		public Transform status_head_dummy;
		public BoxCollider col;
		public bool appear_effect;

		protected BattleMonster monster_info;
		protected Step step = Step.Idle;
		protected int form_slot_id;
		protected Vector3 target_pos;
		protected float seek_start_time;
		protected bool seeking;
		protected float step_end_time;
		protected float hit_time;
		protected bool hit_done;
		protected AttackResult attack_result;
		protected Event cur_event = Event.None;

		/// <summary>
		/// Loads a monster's field object, on the field's root (it goes with the field); it comes back in result.
		/// </summary>
		public static IEnumerator CreateMonster(BattleMonster info, AssetLoadResult result)
		{
			GameObject pfb = Resources.Load("field/FieldMonster", typeof(GameObject)) as GameObject;
			yield return null;
			GameObject go = Instantiate(pfb) as GameObject;
			go.transform.parent = FieldRoot.instance.transform;
			result.obj_result = go;
		}

		public void Setup(BattleMonster info, int form_slot_id)
		{
			monster_info = info;
			this.form_slot_id = form_slot_id;
			info.view = this;
			name = "monster_" + form_slot_id;
		}

		public BattleMonster GetBattleMonsterInfo()
		{
			return monster_info;
		}

		public Step GetStep()
		{
			return step;
		}

		public int GetFormSlotId()
		{
			return form_slot_id;
		}

		public Collider collider
		{
			get { return col; }
		}

		public bool HasAppearEffect()
		{
			return appear_effect;
		}

		public void Spawn(Vector3 pos)
		{
			transform.position = pos;
			gameObject.SetActive(true);
			step = Step.Idle;
		}

		public void MoveTo(Vector3 pos)
		{
			transform.position = pos;
		}

		public void Start_Seek(Vector3 pos, float delay)
		{
			target_pos = pos;
			seek_start_time = Time.time + delay;
			seeking = true;
		}

		public bool IsSeekEnd()
		{
			return seeking == false;
		}

		/// <summary>
		/// The monster appears where it stands; how long it takes.
		/// </summary>
		public float Start_Appear()
		{
			step = Step.BattleReady;
			return 1f;
		}

		public void ResetNextSkill()
		{
			monster_info.ResetNextSkill();
		}

		/// <summary>
		/// Starts an event (Event): the monster plays it until UpdateMonster reports it done.
		/// </summary>
		public void ChangeEvent(byte e)
		{
			cur_event = (Event)e;
			step = Step.Idle;
			step_end_time = Time.time + EVENT_TIME;
		}

		/// <summary>
		/// true when the event has played; the monster is ready again.
		/// </summary>
		public bool UpdateMonster()
		{
			if (cur_event == Event.None) { return true; }
			if (Time.time < step_end_time) { return false; }
			cur_event = Event.None;
			gameObject.SetActive(true);
			step = Step.BattleReady;
			return true;
		}

		/// <summary>
		/// A recorded event skill plays again: the monster takes the recorded result.
		/// </summary>
		public void PerformEventSkill_Replay(AttackResult result)
		{
			attack_result = result;
		}

		public AttackResult GetCurrentAttackResult()
		{
			return attack_result;
		}

		/// <summary>
		/// A hit that only shows (no damage).
		/// </summary>
		public void FakeHit()
		{
			SendMessage("OnHit", false, SendMessageOptions.DontRequireReceiver);
		}

		public void FakeHit_Damage(float rate)
		{
			FakeHit();
		}

		public bool IsDead()
		{
			return monster_info == null || monster_info.IsDead();
		}

		/// <summary>
		/// A hit's last tick: a monster with no HP left falls.
		/// </summary>
		void OnHit(bool last)
		{
			if (monster_info.IsDead() && step != Step.Dying && step != Step.Dead)
			{
				step = Step.Dying;
				step_end_time = Time.time + DYING_TIME;
			}
		}

	}
}
