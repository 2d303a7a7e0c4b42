using UnityEngine;
using A;
using GarriNex.SandBox;

namespace GarriNex.Field
{
	/// <summary>
	/// What a skill does to a target: damage from the attacker's attack and the skill's power
	/// against the target's defence, more or less by element, a critical that takes the shield,
	/// and the status effects the skill puts on.
	/// </summary>
	public static class BattleCalculator
	{
		/// <summary>
		/// roll false predicts the attack (the auto pick): no critical is rolled.
		/// </summary>
		public static AttackResult CalcDamage(BattleObject attacker, BattleObjectData bod, BattleObject target, Skill skill, int turn, int seq_index, bool roll)
		{
			AttackResult result = new AttackResult(attacker);
			AttackHit hit = new AttackHit(target);

			int raw = attacker.GetAttack() * skill.GetPower() / 100;
			float damage = Mathf.Max(1, raw - target.GetDefense() / 2);

			int restraint = ElementRestraint.Get(attacker.GetElement(), target.GetSeriesElement());
			if (restraint > 0)
			{
				damage *= 1.2f;
			}
			else if (restraint < 0)
			{
				damage *= 0.8f;
			}
			hit.damage = Mathf.Max(1, Mathf.RoundToInt(damage));

			if (roll && Random.Range(0, 100) < attacker.GetCritical())
			{
				hit.crit_damage = Mathf.Max(1, hit.damage / 2);
			}

			// A character of class 2 (the wizard) deals spirit damage; everyone else physical.
			PlayerCharacter pc = attacker as PlayerCharacter;
			hit.physical = pc == null || pc.class_type != 2;

			foreach (RefSkillActiveSub.RefSkillActiveSub_Record r in skill.GetActiveSubRecords())
			{
				hit.hitAttributes.Add(r.attr_type);
				if (r.condition_type > 0)
				{
					hit.hitConditions.Add(r.condition_type);
				}
				if (r.effect_type > 0)
				{
					StatusEffect e = new StatusEffect(r.effect_type, skill.ref_id, r.effect_turn);
					e.value = (int)r.attr_param1;
					hit.status_effects.Add(e);
				}
			}

			result.Add(hit, false);
			return result;
		}
	}
}
