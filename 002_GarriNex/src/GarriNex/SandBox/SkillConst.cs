namespace GarriNex.SandBox
{
	public static class SkillConst
	{
		/// <summary>
		/// The default skill of each PC type, at index type - 1 (1 warrior, 2 wizard).
		/// </summary>
		static readonly int[] default_skills = new int[] { 100001, 200001 };

		public static int[] GetDefaultSkills()
		{
			return default_skills;
		}
	}
}
