using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The challenge mode ranking the user is looking at (GameSession.GetChallengeRanking()): its page and the page's
	/// rankers.
	/// </summary>
	public sealed class ChallengeRanking
	{
		public int page;

		private List<ChallengeRanker> rankers = new List<ChallengeRanker>();

		public void SetPage(int page)
		{
			this.page = page;
		}

		public List<ChallengeRanker> GetRankers()
		{
			return this.rankers;
		}

		public void ParseRankers(JsonDic rankers)
		{
			this.rankers = new List<ChallengeRanker>();
			foreach (JsonDic ranker in rankers.GetArray("list"))
			{
				this.rankers.Add(new ChallengeRanker(ranker));
			}
		}
	}
}
