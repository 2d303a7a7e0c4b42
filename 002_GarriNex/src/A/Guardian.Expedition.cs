using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The guardian as the expedition names it: a copy from its record (ToRecord), the exp ratio within
	/// its level (GetExpProgress), and the notice for a guardian busy with a job.
	/// </summary>
	public sealed partial class Guardian
	{
		public Guardian()
		{
		}

		public Guardian(JsonDic record)
		{
			Parse(record);
		}

		/// <summary>
		/// The guardian's record, as a _guardians record gives it (numbers as the JSON reader keeps them).
		/// </summary>
		public JsonDic ToRecord()
		{
			JsonDic record = new JsonDic();
			record.Add("guardian_uid", (double)this.guardian_uid);
			record.Add("ref_id", (double)this.ref_id);
			record.Add("level", (double)this.level);
			record.Add("enchant", (double)this.enchant);
			record.Add("exp", (double)this.exp);
			return record;
		}

		public float GetExpProgress()
		{
			return GetExpRatio();
		}

		/// <summary>
		/// The notice for a guardian out on a job (GuardianJobs.FindJob).
		/// </summary>
		public static string GetOnJobNotice(GuardianJobs.GuardianJob job)
		{
			return TelteLor.UI.MultiLangTable.GetString("WARNING_GUARDIAN_ON_EXPEDITION");
		}
	}
}
