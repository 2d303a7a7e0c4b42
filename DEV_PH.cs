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
namespace GarriNex.MainUI
{
	public class UI_HSPCGP_RewardImage : MonoBehaviour { public static UI_HSPCGP_RewardImage instance; public void Show(string s){} }
}
namespace GarriNex.Popup { public class UI_Popup_FindFeature { public static UI_Popup_FindFeature instance; public enum FeatureType { RareShop, Expedition, UniqueMonster } public void AddFeature(FeatureType t, int a, string b){} } }
namespace A
{
	public class ShopInfo { public int revision; public long new_package_id; }
	public class ShopData { public Shop GetNewShop(){return null;} public class Shop { public bool isOpend(){return false;} } }
	public sealed partial class atj { public ShopData GetShopData(){return new ShopData();} }
	public sealed partial class agv { public ShopInfo GetShopInfo(){return new ShopInfo();} }
}

// ===== helper: common (profile, chat, shop category, not-enough-money popup) =====
namespace GarriNex.MainUI
{
	public partial class UI_PremiumShop { public enum Category_Type { Gold } }
	public partial class UI_Chat { public void SetScenePos(){} public void ShowLineGroup(bool b){} }
}
namespace GarriNex.Popup { public partial class UI_Popup { public static void Spawn_NotEnoughMoney(string m, GarriNex.MainUI.UI_PremiumShop.Category_Type t){} } }
namespace GarriNex.SNS
{
	public static class SNSLocalUser { public static bool IsValid(){return false;} public static string GetNickname(){return "";} public static string GetProfileImageUrl(){return "";} public static string GetProfileImageFilePath(){return "";} }
	public partial class SNSFriend { public string GetNickname(){return "";} public string GetProfileImageUrl(){return "";} public string GetProfileImageFilePath(){return "";} }
}
namespace A { public sealed partial class atj { public Lv1 GetLv1CharId(){return new Lv1();} public struct Lv1 { public static implicit operator int(Lv1 l){return 1;} public static implicit operator string(Lv1 l){return "";} } public string uid { get { return ""; } } } }

// ===== helper: skill (the skill slot's names) =====
// ===== end =====
