using A;

namespace GarriNex.Field
{
	/// <summary>
	/// The challenge's boss as the battle ends: its level decides the reward.
	/// </summary>
	public class ChallengeMonsterInfo
	{
		protected BattleMonster monster;

		public ChallengeMonsterInfo(BattleMonster monster)
		{
			this.monster = monster;
		}

		public int GetLevel()
		{
			return monster.level;
		}
	}
}
