using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The user's challenge mode (GameSession.GetChallengeMode(), also GetChallengeData() and GetCampaignData()), over
	/// the challenge info the server gave last: its ref id, its map, the turns a fight of it gives
	/// and the mission of its next grade; and the challenge battle's score and record, kept on the
	/// session's battle (GameSession.GetBattleContext(): its score and its record battle_record, which the finish sends).
	/// </summary>
	public sealed class ChallengeMode
	{
		private GameSession session;

		public ChallengeMode(GameSession session)
		{
			this.session = session;
		}

		private JsonDic challenge_info
		{
			get { return this.session.challenge_info ?? new JsonDic(); }
		}

		// 챌린지 모드 ref id
		public int GetChallengeModeRefId()
		{
			return this.challenge_info.GetInt("challenge_mode_ref_id");
		}

		// 챌린지 맵
		public RefMap.RefMap_Record GetMap()
		{
			return RefMap.GetInstance().GetMap(this.challenge_info.GetInt("map_ref_id"));
		}

		// 한 번의 전투에 주어지는 턴 수
		public int GetTurns()
		{
			return this.challenge_info.GetInt("turns");
		}

		/// <summary>
		/// The turns the challenge's fight gives (GetTurns()).
		/// </summary>
		public int GetRemainTurn()
		{
			return this.GetTurns();
		}

		/// <summary>
		/// A battle begins: no score yet; a challenge starts a new record (a replay keeps the
		/// record it reads).
		/// </summary>
		public void BeginBattle()
		{
			BattleContext battle = this.session.GetBattleContext();
			battle.score = 0;
			if (battle.game_mode == OfflineGameMode.Challenge)
			{
				battle.battle_record.Begin(battle.battle_record.player, null);
			}
		}

		/// <summary>
		/// A monster (its key among the battle objects) came back with this skill at this level:
		/// the record keeps it for the replay, which reads it back (BattleRecord.NextResurrection).
		/// </summary>
		public void RecordResurrection(string monster_key, int skill_ref_id, int level)
		{
			BattleRecord record = this.session.GetBattleContext().battle_record;
			record.resurrections.Add(new MonsterResurrection(skill_ref_id, level));
			record.entries.Add(string.Format("resurrect:{0}:{1}:{2}", monster_key, skill_ref_id, level));
		}

		/// <summary>
		/// A monster is set up in the challenge: its score counts to the battle's score, and the
		/// record keeps its attack, score and HP for the server.
		/// </summary>
		public void ScoreChallengeMode(int attack, int score, int hp)
		{
			BattleContext battle = this.session.GetBattleContext();
			battle.score += score;
			battle.battle_record.entries.Add(string.Format("monster:{0}:{1}:{2}", attack, score, hp));
		}

		/// <summary>
		/// The mission of the challenge mode: the next grade (next_floor) and the best score that
		/// reaches it (mission_target_value); 0 for both past the last grade.
		/// </summary>
		public ChallengeMode.Mission GetMission(int challenge_mode_ref_id)
		{
			ChallengeMode.Mission mission = new ChallengeMode.Mission();
			if (this.GetChallengeModeRefId() == challenge_mode_ref_id)
			{
				mission.next_floor = this.challenge_info.GetInt("next_grade");
				mission.mission_target_value = this.challenge_info.GetInt("next_grade_min_score");
			}
			return mission;
		}

		// 최고 점수
		public long GetBestScore()
		{
			return this.challenge_info.GetLong("best_score");
		}

		// 나의 순위 (0: 순위 없음)
		public int GetRank()
		{
			return this.challenge_info.GetInt("rank");
		}

		/// <summary>
		/// The user's rank as a percentage of the ranked (the top rate).
		/// </summary>
		public double GetTopRate()
		{
			return this.challenge_info.GetDouble("top_rate");
		}

		/// <summary>
		/// The user's record in a challenge mode's ranking (its boss): best score, rank and top
		/// rate; all 0 for a mode the challenge info is not of.
		/// </summary>
		public ChallengeMode.RankRecord GetRankRecord(int challenge_mode_ref_id)
		{
			ChallengeMode.RankRecord grp = new ChallengeMode.RankRecord();
			if (this.GetChallengeModeRefId() == challenge_mode_ref_id)
			{
				grp.best_score = this.GetBestScore();
				grp.rank = this.GetRank();
				grp.top_rate = this.GetTopRate();
			}
			return grp;
		}

		public sealed class Mission
		{
			public int mission_target_value;
			public int next_floor;
		}

		public sealed class RankRecord
		{
			public long best_score;
			public int rank;
			public double top_rate;
		}

		/// <summary>
		/// A band of the weekly ranking rewards (RefNewChallengeModeWeeklyReward), as the reward
		/// rows read it.
		/// </summary>
		public sealed class RankReward
		{
			private RefNewChallengeModeWeeklyReward.RefNewChallengeModeWeeklyReward_Record record;

			public RankReward(RefNewChallengeModeWeeklyReward.RefNewChallengeModeWeeklyReward_Record record)
			{
				this.record = record;
			}

			public int GetRankType() { return this.record.rank_type; }
			public int GetRankMin() { return this.record.rank_min; }
			public int GetRankMax() { return this.record.rank_max; }
			public int GetRewardType() { return this.record.reward_type; }
			public int GetRewardAmount() { return this.record.reward_param1; }
		}
	}
}
