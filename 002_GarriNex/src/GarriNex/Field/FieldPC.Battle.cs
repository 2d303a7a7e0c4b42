using UnityEngine;
using System.Collections;
using A;
using GarriNex.Effect;

namespace GarriNex.Field
{
	/// <summary>
	/// The character's attack on the field: its result worked out (Prepare_Attack) and played, the hit
	/// landing through the field at HIT_TIME; and its moves each frame.
	/// </summary>
	public partial class FieldPC
	{
		/// <summary>
		/// The result of the skill on the target; the attack then plays it.
		/// </summary>
		public AttackResult Prepare_Attack(Skill skill, BattleObject target, int turn)
		{
			attack_skill = skill;
			target_battle_object = target;
			int seq = FieldControl.instance != null ? FieldControl.instance.GetCurSequenceIndex() : 0;
			BattleObjectData bod = FieldControl.instance != null ? FieldControl.instance.GetBattleObjMgr().GetSequenceData(seq) : null;
			attack_result = BattleCalculator.CalcDamage(char_data, bod, target, skill, turn, seq, true);
			return attack_result;
		}

		/// <summary>
		/// The prepared attack plays, as its class plays the skill (Start_Attack(skill, target)).
		/// </summary>
		public virtual float Start_Attack(AttackResult result)
		{
			attack_result = result;
			return Start_Attack(attack_skill, target_battle_object);
		}

		public virtual float Start_Attack(AttackRecord rad)
		{
			attack_skill = rad.skill;
			target_battle_object = rad.target;
			attack_result = rad.result;
			return Begin_Attack();
		}

		/// <summary>
		/// The prepared result plays when it is of this skill on this target; else it is
		/// worked out now.
		/// </summary>
		public virtual float Start_Attack(Skill skill, BattleObject target)
		{
			if (attack_result == null || attack_skill != skill || target_battle_object != target)
			{
				Prepare_Attack(skill, target, FieldControl.instance != null ? FieldControl.instance.GetBattleTurnCount() : 0);
			}
			return Begin_Attack();
		}

		protected float Begin_Attack()
		{
			step = Step.Attack;
			hit_done = false;
			hit_time = Time.time + HIT_TIME;
			step_end_time = Time.time + ATTACK_TIME;
			cur_pos = tr.localPosition;
			hit_event_count = 0;
			hit_event_index = 0;
			early_attack_end_time = 0f;
			return ATTACK_TIME;
		}

		/// <summary>
		/// A class's attack expressions for its skills, by the skills' resource names (the class
		/// loads them from its skill data); a character without a class has none.
		/// </summary>
		public virtual IEnumerator LoadSkillDatas(string[] skill_res_list)
		{
			yield break;
		}

		/// <summary>
		/// The status effect and marker the current attack expression shows instead of the
		/// character's own ([keep, hit]); null when it replaces none.
		/// </summary>
		public virtual string[] GetCurAttackExpressReplaceEff()
		{
			return null;
		}

		/// <summary>
		/// The pose the character takes between its attack's clip and the attack's end.
		/// </summary>
		public string GetAttackReadyAni()
		{
			return "stand01";
		}

		// The hits the attack's effects will land (hit_event_count) and those landed
		// (hit_event_index); each lands its share of the attack's result through the field.
		protected int hit_event_count;
		protected int hit_event_index;

		public int GetHitEventCount()
		{
			return hit_event_count;
		}

		public void SetHitEventCount(int count)
		{
			hit_event_count = count;
		}

		/// <summary>
		/// The attack's effects will land that many more hits.
		/// </summary>
		public virtual void IncreaseAttackBlockCount(float count)
		{
			hit_event_count += (int)count;
		}

		/// <summary>
		/// One of the attack's hits lands, carrying its weight of the damage (each hit of
		/// weight 1 lands an even share of it).
		/// </summary>
		public virtual void Event_HitStart(float _add_damage)
		{
			++hit_event_index;
			int count = Mathf.Max(hit_event_count, hit_event_index);
			FieldControl.instance.InsertQ_ShowDamage(hit_event_index, count, _add_damage / count, attack_result);
		}

		/// <summary>
		/// An effect's custom event (Effect_Custom) for the character; the classes act on theirs.
		/// </summary>
		public virtual void Event_Custom(Effect_Custom e)
		{
		}

		// When the field may go on though the attack still plays (its return run): 0 until the
		// attack sets it.
		protected float early_attack_end_time;

		/// <summary>
		/// The field may go on once wait seconds have passed, before the attack's end.
		/// </summary>
		public void SetEarlyAttackEnd(float wait)
		{
			early_attack_end_time = Time.time + wait;
		}

		/// <summary>
		/// The field may go on once the hit on that body has played (HIT_TIME).
		/// </summary>
		public void SetEarlyAttackEnd(Transform target_body)
		{
			SetEarlyAttackEnd(HIT_TIME);
		}

		public bool CanEarlyAttackEnd()
		{
			return step != Step.Attack || (early_attack_end_time > 0f && Time.time >= early_attack_end_time);
		}

		/// <summary>
		/// The attack is over: the character stands.
		/// </summary>
		public void Start_AttackEnd()
		{
			early_attack_end_time = 0f;
			Start_Stand();
		}

		/// <summary>
		/// A class's own step (Step.Custom1), each frame.
		/// </summary>
		public virtual void Process_Custom1()
		{
		}

		public virtual void Process_Attack()
		{
			if (hit_done == false && Time.time >= hit_time)
			{
				hit_done = true;
				FieldControl.instance.InsertQ_ShowDamage(1, 1, 1f, attack_result);
			}
			if (Time.time >= step_end_time)
			{
				step = Step.Stand;
			}
		}

		/// <summary>
		/// An effect's hit on the character (the damage comes with the attack's result): it takes
		/// the hit for HIT_TIME, then stands.
		/// </summary>
		public void OnHit()
		{
			Start_Hit();
		}

		/// <summary>
		/// An effect's projectile hits: while the character attacks it is its own attack's
		/// (the effect's events come to the caster), and one of its hits lands; else the
		/// character takes it.
		/// </summary>
		public void OnHit(float damage_ratio)
		{
			if (step == Step.Attack)
			{
				Event_HitStart(damage_ratio);
				return;
			}
			OnHit();
		}

		public virtual void Start_Hit()
		{
			step = Step.Hit;
			step_end_time = Time.time + HIT_TIME;
		}

		public virtual void Update()
		{
			switch (step)
			{
				case Step.Seek:
					transform.position = Vector3.MoveTowards(transform.position, target_pos, SEEK_SPEED * Time.deltaTime);
					if (transform.position == target_pos)
					{
						step = Step.Stand;
					}
					break;
				case Step.Attack:
					Process_Attack();
					break;
				case Step.Hit:
					if (Time.time >= step_end_time)
					{
						step = Step.Stand;
					}
					break;
				case Step.Custom1:
					Process_Custom1();
					break;
			}
		}
	}
}
