using UnityEngine;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// One wave of monsters of a battle (FieldControl.monsters), the formation they stand in and
	/// whether it is the last wave, the one with the boss.
	/// </summary>
	public class Squad
	{
		public FieldMonster[] monsters = new FieldMonster[0];
		public MonsterFormation form;
		public bool is_last;

		/// <summary>
		/// The monster at the formation slot, or null.
		/// </summary>
		public FieldMonster GetMonster(int slot_id)
		{
			foreach (FieldMonster m in monsters)
			{
				if (m != null && m.GetFormSlotId() == slot_id)
				{
					return m;
				}
			}
			return null;
		}

		/// <summary>
		/// The monster showing the battle object, or null.
		/// </summary>
		public FieldMonster GetMonster(BattleMonster info)
		{
			foreach (FieldMonster m in monsters)
			{
				if (m != null && m.GetBattleMonsterInfo() == info)
				{
					return m;
				}
			}
			return null;
		}

		public bool HasBossMob()
		{
			foreach (FieldMonster m in monsters)
			{
				if (m != null && m.GetBattleMonsterInfo().IsBoss())
				{
					return true;
				}
			}
			return false;
		}

		public int GetAliveMonsterCount()
		{
			int count = 0;
			foreach (FieldMonster m in monsters)
			{
				if (m != null && m.IsDead() == false)
				{
					++count;
				}
			}
			return count;
		}
	}
}
