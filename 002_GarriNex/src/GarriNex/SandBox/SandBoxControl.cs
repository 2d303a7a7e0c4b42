namespace GarriNex.SandBox
{
	/// <summary>
	/// The guardian badges' textures (star, element type, class), as the guardian model names them.
	/// </summary>
	public static class SandBoxControl
	{
		public static string GetStarTexture(int grade)
		{
			return A.Guardian.GetStarResourcePath(grade);
		}

		public static string GetTypeTexture(int element_type)
		{
			return A.Guardian.GetTypeIcon(element_type);
		}

		public static string GetGuardianClassTexture(int guardian_class)
		{
			return A.Guardian.GetClassIcon(guardian_class);
		}
	}
}
