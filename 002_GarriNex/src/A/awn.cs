using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A ranker of the challenge mode ranking page (get_new_challenge_mode_ranking_req).
	/// </summary>
	public sealed class awn
	{
		private int rank;
		private int best_score;
		private string nickname;
		private int class_type;

		public awn(JsonDic ranker)
		{
			this.rank = ranker.GetInt("rank");
			this.best_score = ranker.GetInt("best_score");
			this.nickname = ranker.GetString("nickname");
			this.class_type = ranker.GetInt("class_type");
		}

		// 순위
		public int saa()
		{
			return this.rank;
		}

		// 최고 점수
		public int sab()
		{
			return this.best_score;
		}

		// 닉네임
		public string sac()
		{
			return this.nickname;
		}

		// 캐릭터 종류 (1부터)
		public int sad()
		{
			return this.class_type;
		}
	}
}
