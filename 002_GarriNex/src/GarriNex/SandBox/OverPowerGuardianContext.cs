using System.Collections.Generic;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The user's part in the over-power guardian vote: the vote event under way and the votes
	/// left in it, as the server last told, and the evolution groups the last ended vote made
	/// over-power, with its season.
	/// </summary>
	public class OverPowerGuardianContext
	{
		public int VoteCount;
		public A.ScheduledEvent VoteEvent;
		public List<int> OverPowerGroups = new List<int>();
		public int OverPowerSeasonId;

		/// <summary>
		/// The candidate season whose vote made the groups over-power (its options' stat ref).
		/// </summary>
		public RefGuardianOverPowerCandidate.RefGuardianOverPowerCandidate_Record RefOpCandidate
		{
			get { return RefGuardianOverPowerCandidate.GetInstance().Get(OverPowerSeasonId); }
		}

		public bool IsOverPower(int evolution_group)
		{
			return OverPowerGroups.Contains(evolution_group);
		}
	}
}
