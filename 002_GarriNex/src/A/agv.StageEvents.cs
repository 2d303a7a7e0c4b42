using GarriNex;

namespace A
{
	/// <summary>
	/// The user's event dungeon entries left per map type (the event schedules' and a stage
	/// entry's answers give them).
	/// </summary>
	public sealed partial class agv
	{
		public StageRestraints stage_restraints = new StageRestraints();

		public StageRestraints GetStageRestraints()
		{
			return stage_restraints;
		}
	}
}
