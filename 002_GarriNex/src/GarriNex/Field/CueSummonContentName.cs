namespace GarriNex.Field
{
	/// <summary>
	/// The contents a cue summon (a movie before the battle) plays for.
	/// </summary>
	public static class CueSummonContentName
	{
		public const string MOVIE_BATTLE_START = "movie_battle_start";
	}
}
