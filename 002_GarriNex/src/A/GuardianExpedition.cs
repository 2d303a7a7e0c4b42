using System;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The user's guardian expedition: the regions opened and the highest one that may be opened,
	/// the missions of the opened regions with their state, and when each guardian sent out is
	/// free again.
	/// </summary>
	public sealed class GuardianExpedition : ModelData
	{
		public sealed class avx
		{
			public enum State
			{
				ready = 1,
				running = 2,
				completed = 3,
				occupied = 4,
			}

			public int rvz;			// mission ref id
			public int rvx;			// region index
			public int rwx;			// occupation ref id
			public int rwa;			// State
			public string rwb;		// 끝나는 시간 (utc)
			public List<long> guardian_uids = new List<long>();

			public void Parse(JsonDic data)
			{
				this.rvz = data.GetInt("mission_ref_id");
				this.rvx = data.GetInt("region_index");
				this.rwx = data.GetInt("occupation_ref_id");
				this.rwa = data.GetInt("state");
				this.rwb = data.GetString("end_time");
				this.guardian_uids.Clear();
				foreach (object uid in data.GetArray("guardian_uids"))
				{
					this.guardian_uids.Add(Convert.ToInt64(uid));
				}
			}
		}

		/// <summary>
		/// A guardian of the user out on a mission, and when it is free again.
		/// </summary>
		public sealed class avz
		{
			public long guardian_uid;
			public int mission_ref_id;
			public string rwl;
		}

		/// <summary>
		/// A friend's guardian out on a mission of the user, and when it is back.
		/// </summary>
		public sealed class avy
		{
			public string account_id;
			public string account_type;
			public string rwi;

			/// <summary>
			/// Back from the mission by the server's clock: the team pick may take it again.
			/// </summary>
			public bool canBeUse
			{
				get { return DateTime.Parse(this.rwi) <= GameServerClient.GetInstance().ServerTime; }
			}
		}

		private int opened_region;
		private List<avy> friend_guardians = new List<avy>();
		private int openable_region;
		private List<avx> missions = new List<avx>();
		private Dictionary<long, avz> guardians = new Dictionary<long, avz>();

		/// <summary>
		/// A _user_expedition record.
		/// </summary>
		public void Parse(JsonDic data)
		{
			this.opened_region = data.GetInt("opened_region");
			this.openable_region = data.GetInt("openable_region");
			this.missions.Clear();
			this.guardians.Clear();
			foreach (JsonDic m in data.GetArray("missions"))
			{
				avx mission = new avx();
				mission.Parse(m);
				this.missions.Add(mission);
				foreach (long uid in mission.guardian_uids)
				{
					avz g = new avz();
					g.guardian_uid = uid;
					g.mission_ref_id = mission.rvz;
					g.rwl = mission.rwb;
					this.guardians[uid] = g;
				}
			}
			this.friend_guardians.Clear();
			foreach (JsonDic f in data.GetArray("friend_guardians"))
			{
				avy fg = new avy();
				fg.account_id = f.GetString("account_id");
				fg.account_type = f.GetString("account_type");
				fg.rwi = f.GetString("end_time");
				this.friend_guardians.Add(fg);
			}
			GuardianJobs.rwr().Setup(this.missions);
			this.revision += 1;
		}

		// 열린 지역 (마지막 인덱스)
		public int rvo()
		{
			return this.opened_region;
		}

		// 열 수 있는 지역 (마지막 인덱스)
		public int rvp()
		{
			return this.openable_region;
		}

		public List<avx> tkh()
		{
			return this.missions;
		}

		/// <summary>
		/// The guardian's mission, null when it is not out.
		/// </summary>
		public avz rvr(long guardian_uid)
		{
			avz g = null;
			this.guardians.TryGetValue(guardian_uid, out g);
			return g;
		}

		/// <summary>
		/// The friend's guardian on a mission of the user, null when none is.
		/// </summary>
		public avy rvr(string account_id, string account_type)
		{
			return this.friend_guardians.Find(f => f.account_id == account_id && f.account_type == account_type);
		}

		public avx FindMission(int mission_ref_id)
		{
			return this.missions.Find(m => m.rvz == mission_ref_id);
		}
	}
}
