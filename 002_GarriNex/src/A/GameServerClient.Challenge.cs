using System.Collections;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// Entering the challenge mode's map (the first step of its battle: the session's battle becomes
	/// the challenge on that map, the character with its deck against the boss) and its ranking pages.
	/// </summary>
	public sealed partial class GameServerClient
	{
		public IEnumerator EnterChallengeMap(RefMap.RefMap_Record map, JsonDic result)
		{
			yield return this.StartChallengeStep1(this.session.GetChallengeMode().GetChallengeModeRefId(), result);
			// The battle the field opens is the challenge on its map.
			if ("ok" == result.GetString("result"))
			{
				this.session.raid_context = null;
				this.session.GetBattleContext().game_mode = OfflineGameMode.Challenge;
				this.session.GetBattleContext().map = map;
				// The boss from the server's answer; the player's side: the character with the deck of its slot set 1.
				this.session.SetFieldInfo(null, result.GetArray("_field_monster_info"), null);
				this.session.GetBattleContext().battle_record.Begin(this.SlotSetOneSide(), null);
			}
		}

		/// <summary>
		/// The player's side of a challenge or a raid: the character with the deck of its slot set 1.
		/// </summary>
		BattleSide SlotSetOneSide()
		{
			return new BattleSide(this.session.GetCurrentCharacter(), new System.Collections.Generic.List<Guardian>(GarriNex.GuardianManager.instance.GetGuardiansBySlot(this.session.GetCurrentCharacter().GetSlotSets().GetGuardianSlot(1).ToArray())));
		}

		// 챌린지 랭킹 페이지
		public IEnumerator GetChallengeRankingPage(int challenge_mode_ref_id, int page, JsonDic result)
		{
			return this.GetChallengeRanking(challenge_mode_ref_id, page, result);
		}

		/// <summary>
		/// A challenge ranker's battle record kept for its replay (load_challenge_replay_req).
		/// </summary>
		public IEnumerator LoadChallengeReplay(long replay_uid, JsonDic result)
		{
			JsonDic request = new JsonDic();
			request.Add("replay_uid", replay_uid);
			yield return this.SendRequest("load_challenge_replay_req", request, result);
		}
	}
}
