using A;

namespace GarriNex
{
	/// <summary>
	/// The user's record of the contents whose opening movie has been earned: the dungeon
	/// contents of A.avr, open by the character's level.
	/// </summary>
	public class UserRecord
	{
		public static class OPEN_MOVIE_TYPE
		{
			public const avr.avs ALL_DUNGEON = avr.avs.ALL_DUNGEON;
			public const avr.avs LAND_SILENCE = avr.avs.LAND_SILENCE;
			public const avr.avs LAND_SHADOW = avr.avs.LAND_SHADOW;
			public const avr.avs LAND_SHADOW_PREVIEW = avr.avs.LAND_SHADOW_PREVIEW;
		}

		/// <summary>
		/// The same contents as the old event menu's tutorial check points name them.
		/// </summary>
		public static class CheckPoints
		{
			public const avr.avs GET_THE_SCRET_KEY = avr.avs.ALL_DUNGEON;
			public const avr.avs LEARN_HOW_START_DUNGEON = avr.avs.LAND_SILENCE;
			public const avr.avs GET_LEGENDARY_HERO = avr.avs.LAND_SHADOW;
			public const avr.avs HOW_TO_DESTROY_INVASION = avr.avs.LAND_SHADOW_PREVIEW;
		}

		static UserRecord _instance;
		public static UserRecord instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UserRecord();
				}
				return _instance;
			}
		}

		public static UserRecord GetInstance()
		{
			return instance;
		}

		public bool Cons_Unlock(avr.avs check_point)
		{
			return IsOpenMovieCondition(check_point);
		}

		public bool IsOpenMovieCondition(avr.avs movie_type)
		{
			return avr.rtd().rte(movie_type);
		}
	}
}
