using System.Collections.Generic;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// One sequence (wave) of a battle's enemies: its index (from 1) and its monsters.
	/// </summary>
	public class ABX_BattleEnemySequence
	{
		public int index;
		public List<BattleMonster> monsters = new List<BattleMonster>();

		public ABX_BattleEnemySequence(int index, List<BattleMonster> monsters)
		{
			this.index = index;
			this.monsters = monsters;
		}

		/// <summary>
		/// The sequence's first monster.
		/// </summary>
		public BattleMonster GetBattleMonsterInfo(ABY_BattleFieldManager objects)
		{
			return monsters.Count > 0 ? monsters[0] : null;
		}
	}
}
