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
		public Dictionary<string, aca> hwa = new Dictionary<string, aca>();
		public Dictionary<string, aca> hwb = new Dictionary<string, aca>();
		public Dictionary<string, acb> hwd = new Dictionary<string, acb>();

		public int hwf;		// damage the friend took along (affinity)
		public Skill hwi;		// the friend character's skill used
		public Skill hwj;		// the friend guardian's skill used
		public BattleAffinity hwh = new BattleAffinity();

		public AttackResult(BattleObject attacker)
		{
			this.hwc = attacker;
		}

		public Dictionary<string, acb> dicActionResult
		{
			get { return hwd; }
		}

		public acb hwl(string key)
		{
			acb r;
			if(hwd.TryGetValue(key, out r) == false)
				return null;
			return r;
		}

		/// <summary>
		/// Adds a hit (effect false) or an effect on the target to the result.
		/// </summary>
		public void Add(aca e, bool effect)
		{
			string key = e.hvh.ibb();
			acb r = hwl(key);
			if(r == null)
			{
				r = new acb();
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
