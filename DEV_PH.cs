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
namespace GarriNex.MainUI { public class UI_SkillBox : MonoBehaviour { public static UI_SkillBox instance; public bool IsEnchantMode(){return false;} } }
// ===== helper: dd (names other helpers write: the notices and guild buffs h-mi, UI_Rival the rival helper, UI_RaidBattle.Show h-ch) =====
namespace GarriNex.MainUI
{
	public class UI_AffordanceNotification_slot : MonoBehaviour { public enum MoveToDest { character, enchant, skill, sub_quest, summon, guardian_growth_with_elemental } }
	public class UI_Rival : MonoBehaviour { public static UI_Rival instance; public static bool IsShowed(){return false;} public void SetSponsorMessage(string m){} }
	public static class PhRaidExt { public static void Show(this UI_RaidBattle r){} }
	public class UI_AffordanceNotification : MonoBehaviour { static UI_AffordanceNotification i; public static UI_AffordanceNotification instance { get { if (i == null) i = new GameObject("UI_AffordanceNotification").AddComponent<UI_AffordanceNotification>(); return i; } } public Texture[] tx_icons = new Texture[6]; public void SetReservedMove(UI_AffordanceNotification_slot.MoveToDest d, int p){} }
}
namespace GarriNex.SandBox
{
	public enum eGuildBuffType { ReduceEnergyForPlayStage = 1 }
	public class RefGuildBuff { public class RefGuildBuff_Record { public int attr_param1; } }
	public static class PhGuildExt { public static RefGuildBuff.RefGuildBuff_Record GetGuildBuffActiveRef(this Guild g, eGuildBuffType t, int target){return null;} }
}
// ===== end =====
