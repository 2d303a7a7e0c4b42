namespace GarriNex.SandBox
{
	/// <summary>
	/// The series elements (a row's element_type): each restrains the next, Star Moon, Moon Sun,
	/// Sun Star.
	/// </summary>
	public enum Element
	{
		None = 0,
		Star = 1,
		Moon = 2,
		Sun = 3,
	}
}
