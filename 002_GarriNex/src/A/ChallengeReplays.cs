namespace A
{
	/// <summary>
	/// The challenge rankers' replays: a ranker's battle can be watched again when the server kept
	/// its record (a replay uid above 0; ChallengeRanker.GetReplayUid()).
	/// </summary>
	public static class ChallengeReplays
	{
		public static bool HasReplay(long replay_uid)
		{
			return replay_uid > 0;
		}
	}
}
