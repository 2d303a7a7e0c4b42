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
			public const ContentsOpen.Contents ALL_DUNGEON = ContentsOpen.Contents.ALL_DUNGEON;
			public const ContentsOpen.Contents LAND_SILENCE = ContentsOpen.Contents.LAND_SILENCE;
			public const ContentsOpen.Contents LAND_SHADOW = ContentsOpen.Contents.LAND_SHADOW;
			public const ContentsOpen.Contents LAND_SHADOW_PREVIEW = ContentsOpen.Contents.LAND_SHADOW_PREVIEW;
		}

		/// <summary>
		/// The same contents as the old event menu's tutorial check points name them.
		/// </summary>
		public static class CheckPoints
		{
			public const ContentsOpen.Contents GET_THE_SCRET_KEY = ContentsOpen.Contents.ALL_DUNGEON;
			public const ContentsOpen.Contents LEARN_HOW_START_DUNGEON = ContentsOpen.Contents.LAND_SILENCE;
			public const ContentsOpen.Contents GET_LEGENDARY_HERO = ContentsOpen.Contents.LAND_SHADOW;
			public const ContentsOpen.Contents HOW_TO_DESTROY_INVASION = ContentsOpen.Contents.LAND_SHADOW_PREVIEW;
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

		public bool Cons_Unlock(ContentsOpen.Contents check_point)
		{
			return IsOpenMovieCondition(check_point);
		}

		public bool IsOpenMovieCondition(ContentsOpen.Contents movie_type)
		{
			return ContentsOpen.GetInstance().IsOpen(movie_type);
		}
	}
}
