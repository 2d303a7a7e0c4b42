using A;

namespace GarriNex
{
	/// <summary>
	/// The tutorial's progress as the rival and PvP screens ask it: a step of the second part is
	/// completed once its contents are open to the user (A.ContentsOpen).
	/// </summary>
	public class GD_TUTORIAL_STATE
	{
		public static class TUTORIAL_STEP_PART2_DUNGEON
		{
			public const ContentsOpen.Contents INTERNAL_BUILDING = ContentsOpen.Contents.INTERNAL_BUILDING;
			public const ContentsOpen.Contents RIVAL_BUCKETS = ContentsOpen.Contents.RIVAL_BUCKETS;
			public const ContentsOpen.Contents STAGE_PVP = ContentsOpen.Contents.STAGE_PVP;
		}

		static GD_TUTORIAL_STATE _instance;
		public static GD_TUTORIAL_STATE instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GD_TUTORIAL_STATE();
				}
				return _instance;
			}
		}

		public bool IsCompleted_Part2_Dungeon(ContentsOpen.Contents step)
		{
			return ContentsOpen.GetInstance().IsOpen(step);
		}
	}
}
