/*
 * Holds one ranker of the challenge mode ranking, copied once from a JSON dictionary in the
 * constructor and afterwards only read through getters. Each field is read under its own key with
 * the matching typed getter: replay_uid as a long, and rank, best_score, class_type and pc_uid as
 * ints.
 */
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A ranker of the challenge mode ranking page (get_new_challenge_mode_ranking_req).
	/// </summary>
	public sealed class ChallengeRanker
	{
		private int rank;
		private int best_score;
		private string nickname;
		private int class_type;
		private string account_id;
		private string account_type;
		private int pc_uid;
		private long replay_uid;

		/// <summary>
		/// All fields are set here and never changed again, so a fresh ranking answer needs new
		/// objects.
		/// </summary>
		public ChallengeRanker(JsonDic ranker)
		{
			this.rank = ranker.GetInt("rank");
			this.best_score = ranker.GetInt("best_score");
			this.nickname = ranker.GetString("nickname");
			this.class_type = ranker.GetInt("class_type");
			this.account_id = ranker.GetString("account_id");
			this.account_type = ranker.GetString("account_type");
			this.pc_uid = ranker.GetInt("pc_uid");
			this.replay_uid = ranker.GetLong("replay_uid");
		}

		// 순위
		public int GetRank()
		{
			return this.rank;
		}

		// 최고 점수
		public int GetBestScore()
		{
			return this.best_score;
		}

		// 닉네임
		public string GetNickname()
		{
			return this.nickname;
		}

		// 캐릭터 종류 (1부터)
		public int GetClassType()
		{
			return this.class_type;
		}

		// 다시보기 uid (0: 없음)
		public long GetReplayUid()
		{
			return this.replay_uid;
		}

		public string GetAccountId()
		{
			return this.account_id;
		}

		public string GetAccountType()
		{
			return this.account_type;
		}

		public int GetPcUid()
		{
			return this.pc_uid;
		}
	}
}
