using UnityEngine;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The monster's attack on the character (the hit lands through the field at HIT_TIME), and its
	/// moves and steps each frame.
	/// </summary>
	public partial class FieldMonster
	{
		/// <summary>
		/// The monster attacks the character with its next skill.
		/// </summary>
		public void Start_Attack(FieldPC pc, int turn)
		{
			MonsterNextSkill next = monster_info.GetNextSkill();
			if (next == null || IsDead())
			{
				return;
			}
			int seq = FieldControl.instance.GetCurSequenceIndex();
			attack_result = BattleCalculator.CalcDamage(monster_info, FieldControl.instance.GetBattleObjMgr().GetSequenceData(seq), pc.char_data, next.skill, turn, seq, true);
			step = Step.Attack;
			hit_done = false;
			hit_time = Time.time + HIT_TIME;
			step_end_time = Time.time + ATTACK_TIME;
			monster_info.ResetNextSkill();
		}

		public virtual void Update()
		{
			if (seeking && Time.time >= seek_start_time)
			{
				transform.position = Vector3.MoveTowards(transform.position, target_pos, SEEK_SPEED * Time.deltaTime);
				if (transform.position == target_pos)
				{
					seeking = false;
					if (step == Step.Idle)
					{
						step = Step.BattleReady;
					}
				}
			}

			switch (step)
			{
				case Step.Attack:
					if (hit_done == false && Time.time >= hit_time)
					{
						hit_done = true;
						FieldControl.instance.InsertQ_ShowDamage(1, 1, 1f, attack_result);
					}
					if (Time.time >= step_end_time)
					{
						step = Step.AttackEnd;
					}
					break;
				case Step.AttackEnd:
					step = Step.BattleReady;
					break;
				case Step.Dying:
					if (Time.time >= step_end_time)
					{
						step = Step.Dead;
						gameObject.SetActive(false);
					}
					break;
			}
		}
	}
}
