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
		public GuardianRow GetGuardianByEvolutionGroup(int evolution_group, int grade)
		{
			RefGuardian.RefGuardian_Record record = RefGuardian.GetInstance().GetGuardianByEvolutionGroup(evolution_group, grade);
			if (record == null)
			{
				return null;
			}
			return new GuardianRow(record);
		}

		/// <summary>
		/// The guardian row of the ref id; null when the table has none.
		/// </summary>
		public static GuardianRow GetGuardian(int ref_id)
		{
			RefGuardian.RefGuardian_Record record = RefGuardian.GetGuardian(ref_id);
			if (record == null)
			{
				return null;
			}
			return new GuardianRow(record);
		}

		/// <summary>
		/// One guardian row: ref id (ref_id), icon (icon_asset), grade (grade), type group (guardian_group), class (guardian_class)
		/// and its three skills (skill_ref_1, skill_ref_2, skill_ref_3).
		/// </summary>
		public sealed class GuardianRow
		{
			private readonly RefGuardian.RefGuardian_Record record;

			public GuardianRow(RefGuardian.RefGuardian_Record record)
			{
				this.record = record;
			}

			public int ref_id
			{
				get { return this.record.ref_id; }
			}

			public string icon_asset
			{
				get { return this.record.icon_asset; }
			}

			public int grade
			{
				get { return this.record.grade; }
			}

			public int guardian_group
			{
				get { return this.record.guardian_group; }
			}

			public int guardian_class
			{
				get { return this.record.Class; }
			}

			public int skill_ref_1
			{
				get { return this.record.skill_ref_1; }
			}

			public int skill_ref_2
			{
				get { return this.record.skill_ref_2; }
			}

			public int skill_ref_3
			{
				get { return this.record.skill_ref_3; }
			}
		}
	}
}
