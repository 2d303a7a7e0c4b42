namespace GarriNex.SandBox
{
	/// <summary>
	/// The guardian table (RefGuardian) under the name the friend invitation rewards read.
	/// </summary>
	public static class GuardianTable
	{
		public class GuardianData
		{
			RefGuardian.RefGuardian_Record record;

			public GuardianData(RefGuardian.RefGuardian_Record record)
			{
				this.record = record;
			}

			public string img_url { get { return record.icon_asset; } }
			public int rarity { get { return record.grade; } }
			public int type { get { return record.element_type; } }
			public int guardian_class { get { return record.class_type; } }
			// 2nd decompiler dialect (GClass176: the event screens)
			public int sec_int_3 { get { return record.grade; } }
		}

		public static GuardianData GetGuardian(int ref_id)
		{
			RefGuardian.RefGuardian_Record record = RefGuardian.GetGuardian(ref_id);
			return record == null ? null : new GuardianData(record);
		}
	}
}
