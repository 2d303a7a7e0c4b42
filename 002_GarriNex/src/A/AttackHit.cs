using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// One hit of an attack on one target (AttackOnTarget.hit the damage, AttackOnTarget.effect what came with it): the
	/// target, what kind of hit it was, the amounts and the status effects it leaves.
	/// </summary>
	public sealed class AttackHit
	{
		public BattleObject target;

		public bool double_turn;	// the attacker gets a second turn
		public bool missed;	// missed
		public bool blocked;	// blocked
		public bool block_pierced;	// struck through a block
		public bool no_damage;	// no damage effect
		public bool physical;	// physical damage (else spirit damage)

		public int damage;
		public int crit_damage;
		public int absorb;
		public int crit_absorb;

		public List<StatusEffect> status_effects = new List<StatusEffect>();
		public HashSet<int> affected_passive_skills = new HashSet<int>();

		/// <summary>
		/// The skill attributes (SkillAttributeValue) and conditions (ConditionType) the hit
		/// carried.
		/// </summary>
		public List<int> hitAttributes = new List<int>();
		public List<int> hitConditions = new List<int>();

		/// <summary>
		/// The status effects the hit puts on (status_effects), each as a hit's status effect.
		/// </summary>
		public List<HitStatusEffect> hitSbLists
		{
			get
			{
				List<HitStatusEffect> list = new List<HitStatusEffect>();
				foreach (StatusEffect e in status_effects)
				{
					list.Add(new HitStatusEffect(e));
				}
				return list;
			}
		}

		public AttackHit(BattleObject target)
		{
			this.target = target;
		}

		public int GetDamage()
		{
			return damage;
		}

		public int GetCritDamage()
		{
			return crit_damage;
		}

		public int GetAbsorb()
		{
			return absorb;
		}

		public int GetCritAbsorb()
		{
			return crit_absorb;
		}
	}
}
