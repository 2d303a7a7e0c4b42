using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The guardian table as the client's model reads it: the rows of RefGuardian.
	/// </summary>
	public sealed class auh
	{
		private static auh instance;

		public static auh GetInstance()
		{
			if (instance == null)
			{
				instance = new auh();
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
		/// One guardian row: ref id (rgo), icon (rhi), type group (rgt) and class (rgv).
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

			public int rgt
			{
				get { return this.record.guardian_group; }
			}

			public int rgv
			{
				get { return this.record.Class; }
			}
		}
	}
}
