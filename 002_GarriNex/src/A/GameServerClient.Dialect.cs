using System;
using System.Collections;
using TelteLor.MiniJSON;
using UnityEngine;

namespace A
{
	/// <summary>
	/// The client under the names of the second decompiler dialect (GClass163 with its instance
	/// GClass163_0, as UI_DeadV2 and UI_Stage_Achievement read it), and as the deck board names it
	/// (UserContext.Inst().GetAccount(): the session).
	/// </summary>
	public sealed partial class GameServerClient : MonoBehaviour
	{
		public static GameServerClient GClass163_0 { get { return GetInstance(); } }
		public GameSession method_1() { return GetSession(); }
		public DateTime DateTime_0 { get { return ServerTime; } }
		public IEnumerator method_36(JsonDic result) { return ChargeEnergy(result); }
		// 패배: 챌린지는 그 점수로 끝나고, 스테이지는 진다
		public IEnumerator method_156(JsonDic result) { return GetSession().GetBattleContext().game_mode == OfflineGameMode.Challenge ? FinishChallengeBattle(GetSession().GetBattleContext().GetCurrentScore(), GarriNex.Field.FieldControl.instance.GetChallengeMonsterInfo().GetLevel(), result) : StageBattleLost(result); }

		// 덱 보드의 이름 (UserContext): 클라이언트와 그 계정
		public static GameServerClient Inst() { return GetInstance(); }
		public GameSession GetAccount() { return GetSession(); }
	}
}
