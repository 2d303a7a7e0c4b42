using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The character's guardians by uid, as the expedition's pick list reads them (rub).
	/// </summary>
	public sealed partial class PlayerCharacter
	{
		public sealed class ruc
		{
			public Guardian guardian;
		}

		public Dictionary<long, ruc> rub
		{
			get
			{
				Dictionary<long, ruc> all = new Dictionary<long, ruc>();
				foreach (Guardian g in GarriNex.GuardianManager.instance.GetGuardians())
				{
					ruc r = new ruc();
					r.guardian = g;
					all[g.kfc()] = r;
				}
				return all;
			}
		}
	}
}
