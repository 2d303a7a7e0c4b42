using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The guardian as the enchant screen names it (GuardianDataInfo): its uid and table id, its
	/// exp within the level (a level takes level * guardian_exp_per_level), the enchant grade and
	/// its capacity, the gold of the next enchant.
	/// </summary>
	public sealed partial class Guardian
	{
		public long exp;

		public long uid
		{
			get { return this.guardian_uid; }
		}

		public long guid
		{
			get { return this.guardian_uid; }
		}

		public int tid
		{
			get { return this.ref_id; }
		}

		public int enchant_grade
		{
			get { return this.enchant; }
		}

		public int enchant_capacity
		{
			get { return GetRefRecord().enchant_capacity; }
		}

		public int max_level
		{
			get { return GetMaxLevel(); }
		}

		public int star_grade
		{
			get { return GetRefRecord().grade; }
		}

		public int pattern
		{
			get { return GetRefRecord().pattern; }
		}

		public int GetStarGrade()
		{
			return GetRefRecord().grade;
		}

		/// <summary>
		/// The guardian's element (its master type).
		/// </summary>
		public int GetMasterType()
		{
			return GetRefRecord().element_type;
		}

		public int GetEvolveGroup()
		{
			return GetRefRecord().evolution_group;
		}

		/// <summary>
		/// The name the analytics events carry.
		/// </summary>
		public string GetEnName()
		{
			return "guardian_" + this.ref_id;
		}

		/// <summary>
		/// A preview guardian of a table id, level and enchant grade (the max level follows the grade).
		/// </summary>
		public void Set(int tid, int level, int max_level, int enchant_grade)
		{
			this.ref_id = tid;
			this.level = level;
			this.enchant = enchant_grade;
			++this.revision;
		}

		public static long GetNeedExp(int level)
		{
			return level * (long)RefConstant.GetInstance().GetDouble("guardian_exp_per_level");
		}

		/// <summary>
		/// How far the exp is into the level, 0 to 1; a guardian at its level cap is full.
		/// </summary>
		public float GetExpRatio()
		{
			if (this.level >= GetMaxLevel())
				return 1f;
			return (float)this.exp / GetNeedExp(this.level);
		}

		/// <summary>
		/// The gold of the next enchant grade; 0 when the table has none.
		/// </summary>
		public int GetEnchantCost()
		{
			RefGuardianEnchant.RefGuardianEnchant_Record r = RefGuardianEnchant.GetInstance().Get(this.enchant + 1);
			return r != null ? r.gold : 0;
		}

		/// <summary>
		/// Adds exp, levelling up while a level's need is reached, up to the level cap.
		/// </summary>
		public static void AppendExp(Guardian g, long gain_exp)
		{
			g.exp += gain_exp;
			int max = g.GetMaxLevel();
			while (g.level < max && g.exp >= GetNeedExp(g.level))
			{
				g.exp -= GetNeedExp(g.level);
				++g.level;
			}
			if (g.level >= max)
				g.exp = 0;
			++g.revision;
		}

		/// <summary>
		/// Whether an enchant grade is left below the capacity.
		/// </summary>
		public static bool CanReinforce(Guardian g)
		{
			return g.enchant_grade < g.enchant_capacity;
		}

		public static string ErrorString(GarriNex.GuardianManager.ErrorInfo error_info)
		{
			return TelteLor.UI.MultiLangTable.GetString(error_info.message_key);
		}

		/// <summary>
		/// All the exp the guardian has had: the needs of the levels below its level and its exp.
		/// </summary>
		public long GetTotalExp()
		{
			long total = this.exp;
			for (int lv = 1; lv < this.level; lv++)
				total += GetNeedExp(lv);
			return total;
		}
	}
}
