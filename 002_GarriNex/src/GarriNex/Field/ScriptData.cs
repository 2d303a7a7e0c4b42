namespace GarriNex.Field
{
	/// <summary>
	/// The battle script's values: how the friend attacks by the map's kind, and the dice shaking
	/// of a battle packet (none in this version).
	/// </summary>
	public class ScriptData
	{
		public static class FriendAttackType
		{
			public const int DEFAULT = 0;
			public const int DEEP_SEA = 1;
			public const int DESERT = 2;
			public const int TIME = 3;
			public const int MONTOWA = 4;
			public const int GIGAN = 5;
		}

		public enum DiceShakingVersion
		{
			NONE,
		}

		public enum DiceShakingContent
		{
			NONE,
		}
	}
}
