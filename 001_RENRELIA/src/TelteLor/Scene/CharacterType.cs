namespace TelteLor.Scene
{
	public class CharacterType
	{
		/// <summary>
		/// The character classes by their class_type number.
		/// </summary>
		public enum Type
		{
			WARRIOR = 1,
			ARCHER = 2,
			SORCERESS = 3,
		}
	}
}
