using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The character's guardians by uid, as the expedition's pick list reads them (rub).
	/// </summary>
	public sealed partial class atj
	{
		public sealed class ruc
		{
			public agw guardian;
		}

		public Dictionary<long, ruc> rub
		{
			get
			{
				Dictionary<long, ruc> all = new Dictionary<long, ruc>();
				foreach (agw g in GarriNex.GuardianManager.instance.GetGuardians())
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
