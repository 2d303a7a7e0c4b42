using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The challenge's boss as the battle ends: its level decides the reward.
	/// </summary>
	public class ChallengeMonsterInfo
	{
		protected ack monster;

		public ChallengeMonsterInfo(ack monster)
		{
			this.monster = monster;
		}

		public int GetLevel()
		{
			return monster.level;
		}
	}
}
