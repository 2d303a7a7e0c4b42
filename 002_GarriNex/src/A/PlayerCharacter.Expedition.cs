using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The character's guardians by uid, as the expedition's pick list reads them (guardians_by_uid).
	/// </summary>
	public sealed partial class PlayerCharacter
	{
		public sealed class GuardianEntry
		{
			public Guardian guardian;
		}

		public Dictionary<long, GuardianEntry> guardians_by_uid
		{
			get
			{
				Dictionary<long, GuardianEntry> all = new Dictionary<long, GuardianEntry>();
				foreach (Guardian g in GarriNex.GuardianManager.instance.GetGuardians())
				{
					GuardianEntry r = new GuardianEntry();
					r.guardian = g;
					all[g.GetGuardianUid()] = r;
				}
				return all;
			}
		}
	}
}
