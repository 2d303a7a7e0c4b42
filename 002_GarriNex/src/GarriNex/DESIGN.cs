namespace GarriNex
{
	/// <summary>
	/// Design constants: the characters' classes (class_type).
	/// </summary>
	public class DESIGN
	{
		public enum TEAM
		{
			KNIGHT = 1,
			SORCERESS = 2,
		}
	}
}
