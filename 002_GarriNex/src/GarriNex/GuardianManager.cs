using System.Collections.Generic;
using TelteLor.MiniJSON;
using A;

namespace GarriNex
{
	/// <summary>
	/// The user's guardians as the session's last guardian records give them, one model object per
	/// uid (a record that comes again updates the same object), and whether one is free to use.
	/// </summary>
	public class GuardianManager
	{
		public class ErrorInfo
		{
			public long guardian_uid;
			public string message_key;
		}

		static GuardianManager _instance = new GuardianManager();
		public static GuardianManager instance
		{
			get { return _instance; }
		}

		Dictionary<long, Guardian> guardians = new Dictionary<long, Guardian>();
		List<object> parsed = null;

		/// <summary>
		/// The session's guardians, parsed again when the server has sent new records.
		/// </summary>
		public List<Guardian> GetGuardians()
		{
			List<object> records = GameServerClient.GetInstance().GetSession().guardians;
			if (records != parsed)
			{
				Dictionary<long, Guardian> now = new Dictionary<long, Guardian>();
				if (records != null)
				{
					foreach (JsonDic record in records)
					{
						long uid = record.GetLong("guardian_uid");
						Guardian g;
						if (!guardians.TryGetValue(uid, out g))
							g = new Guardian();
						g.Parse(record);
						now[uid] = g;
					}
				}
				guardians = now;
				parsed = records;
			}
			return new List<Guardian>(guardians.Values);
		}

		/// <summary>
		/// The user's guardians of a guardian id (the kind, common to its evolutions).
		/// </summary>
		public List<Guardian> GetGuardians(int guardian_id)
		{
			return GetGuardians().FindAll(g => g.GetRefRecord() != null && g.GetRefRecord().guardian_id == guardian_id);
		}

		/// <summary>
		/// The guardians as the tutorial reads them (the old model's Value).
		/// </summary>
		public List<Guardian> Value
		{
			get { return GetGuardians(); }
		}

		/// <summary>
		/// The user's first guardian of a table id at the level or above, null without one.
		/// </summary>
		public Guardian GetGuardian(int ref_id, int level)
		{
			return GetGuardians().Find(g => g.ref_id == ref_id && g.level >= level);
		}

		public Guardian GetGuardian(long uid)
		{
			GetGuardians();
			Guardian g;
			guardians.TryGetValue(uid, out g);
			return g;
		}

		// 공통 결과 (guard.GetGuardianByID)
		public Guardian GetGuardianByID(long uid)
		{
			return GetGuardian(uid);
		}

		public Guardian[] GetGuardiansBySlot(long[] uids)
		{
			List<Guardian> list = new List<Guardian>();
			foreach (long uid in uids)
			{
				Guardian g = GetGuardian(uid);
				if (g != null)
					list.Add(g);
			}
			return list.ToArray();
		}

		/// <summary>
		/// A guardian away on a job (an expedition) can't be used; null when it is free.
		/// </summary>
		public ErrorInfo CheckUsable(long uid)
		{
			GuardianJobs.GuardianJob job = GuardianJobs.GetInstance().FindJob(uid);
			if (job == null)
				return null;

			ErrorInfo e = new ErrorInfo();
			e.guardian_uid = uid;
			e.message_key = "WARNING_GUARDIAN_ON_EXPEDITION";
			return e;
		}

		/// <summary>
		/// The user's guardians for a deck's board: those of the deck first, in its order, then the
		/// others by grade, level and enchant, highest first.
		/// </summary>
		public List<Guardian> SortGuardianList(List<long> registered)
		{
			List<Guardian> rest = GetGuardians();
			List<Guardian> list = new List<Guardian>();
			foreach (long uid in registered)
			{
				Guardian g = GetGuardian(uid);
				if (g != null)
				{
					list.Add(g);
					rest.Remove(g);
				}
			}
			rest.Sort((a, b) => a.GetGradeData() != b.GetGradeData() ? b.GetGradeData().CompareTo(a.GetGradeData())
				: a.level != b.level ? b.level.CompareTo(a.level) : b.enchant.CompareTo(a.enchant));
			list.AddRange(rest);
			return list;
		}
	}
}
