namespace GarriNex.SandBox
{
	/// <summary>
	/// The user's part in the over-power guardian vote: the vote event under way and the votes
	/// left in it, as the server last told.
	/// </summary>
	public class OverPowerGuardianContext
	{
		public int VoteCount;
		public A.afq VoteEvent;
	}
}
