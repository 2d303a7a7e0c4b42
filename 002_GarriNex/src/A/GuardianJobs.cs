using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// What the user's guardians are out doing (training sip: the kind of job, PlayerCharacter.EnumTrainingSip,
	/// and the job's ref id), as the last expedition record gave it.
	/// </summary>
	public sealed class GuardianJobs
	{
		public sealed class GuardianJob
		{
			public long guardian_uid;		// guardian uid
			public int sip;
			public int ref_id;
		}

		private List<GuardianJob> jobs = new List<GuardianJob>();

		public static GuardianJobs GetInstance()
		{
			return GameServerClient.GetInstance().GetSession().GetGuardianJobs();
		}

		public void Setup(List<GuardianExpedition.ExpeditionMission> missions)
		{
			this.jobs.Clear();
			foreach (GuardianExpedition.ExpeditionMission mission in missions)
			{
				foreach (long uid in mission.guardian_uids)
				{
					GuardianJob job = new GuardianJob();
					job.guardian_uid = uid;
					job.sip = (int)PlayerCharacter.EnumTrainingSip.EXPEDITION;
					job.ref_id = mission.mission_ref_id;
					this.jobs.Add(job);
				}
			}
		}

		/// <summary>
		/// The guardian's job, null when it has none.
		/// </summary>
		public GuardianJob FindJob(long guardian_uid)
		{
			return this.jobs.Find(j => j.guardian_uid == guardian_uid);
		}

		public List<GuardianJob> FindJobs(int sip, int ref_id)
		{
			return this.jobs.FindAll(j => j.sip == sip && j.ref_id == ref_id);
		}
	}
}
