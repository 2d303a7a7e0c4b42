using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// One hit of an attack on one target (AttackOnTarget.hwb the damage, AttackOnTarget.hwa what came with it): the
	/// target, what kind of hit it was, the amounts and the status effects it leaves.
	/// </summary>
	public sealed class AttackHit
	{
		public BattleObject hvh;

		public bool hug;	// the attacker gets a second turn
		public bool hud;	// missed
		public bool huc;	// blocked
		public bool hui;	// struck through a block
		public bool huy;	// no damage effect
		public bool hue;	// physical damage (else spirit damage)

		public int damage;
		public int crit_damage;
		public int absorb;
		public int crit_absorb;

		public List<StatusEffect> hvb = new List<StatusEffect>();
		public HashSet<int> hvc = new HashSet<int>();

		/// <summary>
		/// The skill attributes (SkillAttributeValue) and conditions (ConditionType) the hit
		/// carried.
		/// </summary>
		public List<int> hitAttributes = new List<int>();
		public List<int> hitConditions = new List<int>();

		/// <summary>
		/// The status effects the hit puts on (hvb), each as a hit's status effect.
		/// </summary>
		public List<HitStatusEffect> hitSbLists
		{
			get
			{
				List<HitStatusEffect> list = new List<HitStatusEffect>();
				foreach (StatusEffect e in hvb)
				{
					list.Add(new HitStatusEffect(e));
				}
				return list;
			}
		}

		public AttackHit(BattleObject target)
		{
			this.hvh = target;
		}

		public int hvp()
		{
			return damage;
		}

		public int hvr()
		{
			return crit_damage;
		}

		public int hvt()
		{
			return absorb;
		}

		public int hvv()
		{
			return crit_absorb;
		}
	}
}
