using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The guardian as its description names it (Guardian): its figures (Guardian.Stats), its skill of a
	/// slot, its type's name and icon, and whether it can still grow in level or exceed.
	/// </summary>
	public sealed partial class Guardian
	{
		public int GetBaseAttack()
		{
			return GetAttackWithoutEnchant();
		}

		public int GetEnchantAttack()
		{
			return GetAttackFromEnchant();
		}

		public int GetBaseShield()
		{
			return GetShieldWithoutEnchant();
		}

		public int GetEnchantShield()
		{
			return GetShieldFromEnchant();
		}

		public float GetCriticalRate()
		{
			return __n70e34c863b2cd26829ca7eaf();
		}

		public float GetCriticalDamage()
		{
			return __n7a53cc5deb60512f3dacacc7();
		}

		public int GetEvolutionGroup()
		{
			return GetEvolutionGroupId();
		}

		/// <summary>
		/// The skill of slot 1 to 3; null where the guardian has none.
		/// </summary>
		public Skill GetSkillBySlot(int slot)
		{
			return GetSkill(slot);
		}

		public static string GetGuardiantypeString(int guardian_type)
		{
			return TelteLor.UI.MultiLangTable.GetString("GUARDIAN_TYPE_" + guardian_type);
		}

		public static string GetGuardianTypeIcon(int guardian_type)
		{
			return GetTypeIcon(guardian_type);
		}

		/// <summary>
		/// Exp still levels it: below its grade's level cap.
		/// </summary>
		public static bool IsGrowable(Guardian g)
		{
			return g.level < g.GetMaxLevel();
		}

		/// <summary>
		/// A higher grade of its evolution group is left to evolve into: the exceed (past the level
		/// cap) is for the last grade only.
		/// </summary>
		public static bool IsExceedBlocked(Guardian g)
		{
			foreach (RefGuardian.RefGuardian_Record r in RefGuardian.GetInstance()._table_data.Values)
			{
				if (r.evolution_group == g.GetEvolveGroup() && r.grade > g.GetGrade())
					return true;
			}
			return false;
		}
	}
}
