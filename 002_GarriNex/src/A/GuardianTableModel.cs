using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The guardian table as the client's model reads it: the rows of RefGuardian.
	/// </summary>
	public sealed class GuardianTableModel
	{
		private static GuardianTableModel instance;

		public static GuardianTableModel GetInstance()
		{
			if (instance == null)
			{
				instance = new GuardianTableModel();
			}
			return instance;
		}

		/// <summary>
		/// The guardian of the evolution group at that grade; null when the group has none.
		/// </summary>
		public aui GetGuardianByEvolutionGroup(int evolution_group, int grade)
		{
			RefGuardian.RefGuardian_Record record = RefGuardian.GetInstance().GetGuardianByEvolutionGroup(evolution_group, grade);
			if (record == null)
			{
				return null;
			}
			return new aui(record);
		}

		/// <summary>
		/// The guardian row of the ref id; null when the table has none.
		/// </summary>
		public static aui GetGuardian(int ref_id)
		{
			RefGuardian.RefGuardian_Record record = RefGuardian.GetGuardian(ref_id);
			if (record == null)
			{
				return null;
			}
			return new aui(record);
		}

		/// <summary>
		/// One guardian row: ref id (rgo), icon (rhi), grade (rgr), type group (rgt), class (rgv)
		/// and its three skills (rhe, rhf, rhg).
		/// </summary>
		public sealed class aui
		{
			private readonly RefGuardian.RefGuardian_Record record;

			public aui(RefGuardian.RefGuardian_Record record)
			{
				this.record = record;
			}

			public int rgo
			{
				get { return this.record.ref_id; }
			}

			public string rhi
			{
				get { return this.record.icon_asset; }
			}

			public int rgr
			{
				get { return this.record.grade; }
			}

			public int rgt
			{
				get { return this.record.guardian_group; }
			}

			public int rgv
			{
				get { return this.record.Class; }
			}

			public int rhe
			{
				get { return this.record.skill_ref_1; }
			}

			public int rhf
			{
				get { return this.record.skill_ref_2; }
			}

			public int rhg
			{
				get { return this.record.skill_ref_3; }
			}
		}
	}
}
