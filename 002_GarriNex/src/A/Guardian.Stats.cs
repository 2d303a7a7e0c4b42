namespace A
{
	/// <summary>
	/// The guardian's figures as the evolution board shows them: deck cost, attack and shield
	/// without and with the enchantment, critical rate and damage, evolution group.
	/// </summary>
	public sealed partial class Guardian
	{
		// 덱 코스트
		public int GetDeckCost()
		{
			return GetRefRecord().cost;
		}

		// 강화 없는 공격력
		public int GetAttackWithoutEnchant()
		{
			return GetAttack() - GetAttackFromEnchant();
		}

		// 강화로 더한 공격력
		public int GetAttackFromEnchant()
		{
			return GetAttack() - (8 + 4 * level);
		}

		// 강화 없는 실드 (RefreshBattleStats: 최대 HP의 절반)
		public int GetShieldWithoutEnchant()
		{
			return (50 + 20 * level) / 2;
		}

		// 강화로 더한 실드
		public int GetShieldFromEnchant()
		{
			return (50 + 20 * level + 30 * enchant) / 2 - GetShieldWithoutEnchant();
		}

		/// <summary>
		/// The critical chance in percent.
		/// </summary>
		public float __n70e34c863b2cd26829ca7eaf()
		{
			return GetCritical();
		}

		/// <summary>
		/// A critical adds half the blow's damage (BattleCalculator), in percent.
		/// </summary>
		public float __n7a53cc5deb60512f3dacacc7()
		{
			return 50f;
		}

		// 진화 그룹
		public int GetEvolutionGroupId()
		{
			return GetEvolveGroup();
		}
	}
}
