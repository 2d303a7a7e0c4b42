// DEV ONLY placeholders for names still being written (branch `field`; removed before landing)
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ===== helper: challenge (challenge mode, raid, intruder) =====
namespace GarriNex.MainUI
{
	public class UI_NewChallenge : MonoBehaviour { public static UI_NewChallenge instance; public int GetCurChallengeID(){return 0;} public void LoadChallengeModInfo(){} public void Hide(){} }
	public class UI_RaidBattle : MonoBehaviour { public static UI_RaidBattle instance; public void Hide(){} }
}
namespace GarriNex.Field
{
	public class UI_BattleResult_Challenge : MonoBehaviour { public void SetRewardInfo(int a,int b,int c,int d,int e,int f,int g,int h,int i,int j,int k,int l,A.agq[] m,A.agq[] n,int o){} }
	public partial class UI_BattleResult { public UI_BattleResult_Challenge result_challenge; }
}
namespace A
{
	public class ChallengeData { public void ift(){} public void ift(string k,int s,int l){} public void ScoreChallengeMode(int a,int b,int c){} public Mission GetMission(int id){return null;} public class Mission { public int mission_target_value, next_floor; } }
	public sealed partial class agv { public ChallengeData GetChallengeData(){return new ChallengeData();} public awl GetCampaignData(){return null;} }
	public static class PhExt2 { public static int GetRemainTurn(this awl a){return 0;} }
	public class axg { public S sjb; public class S { public long rkm; public string rkn; } }
	public sealed partial class agv { public axg stw(){return null;} }
}

// ===== helper: reward (reward image, find feature, shop info) =====

// ===== helper: common (profile, chat, shop category, not-enough-money popup) =====

// ===== helper: skill (the skill slot's names) =====
// ===== end =====
