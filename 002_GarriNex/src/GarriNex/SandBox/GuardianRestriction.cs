using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// Guardians that may not be used for now, by their base guardian id, each with its reason
	/// (the reason's icon marks the slot).
	/// </summary>
	public class GuardianRestriction
	{
		public class RestrictionInfo
		{
			public int guardian_id;
			public int reason;
		}

		static GuardianRestriction instance = new GuardianRestriction();

		Dictionary<int, RestrictionInfo> infos = new Dictionary<int, RestrictionInfo>();

		public static GuardianRestriction Get()
		{
			return instance;
		}

		public RestrictionInfo GetRestrictionInfo(int guardian_id)
		{
			RestrictionInfo r;
			infos.TryGetValue(guardian_id, out r);
			return r;
		}
	}
}
