using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The result of one attack: the attacker (attacker) and, per target key (BattleObject.GetKey()), the hit (hit)
	/// and the effect (effect) on it; target_results pairs them per target.
	/// </summary>
	public sealed class AttackResult
	{
		public BattleObject attacker;
		public Dictionary<string, AttackHit> effects = new Dictionary<string, AttackHit>();
		public Dictionary<string, AttackHit> hits = new Dictionary<string, AttackHit>();
		public Dictionary<string, AttackOnTarget> target_results = new Dictionary<string, AttackOnTarget>();

		public int friend_damage;		// damage the friend took along (affinity)
		public Skill friend_character_skill;		// the friend character's skill used
		public Skill friend_guardian_skill;		// the friend guardian's skill used
		public BattleAffinity affinity = new BattleAffinity();

		public AttackResult(BattleObject attacker)
		{
			this.attacker = attacker;
		}

		public Dictionary<string, AttackOnTarget> dicActionResult
		{
			get { return target_results; }
		}

		public AttackOnTarget GetTargetResult(string key)
		{
			AttackOnTarget r;
			if(target_results.TryGetValue(key, out r) == false)
				return null;
			return r;
		}

		/// <summary>
		/// Adds a hit (effect false) or an effect on the target to the result.
		/// </summary>
		public void Add(AttackHit e, bool effect)
		{
			string key = e.target.GetKey();
			AttackOnTarget r = GetTargetResult(key);
			if(r == null)
			{
				r = new AttackOnTarget();
				target_results.Add(key, r);
			}
			if(effect)
			{
				r.effect = e;
				effects[key] = e;
			}
			else
			{
				r.hit = e;
				hits[key] = e;
			}
		}
	}
}
