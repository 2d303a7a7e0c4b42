using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// What the user's guardians are out doing (training sip: the kind of job, PlayerCharacter.EnumTrainingSip,
	/// and the job's ref id), as the last expedition record gave it.
	/// </summary>
	public sealed class GuardianJobs
	{
		public sealed class awc
		{
			public long rwu;		// guardian uid
			public int sip;
			public int ref_id;
		}

		private List<awc> jobs = new List<awc>();

		public static GuardianJobs rwr()
		{
			return GameServerClient.GetInstance().GetSession().GetGuardianJobs();
		}

		public void Setup(List<GuardianExpedition.avx> missions)
		{
			this.jobs.Clear();
			foreach (GuardianExpedition.avx mission in missions)
			{
				foreach (long uid in mission.guardian_uids)
				{
					awc job = new awc();
					job.rwu = uid;
					job.sip = (int)PlayerCharacter.EnumTrainingSip.EXPEDITION;
					job.ref_id = mission.rvz;
					this.jobs.Add(job);
				}
			}
		}

		/// <summary>
		/// The guardian's job, null when it has none.
		/// </summary>
		public awc rws(long guardian_uid)
		{
			return this.jobs.Find(j => j.rwu == guardian_uid);
		}

		public List<awc> rws(int sip, int ref_id)
		{
			return this.jobs.FindAll(j => j.sip == sip && j.ref_id == ref_id);
		}
	}
}
