using GarriNex;

namespace A
{
	/// <summary>
	/// The user's event dungeon entries left per map type (the event schedules' and a stage
	/// entry's answers give them).
	/// </summary>
	public sealed partial class GameSession
	{
		public StageRestraints stage_restraints = new StageRestraints();

		public StageRestraints _stage_constraint { get { return stage_restraints; } }

		public StageRestraints GetStageRestraints()
		{
			return stage_restraints;
		}

		// 2nd decompiler dialect (the stage achievement strip): the achievements, a record by id
		public GameSession method_71() { return this; }

		/// <summary>
		/// The user's record of that achievement; null before the server gave one.
		/// </summary>
		public AchievementRecord method_8(int achievement_ref_id)
		{
			TelteLor.MiniJSON.JsonDic data;
			return achievements.TryGetValue(achievement_ref_id, out data) ? new AchievementRecord(data) : null;
		}
	}
}
