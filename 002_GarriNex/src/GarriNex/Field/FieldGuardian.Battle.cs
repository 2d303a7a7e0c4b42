using UnityEngine;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The guardian's attack with its skill (the hit lands through the field at HIT_TIME), and its moves
	/// each frame.
	/// </summary>
	public partial class FieldGuardian
	{
		public float Start_Attack(Skill skill, BattleObject target)
		{
			int seq = FieldControl.instance.GetCurSequenceIndex();
			attack_result = BattleCalculator.CalcDamage(guardian_info, FieldControl.instance.GetBattleObjMgr().GetSequenceData(seq), target, skill, FieldControl.instance.GetBattleTurnCount(), seq, true);
			return Begin_Attack();
		}

		public virtual void Update()
		{
			if (seeking && Time.time >= seek_start_time)
			{
				transform.position = Vector3.MoveTowards(transform.position, target_pos, SEEK_SPEED * Time.deltaTime);
				if (transform.position == target_pos)
				{
					seeking = false;
				}
			}
			if (attacking)
			{
				if (hit_done == false && Time.time >= hit_time)
				{
					hit_done = true;
					FieldControl.instance.InsertQ_ShowDamage(1, 1, 1f, attack_result);
				}
				if (Time.time >= step_end_time)
				{
					attacking = false;
				}
			}
		}
	}
}
