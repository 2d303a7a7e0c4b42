using System.Collections;
using A;
using TelteLor.MiniJSON;

namespace GarriNex.Field
{
	/// <summary>
	/// The app as the end of battle reaches it: its network is the server client (A.GameServerClient) and
	/// its user data the session.
	/// </summary>
	public class GameApp
	{
		public static readonly GameApp instance = new GameApp();

		public readonly Network network = new Network();

		/// <summary>
		/// The end-of-battle requests, each one of the server client's.
		/// </summary>
		public class Network
		{
			public GameSession GetUserData()
			{
				return GameServerClient.GetInstance().GetSession();
			}

			/// <summary>
			/// The stage is won in turns (quick 1: cleared without a battle).
			/// </summary>
			public IEnumerator CsStageWin(int turns, int quick, JsonDic result)
			{
				return GameServerClient.GetInstance().StageBattleWon(turns, quick, result);
			}

			/// <summary>
			/// The stage ends without a win (given up).
			/// </summary>
			public IEnumerator CsStageEnd(JsonDic result)
			{
				return GameServerClient.GetInstance().StageBattleLost(result);
			}

			public IEnumerator ScChallengeEnd(int score, int boss_level, JsonDic result)
			{
				return GameServerClient.GetInstance().FinishChallengeBattle(score, boss_level, result);
			}

			/// <summary>
			/// The sub quest missions' progress after the battle.
			/// </summary>
			public IEnumerator ScStageRewardByMission(JsonDic result)
			{
				return GameServerClient.GetInstance().load_user_sub_quest_mission_progress_req(1, result);
			}

			/// <summary>
			/// The PVP battle is given up.
			/// </summary>
			public IEnumerator ScPVPSendBattleResult(JsonDic result)
			{
				return GameServerClient.GetInstance().SendRequest("pvp_battle_given_up_req", new JsonDic(), result);
			}

			/// <summary>
			/// What the raid took off the raid monsters' HP and fever gauges.
			/// </summary>
			public IEnumerator CsEndRaidDealDamage(int hp_diff_1, int fever_diff_1, int hp_diff_2, int fever_diff_2, int hp_diff_3, int fever_diff_3, JsonDic result)
			{
				return GameServerClient.GetInstance().EndRaidDealDamage(new int[] { hp_diff_1, hp_diff_2, hp_diff_3 }, new int[] { fever_diff_1, fever_diff_2, fever_diff_3 }, result);
			}
		}
	}
}
