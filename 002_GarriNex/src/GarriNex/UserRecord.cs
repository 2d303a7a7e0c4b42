using A;

namespace GarriNex
{
	/// <summary>
	/// The user's record of the contents whose opening movie has been earned: the dungeon
	/// contents of A.ContentsOpen, open by the character's level.
	/// </summary>
	public class UserRecord
	{
		public static class OPEN_MOVIE_TYPE
		{
			public const ContentsOpen.avs ALL_DUNGEON = ContentsOpen.avs.ALL_DUNGEON;
			public const ContentsOpen.avs LAND_SILENCE = ContentsOpen.avs.LAND_SILENCE;
			public const ContentsOpen.avs LAND_SHADOW = ContentsOpen.avs.LAND_SHADOW;
			public const ContentsOpen.avs LAND_SHADOW_PREVIEW = ContentsOpen.avs.LAND_SHADOW_PREVIEW;
		}

		/// <summary>
		/// The same contents as the old event menu's tutorial check points name them.
		/// </summary>
		public static class CheckPoints
		{
			public const ContentsOpen.avs GET_THE_SCRET_KEY = ContentsOpen.avs.ALL_DUNGEON;
			public const ContentsOpen.avs LEARN_HOW_START_DUNGEON = ContentsOpen.avs.LAND_SILENCE;
			public const ContentsOpen.avs GET_LEGENDARY_HERO = ContentsOpen.avs.LAND_SHADOW;
			public const ContentsOpen.avs HOW_TO_DESTROY_INVASION = ContentsOpen.avs.LAND_SHADOW_PREVIEW;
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

		public bool Cons_Unlock(ContentsOpen.avs check_point)
		{
			return IsOpenMovieCondition(check_point);
		}

		public bool IsOpenMovieCondition(ContentsOpen.avs movie_type)
		{
			return ContentsOpen.rtd().rte(movie_type);
		}
	}
}
