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
			public const ContentsOpen.avs INTERNAL_BUILDING = ContentsOpen.avs.INTERNAL_BUILDING;
			public const ContentsOpen.avs RIVAL_BUCKETS = ContentsOpen.avs.RIVAL_BUCKETS;
			public const ContentsOpen.avs STAGE_PVP = ContentsOpen.avs.STAGE_PVP;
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

		public bool IsCompleted_Part2_Dungeon(ContentsOpen.avs step)
		{
			return ContentsOpen.rtd().rte(step);
		}
	}
}
