using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// Guardians that may not be used for now, by their base guardian id, each with its reason
	/// (the reason's icon marks the slot). The deck screens call it GuardianLockManager and the
	/// reason the lock's type.
	/// </summary>
	public class GuardianRestriction
	{
		public class RestrictionInfo
		{
			public int guardian_id;
			public int reason;

			public int type
			{
				get { return reason; }
			}
		}

		public sealed class LockInfo : RestrictionInfo
		{
		}

		static GuardianRestriction instance = new GuardianRestriction();

		Dictionary<int, LockInfo> infos = new Dictionary<int, LockInfo>();

		public static GuardianRestriction Get()
		{
			return instance;
		}

		public static GuardianRestriction GetInstance()
		{
			return instance;
		}

		public RestrictionInfo GetRestrictionInfo(int guardian_id)
		{
			return GetLock(guardian_id);
		}

		public LockInfo GetLock(int guardian_id)
		{
			LockInfo r;
			infos.TryGetValue(guardian_id, out r);
			return r;
		}

		public static GuardianRestriction getInstance()
		{
			return instance;
		}

		/// <summary>
		/// The lock of the user's guardian of that uid (by its guardian id).
		/// </summary>
		public LockInfo getGuardianInfo(long guardian_uid)
		{
			A.Guardian g = GarriNex.GuardianManager.instance.GetGuardian(guardian_uid);
			return g == null ? null : GetLock(g.GetGuardianID());
		}
	}
}
