using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The guardian as the crystal shop and its sort name it (AttitudeGuardian): a shop's goods made
	/// fresh from a table id, the grade, series, level and class keys, and the class of its
	/// evolution group's first grade (2: a crafted unit).
	/// </summary>
	public sealed partial class Guardian
	{
		public bool is_crystalshop_guardian;

		public void set_fresh(int ref_id, int level, int enchant)
		{
			SetRefLevelEnchant(ref_id, level, enchant);
			++this.revision;
		}

		public int grade
		{
			get { return GetRefRecord().grade; }
		}

		public int series_id
		{
			get { return GetRefRecord().guardian_id; }
		}

		public int guardian_class
		{
			get { return GetRefRecord().Class; }
		}

		public int base_guardian_class
		{
			get
			{
				RefGuardian.RefGuardian_Record first = GetRefRecord();
				foreach (RefGuardian.RefGuardian_Record r in RefGuardian.GetInstance()._table_data.Values)
				{
					if (r.evolution_group == first.evolution_group && r.grade < first.grade)
						first = r;
				}
				return first.Class;
			}
		}
	}
}
