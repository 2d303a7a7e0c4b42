namespace GarriNex
{
	/// <summary>
	/// The guild grades; the leader's is the first.
	/// </summary>
	public static class Const_Grade
	{
		public const int GUILD_GRADE_LEADER = 1;
	}
}
