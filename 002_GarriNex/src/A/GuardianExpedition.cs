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
		public sealed class ExpeditionMission
		{
			public enum State
			{
				ready = 1,
				running = 2,
				completed = 3,
				occupied = 4,
			}

			public int mission_ref_id;			// mission ref id
			public int region_index;			// region index
			public int occupation_ref_id;			// occupation ref id
			public int state;			// State
			public string end_time;		// 끝나는 시간 (utc)
			public List<long> guardian_uids = new List<long>();

			public void Parse(JsonDic data)
			{
				this.mission_ref_id = data.GetInt("mission_ref_id");
				this.region_index = data.GetInt("region_index");
				this.occupation_ref_id = data.GetInt("occupation_ref_id");
				this.state = data.GetInt("state");
				this.end_time = data.GetString("end_time");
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
		public sealed class GuardianOnMission
		{
			public long guardian_uid;
			public int mission_ref_id;
			public string end_time;
		}

		/// <summary>
		/// A friend's guardian out on a mission of the user, and when it is back.
		/// </summary>
		public sealed class FriendGuardianOnMission
		{
			public string account_id;
			public string account_type;
			public string end_time;

			/// <summary>
			/// Back from the mission by the server's clock: the team pick may take it again.
			/// </summary>
			public bool canBeUse
			{
				get { return DateTime.Parse(this.end_time) <= GameServerClient.GetInstance().ServerTime; }
			}
		}

		private int opened_region;
		private List<FriendGuardianOnMission> friend_guardians = new List<FriendGuardianOnMission>();
		private int openable_region;
		private List<ExpeditionMission> missions = new List<ExpeditionMission>();
		private Dictionary<long, GuardianOnMission> guardians = new Dictionary<long, GuardianOnMission>();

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
				ExpeditionMission mission = new ExpeditionMission();
				mission.Parse(m);
				this.missions.Add(mission);
				foreach (long uid in mission.guardian_uids)
				{
					GuardianOnMission g = new GuardianOnMission();
					g.guardian_uid = uid;
					g.mission_ref_id = mission.mission_ref_id;
					g.end_time = mission.end_time;
					this.guardians[uid] = g;
				}
			}
			this.friend_guardians.Clear();
			foreach (JsonDic f in data.GetArray("friend_guardians"))
			{
				FriendGuardianOnMission fg = new FriendGuardianOnMission();
				fg.account_id = f.GetString("account_id");
				fg.account_type = f.GetString("account_type");
				fg.end_time = f.GetString("end_time");
				this.friend_guardians.Add(fg);
			}
			GuardianJobs.GetInstance().Setup(this.missions);
			this.revision += 1;
		}

		// 열린 지역 (마지막 인덱스)
		public int GetOpenedRegion()
		{
			return this.opened_region;
		}

		// 열 수 있는 지역 (마지막 인덱스)
		public int GetOpenableRegion()
		{
			return this.openable_region;
		}

		public List<ExpeditionMission> GetMissions()
		{
			return this.missions;
		}

		/// <summary>
		/// The guardian's mission, null when it is not out.
		/// </summary>
		public GuardianOnMission FindGuardianOnMission(long guardian_uid)
		{
			GuardianOnMission g = null;
			this.guardians.TryGetValue(guardian_uid, out g);
			return g;
		}

		/// <summary>
		/// The friend's guardian on a mission of the user, null when none is.
		/// </summary>
		public FriendGuardianOnMission FindFriendGuardianOnMission(string account_id, string account_type)
		{
			return this.friend_guardians.Find(f => f.account_id == account_id && f.account_type == account_type);
		}

		public ExpeditionMission FindMission(int mission_ref_id)
		{
			return this.missions.Find(m => m.mission_ref_id == mission_ref_id);
		}
	}
}
