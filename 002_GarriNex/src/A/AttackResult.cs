using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The result of one attack: the attacker (hwc) and, per target key (BattleObject.ibb()), the hit (hwb)
	/// and the effect (hwa) on it; hwd pairs them per target.
	/// </summary>
	public sealed class AttackResult
	{
		public BattleObject hwc;
		public Dictionary<string, AttackHit> hwa = new Dictionary<string, AttackHit>();
		public Dictionary<string, AttackHit> hwb = new Dictionary<string, AttackHit>();
		public Dictionary<string, AttackOnTarget> hwd = new Dictionary<string, AttackOnTarget>();

		public int hwf;		// damage the friend took along (affinity)
		public Skill hwi;		// the friend character's skill used
		public Skill hwj;		// the friend guardian's skill used
		public BattleAffinity hwh = new BattleAffinity();

		public AttackResult(BattleObject attacker)
		{
			this.hwc = attacker;
		}

		public Dictionary<string, AttackOnTarget> dicActionResult
		{
			get { return hwd; }
		}

		public AttackOnTarget hwl(string key)
		{
			AttackOnTarget r;
			if(hwd.TryGetValue(key, out r) == false)
				return null;
			return r;
		}

		/// <summary>
		/// Adds a hit (effect false) or an effect on the target to the result.
		/// </summary>
		public void Add(AttackHit e, bool effect)
		{
			string key = e.hvh.ibb();
			AttackOnTarget r = hwl(key);
			if(r == null)
			{
				r = new AttackOnTarget();
				hwd.Add(key, r);
			}
			if(effect)
			{
				r.hwa = e;
				hwa[key] = e;
			}
			else
			{
				r.hwb = e;
				hwb[key] = e;
			}
		}
	}
}
