using TelteLor.MiniJSON;

namespace DS
{
	/// <summary>
	/// The user's PvP record of the current season, as the server gave it last.
	/// </summary>
	public class UserArenaInfo
	{
		public long ppi_point;
		public int ppi_rank;
		public double ppi_topper;
		public int ppi_win;
		public int ppi_lose;
		public int ppi_successive_score;

		// 보상 계산용
		public int ranking;
		public double toprate;
		public int battle_count;
		public int reward;
		public int first_attack_change;
		public string next_rest_time;
		public int season;
		// 새 PvP 의 리그 (ref id)
		public int league_ref_id;

		// 선공 (1: 내가 먼저 공격한다)
		public int sgb
		{
			get { return first_attack_change; }
		}

		public int scj
		{
			get { return league_ref_id; }
		}

		public void Parse(JsonDic arena)
		{
			ppi_point = arena.GetLong("point");
			ppi_rank = arena.GetInt("rank");
			ppi_topper = arena.GetDouble("top_rate");
			ppi_win = arena.GetInt("win");
			ppi_lose = arena.GetInt("lose");
			ppi_successive_score = arena.GetInt("successive");
			ranking = ppi_rank;
			toprate = ppi_topper;
			battle_count = arena.GetInt("battle_count");
			reward = arena.GetInt("reward");
			first_attack_change = arena.GetInt("first_attack_change");
			next_rest_time = arena.GetString("next_reset_time");
			season = arena.GetInt("season");
			league_ref_id = arena.GetInt("league_ref_id");
		}
	}
}
