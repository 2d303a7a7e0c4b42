using A;

namespace GarriNex
{
	/// <summary>
	/// The tutorial's progress as the rival and PvP screens ask it: a step of the second part is
	/// completed once its contents are open to the user (A.avr).
	/// </summary>
	public class GD_TUTORIAL_STATE
	{
		public static class TUTORIAL_STEP_PART2_DUNGEON
		{
			public const avr.avs INTERNAL_BUILDING = avr.avs.INTERNAL_BUILDING;
			public const avr.avs RIVAL_BUCKETS = avr.avs.RIVAL_BUCKETS;
			public const avr.avs STAGE_PVP = avr.avs.STAGE_PVP;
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

		public bool IsCompleted_Part2_Dungeon(avr.avs step)
		{
			return avr.rtd().rte(step);
		}
	}
}
