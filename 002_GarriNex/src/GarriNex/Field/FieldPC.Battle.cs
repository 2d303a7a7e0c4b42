using UnityEngine;
using A;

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
		public acc Prepare_Attack(auz skill, acm target, int turn)
		{
			attack_skill = skill;
			target_battle_object = target;
			int seq = FieldControl.instance != null ? FieldControl.instance.GetCurSequenceIndex() : 0;
			BattleObjectData bod = FieldControl.instance != null ? FieldControl.instance.GetBattleObjMgr().GetSequenceData(seq) : null;
			attack_result = BattleCalculator.CalcDamage(char_data, bod, target, skill, turn, seq, true);
			return attack_result;
		}

		public virtual float Start_Attack(acc result)
		{
			attack_result = result;
			return Begin_Attack();
		}

		public virtual float Start_Attack(acu rad)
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
		public virtual float Start_Attack(auz skill, acm target)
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
			return ATTACK_TIME;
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

		public void OnHit(float damage_ratio)
		{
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
			}
		}
	}
}
