namespace A
{
	/// <summary>
	/// The guardian as the mail and the packages name it (GuardianItem): a guardian of the table,
	/// not yet the user's.
	/// </summary>
	public sealed partial class Guardian
	{
		public void SetupGuardian(int ref_id, int level, long exp)
		{
			this.guardian_uid = 0;
			this.ref_id = ref_id;
			this.level = level;
			this.exp = exp;
		}

		public static string GetStarIcon(int star_step)
		{
			return GetStarKey(star_step);
		}

		// GuardianGradeInfo (출석 보상 칸)
		public static string GetTexture_Type(int element_type)
		{
			return GetTypeIcon(element_type);
		}

		public static string GetTexture_Star(int star_step)
		{
			return GetStarKey(star_step);
		}
	}
}
