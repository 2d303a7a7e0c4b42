namespace A
{
	/// <summary>
	/// The challenge mode ranking the user is looking at (agv.sug()).
	/// </summary>
	public sealed class ChallengeRanking
	{
		public int page;

		public void saj(int page)
		{
			this.page = page;
		}
	}
}
