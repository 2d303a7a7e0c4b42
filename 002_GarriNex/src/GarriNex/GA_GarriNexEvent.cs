/*
 * Builds colon-separated event names for acquisition funnel, stage, economy, shop, content, hero,
 * guardian, rune and gem actions and passes them, sometimes with a float value, to
 * GA.API.Design.NewEvent; purchases go to GA.API.Business.NewEvent instead. Every method is static
 * and stands alone except for two shared pieces of state. The funnel writers keep a high-water
 * mark in PlayerPrefs, so a funnel code is sent only when it is higher than any code saved before,
 * across runs. Start_AccessTime and End_AccessTime share begin_time, and each End call measures
 * from the previous Start or End. Most switch-based writers begin with an "Unknown" name and still
 * send it when nothing matches.
 */
using System;
using UnityEngine;
using GuardianInfo = A.Guardian;

namespace GarriNex
{
	public class GA_GarriNexEvent : MonoBehaviour
	{
		/// <summary>
		/// Shared by Start_AccessTime and End_AccessTime. It is 0 until Start_AccessTime first
		/// runs, so an End call before any Start measures from application start.
		/// </summary>
		private static float begin_time;

		private void Start()
		{
		}

		private void Update()
		{
		}

		/// <summary>
		/// Returns true only when the stored mark is strictly below step. The stored mark is 0 when
		/// nothing has been saved. Example: stored 300 and step 302 gives true, but step 300 or 299
		/// gives false. Step 0 never passes on a fresh install, because 0 &lt; 0 is false.
		/// </summary>
		public static bool Check_AcqFunnelStep(int step)
		{
			int @int = UnityEngine.PlayerPrefs.GetInt("GA_AcqFunnelStep", 0);
			return @int < step;
		}

		/// <summary>
		/// Overwrites without comparing. Callers run Check_AcqFunnelStep first, so the stored mark
		/// only grows.
		/// </summary>
		public static void Save_AcqFunnelStep(int step)
		{
			UnityEngine.PlayerPrefs.SetInt("GA_AcqFunnelStep", step);
		}

		public static void WriteEvent_AcqFunnel(FunnelStep step)
		{
			// A main step is coded as its enum value times 100. Step value 3 gives 300 and the
			// name "AcqFunnel:03" followed by the enum name. Its sub-steps 301..399 therefore sort
			// above it and below step 4.
			if (!GA_GarriNexEvent.Check_AcqFunnelStep((int)step * 100))
			{
				return;
			}
			// The mark is saved before the event is sent, so a second call with the same code is
			// suppressed whatever the send does.
			GA_GarriNexEvent.Save_AcqFunnelStep((int)step * 100);
			GA.API.Design.NewEvent("AcqFunnel:" + ((int)step).ToString("D2") + step.ToString());
		}

		public static void WriteEvent_AcqFunnel(FunnelStep step, int sub_step, string sub_name)
		{
			// Sub-step code is step*100 + sub_step. Step 3 with sub_step 5 gives 305 and a name
			// ending ":05" plus sub_name. A sub_step of 100 or more reaches the next step's range:
			// 3 and 100 give 400, the same code as step 4's main event.
			if (!GA_GarriNexEvent.Check_AcqFunnelStep((int)step * 100 + sub_step))
			{
				return;
			}
			GA_GarriNexEvent.Save_AcqFunnelStep((int)step * 100 + sub_step);
			GA.API.Design.NewEvent("AcqFunnel:" + ((int)step).ToString("D2") + step.ToString() + ":" + sub_step.ToString("D2") + sub_name);
		}

		public static void Start_AccessTime()
		{
			GA_GarriNexEvent.begin_time = Time.realtimeSinceStartup;
		}

		public static void End_AccessTime(string step)
		{
			// Elapsed real time in seconds, which unlike scaled game time is not affected by
			// Time.timeScale.
			float num = Time.realtimeSinceStartup - GA_GarriNexEvent.begin_time;
			GA_GarriNexEvent.WriteEvent_Access(step, num);
			// Restarts the clock, so back-to-back End calls time consecutive segments. Start at
			// 10.0, End("A") at 12.5 reports 2.5, then End("B") at 13.0 reports 0.5.
			GA_GarriNexEvent.Start_AccessTime();
		}

		public static void WriteEvent_Access(string step, float time)
		{
			GA.API.Design.NewEvent("Access:" + step, time);
		}

		/// <summary>
		/// Currency and amount depend on the market. USD amounts are the price times 100, and KRW
		/// amounts are the price unscaled. Both are cast to int, which truncates toward zero: a USD
		/// price of 4.5 becomes 450. Markets other than PlayGoogle, AppStore and TStore send
		/// nothing.
		/// </summary>
		public static void WriteEvent_Business(string item_code, int product_ref_id)
		{
			MarketType marketType = AppControl.instance.GetMarketType();
			switch (marketType)
			{
			case MarketType.PlayGoogle:
				// Google Play splits on IsGlobalVersion: the global build reports USD times 100,
				// and any other build reports KRW.
				if (AppControl.instance.IsGlobalVersion())
				{
					GA.API.Business.NewEvent(item_code, "USD", (int)(SandBox.RefPurchaseInfo.GetInstance().GetPrice(product_ref_id) * 100.0));
				}
				else
				{
					GA.API.Business.NewEvent(item_code, "KRW", (int)SandBox.RefPurchaseInfo.GetInstance().GetPrice(product_ref_id));
				}
				break;
			case MarketType.AppStore:
				GA.API.Business.NewEvent(item_code, "USD", (int)(SandBox.RefPurchaseInfo.GetInstance().GetPrice(product_ref_id) * 100.0));
				break;
			default:
				if (marketType == MarketType.TStore)
				{
					GA.API.Business.NewEvent(item_code, "KRW", (int)SandBox.RefPurchaseInfo.GetInstance().GetPrice(product_ref_id));
				}
				break;
			}
		}

		/// <summary>
		/// Regular stages carry the season unpadded and area and stage padded to three digits.
		/// Season 2, area 5, stage 12 gives "StageUsage:Regular:Season2:Area005:Stage012". Event
		/// types carry only the stage, and EventItemBox is labelled SoulStone. Raid and Challenge
		/// carry no numbers. The player level is the value, and types with no case keep
		/// "StageUsage:Unknown..".
		/// </summary>
		public static void WriteEvent_StageUsage(BattleType battle_type, int season, int area, int stage, int player_level)
		{
			string eventName = "StageUsage:Unknown..";
			switch (battle_type)
			{
			case BattleType.Regular:
				eventName = string.Format("StageUsage:Regular:Season{0}:Area{1}:Stage{2}", season, area.ToString("D3"), stage.ToString("D3"));
				break;
			case BattleType.EventGold:
				eventName = string.Format("StageUsage:Event(Gold):Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventItemBox:
				eventName = string.Format("StageUsage:Event(SoulStone):Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventXP:
				eventName = string.Format("StageUsage:Event(XP):Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventTrain:
				eventName = string.Format("StageUsage:Event(Train):Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventAccessory1:
				eventName = string.Format("StageUsage:Event(Accessory1):Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventAccessory2:
				eventName = string.Format("StageUsage:Event(Accessory2):Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventMoon:
				eventName = string.Format("StageUsage:Event(Moon):Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventStar:
				eventName = string.Format("StageUsage:Event(Star):Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventSun:
				eventName = string.Format("StageUsage:Event(Sun):Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.Raid:
				eventName = string.Format("StageUsage:Raid", new object[0]);
				break;
			case BattleType.Challenge:
				eventName = string.Format("StageUsage:Challenge", new object[0]);
				break;
			}
			GA.API.Design.NewEvent(eventName, (float)player_level);
		}

		/// <summary>
		/// Same layout as WriteEvent_StageUsage, but result is spliced straight after "Stage" with
		/// no separator. Result "X" on a raid gives "StageX:Raid", and the fallback becomes
		/// "StageX:Unknown..".
		/// </summary>
		public static void WriteEvent_StageFinished(BattleType battle_type, int season, int area, int stage, int player_level, string result)
		{
			string eventName = string.Format("Stage{0}:Unknown..", result);
			switch (battle_type)
			{
			case BattleType.Regular:
				// An object array is used because string.Format's fixed-argument overloads take at
				// most three values, and this format has four.
				eventName = string.Format("Stage{0}:Regular:Season{1}:Area{2}:Stage{3}", new object[]
				{
					result,
					season,
					area.ToString("D3"),
					stage.ToString("D3")
				});
				break;
			case BattleType.EventGold:
				eventName = string.Format("Stage{0}:Event(Gold):Stage{1}", result, stage.ToString("D3"));
				break;
			case BattleType.EventItemBox:
				eventName = string.Format("Stage{0}:Event(SoulStone):Stage{1}", result, stage.ToString("D3"));
				break;
			case BattleType.EventXP:
				eventName = string.Format("Stage{0}:Event(XP):Stage{1}", result, stage.ToString("D3"));
				break;
			case BattleType.EventTrain:
				eventName = string.Format("Stage{0}:Event(Train):Stage{1}", result, stage.ToString("D3"));
				break;
			case BattleType.EventAccessory1:
				eventName = string.Format("Stage{0}:Event(Accessory1):Stage{1}", result, stage.ToString("D3"));
				break;
			case BattleType.EventAccessory2:
				eventName = string.Format("Stage{0}:Event(Accessory2):Stage{1}", result, stage.ToString("D3"));
				break;
			case BattleType.EventMoon:
				eventName = string.Format("Stage{0}:Event(Moon):Stage{1}", result, stage.ToString("D3"));
				break;
			case BattleType.EventStar:
				eventName = string.Format("Stage{0}:Event(Star):Stage{1}", result, stage.ToString("D3"));
				break;
			case BattleType.EventSun:
				eventName = string.Format("Stage{0}:Event(Sun):Stage{1}", result, stage.ToString("D3"));
				break;
			case BattleType.Raid:
				eventName = string.Format("Stage{0}:Raid", result);
				break;
			case BattleType.Challenge:
				eventName = string.Format("Stage{0}:Challenge", result);
				break;
			}
			GA.API.Design.NewEvent(eventName, (float)player_level);
		}

		/// <summary>
		/// The gold amount is the value; it is a long converted to float, so counts above
		/// 16,777,216 may be rounded. Challenge has no case here, so it keeps the
		/// "Economy:Unknown.. - InBattle" name.
		/// </summary>
		public static void WriteEvent_Economy_GetGold_InBattle(BattleType battle_type, int season, int area, int stage, long gold_count)
		{
			string eventName = "Economy:Unknown.. - InBattle";
			switch (battle_type)
			{
			case BattleType.Regular:
				eventName = string.Format("Economy:Gold:Earn:Battle:Regular:Season{0}:Area{1}:Stage{2}", season, area.ToString("D3"), stage.ToString("D3"));
				break;
			case BattleType.EventGold:
				eventName = string.Format("Economy:Gold:Earn:Battle:Event:Gold:Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventItemBox:
				eventName = string.Format("Economy:Gold:Earn:Battle:Event:SoulStone:Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventXP:
				eventName = string.Format("Economy:Gold:Earn:Battle:Event:XP:Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventTrain:
				eventName = string.Format("Economy:Gold:Earn:Battle:Event:Train:Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventAccessory1:
				eventName = string.Format("Economy:Gold:Earn:Battle:Event:Accessory1:Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventAccessory2:
				eventName = string.Format("Economy:Gold:Earn:Battle:Event:Accessory2:Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventMoon:
				eventName = string.Format("Economy:Gold:Earn:Battle:Event:Moon:Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventStar:
				eventName = string.Format("Economy:Gold:Earn:Battle:Event:Star:Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.EventSun:
				eventName = string.Format("Economy:Gold:Earn:Battle:Event:Sun:Stage{0}", stage.ToString("D3"));
				break;
			case BattleType.Raid:
				eventName = string.Format("Economy:Gold:Earn:Battle:Raid", new object[0]);
				break;
			}
			GA.API.Design.NewEvent(eventName, (float)gold_count);
		}

		/// <summary>
		/// The name argument is appended unchanged after the source category, e.g.
		/// "Economy:Gold:Earn:Quest:" plus name.
		/// </summary>
		public static void WriteEvent_Economy_GetGold_InContents(ContentsType contents_type, string name, long gold_count)
		{
			string eventName = "Economy:Unknown.. - InContents";
			switch (contents_type)
			{
			case ContentsType.Achievement:
				eventName = string.Format("Economy:Gold:Earn:Achi:{0}", name);
				break;
			case ContentsType.Quest:
				eventName = string.Format("Economy:Gold:Earn:Quest:{0}", name);
				break;
			case ContentsType.SoldItem:
				eventName = string.Format("Economy:Gold:Earn:Sold:Item:{0}", name);
				break;
			case ContentsType.SoldGuardian:
				eventName = string.Format("Economy:Gold:Earn:Sold:Guardian:{0}", name);
				break;
			case ContentsType.PostBox:
				eventName = string.Format("Economy:Gold:Earn:PostBox:{0}", name);
				break;
			case ContentsType.SoldRune:
				eventName = string.Format("Economy:Gold:Earn:Sold:Rune:{0}", name);
				break;
			}
			GA.API.Design.NewEvent(eventName, (float)gold_count);
		}

		/// <summary>
		/// Labels differ from the enum names in places: GuardianExceed is reported as Ascend,
		/// EnchantRune as RuneUpgrade, EnhanceGem as GemUpgrade and MakeSocketGem as MakeGem.
		/// </summary>
		public static void WriteEvent_Economy_UseGold(ContentsType contents_type, string name, long gold_count)
		{
			string eventName = "Economy:Unknown.. - UseGold";
			switch (contents_type)
			{
			case ContentsType.EnhanceEquip:
				eventName = string.Format("Economy:Gold:Spend:Enhance:Equip:{0}", name);
				break;
			case ContentsType.EnhanceGuardian:
				eventName = string.Format("Economy:Gold:Spend:Enhance:Guardian:{0}", name);
				break;
			case ContentsType.GuardianExceed:
				eventName = string.Format("Economy:Gold:Spend:Enhance:Ascend:{0}", name);
				break;
			case ContentsType.EnchantRune:
				eventName = string.Format("Economy:Gold:Spend:Enhance:RuneUpgrade:{0}", name);
				break;
			case ContentsType.EnhanceGem:
				eventName = string.Format("Economy:Gold:Spend:Enhance:GemUpgrade:{0}", name);
				break;
			case ContentsType.ChangeOptionGem:
				eventName = string.Format("Economy:Gold:Spend:Enhance:ChangeOptionGem:{0}", name);
				break;
			case ContentsType.MakeSocketGem:
				eventName = string.Format("Economy:Gold:Spend:Enhance:MakeGem:{0}", name);
				break;
			case ContentsType.GuardianEvolution:
				eventName = string.Format("Economy:Gold:Spend:Evolution:Guardian:{0}", name);
				break;
			case ContentsType.GuardianGrowth:
				eventName = string.Format("Economy:Gold:Spend:Growth:Guardian:{0}", name);
				break;
			}
			GA.API.Design.NewEvent(eventName, (float)gold_count);
		}

		public static void WriteEvent_Economy_GetRuby_InContents(ContentsType contents_type, string name, long ruby_count)
		{
			string eventName = "Economy:Unknown.. - GetRuby_Incontents";
			// The nested ifs pick the same three cases a switch would: Achievement, Quest and
			// PostBox. Any other type keeps the fallback name.
			if (contents_type != ContentsType.Achievement)
			{
				if (contents_type != ContentsType.Quest)
				{
					if (contents_type == ContentsType.PostBox)
					{
						eventName = string.Format("Economy:Ruby:Earn:PostBox:{0}", name);
					}
				}
				else
				{
					eventName = string.Format("Economy:Ruby:Earn:Quest:{0}", name);
				}
			}
			else
			{
				eventName = string.Format("Economy:Ruby:Earn:Achi:{0}", name);
			}
			GA.API.Design.NewEvent(eventName, (float)ruby_count);
		}

		public static void WriteEvent_Economy_UseRuby(ContentsType contents_type, string name, long ruby_count)
		{
			// Each matched type maps to a fixed name with no format arguments. The ruby count is
			// the value.
			string eventName = "Economy:Unknown.. - UseRuby";
			switch (contents_type)
			{
			case ContentsType.CashSummon:
				eventName = string.Format("Economy:Ruby:Spend:CashSummon", new object[0]);
				break;
			case ContentsType.CashSummon_x10:
				eventName = string.Format("Economy:Ruby:Spend:CashSummon_x10", new object[0]);
				break;
			case ContentsType.Speed2x:
				eventName = string.Format("Economy:Ruby:Spend:Speed2x", new object[0]);
				break;
			case ContentsType.ExpandInven:
				eventName = string.Format("Economy:Ruby:Spend:ExpandInven", new object[0]);
				break;
			case ContentsType.ExpandGuardianSlot:
				eventName = string.Format("Economy:Ruby:Spend:ExpandGuardianSlot", new object[0]);
				break;
			case ContentsType.ReuseFriend:
				eventName = string.Format("Economy:Ruby:Spend:ReuseFriend", new object[0]);
				break;
			case ContentsType.Reforge:
				eventName = string.Format("Economy:Ruby:Spend:Reforge", new object[0]);
				break;
			}
			GA.API.Design.NewEvent(eventName, (float)ruby_count);
		}

		public static void WriteEvent_Shop_BuyCashItem(int category, string name, int ruby_count)
		{
			string eventName = "Shop:Unknown...";
			// Category codes 1 to 4 map to Ruby, Gold, Package and Energy. Other codes send
			// "Shop:Unknown...".
			switch (category)
			{
			case 1:
				eventName = string.Format("Shop:Ruby:{0}", name);
				break;
			case 2:
				eventName = string.Format("Shop:Gold:{0}", name);
				break;
			case 3:
				eventName = string.Format("Shop:Package:{0}", name);
				break;
			case 4:
				eventName = string.Format("Shop:Energy:{0}", name);
				break;
			}
			GA.API.Design.NewEvent(eventName, (float)ruby_count);
		}

		public static void WriteEvent_CompleteContent(byte content_type, string name)
		{
			string eventName = "Content:Unknown...";
			// Code 1 reports a quest and code 2 an achievement. No value is attached.
			byte b = content_type;
			if (b != 1)
			{
				if (b == 2)
				{
					eventName = string.Format("Content:Achi:{0}", name);
				}
			}
			else
			{
				eventName = string.Format("Content:Quest:{0}", name);
			}
			GA.API.Design.NewEvent(eventName);
		}

		/// <summary>
		/// Sends two events per call, one for where the guardian came from and one for its type (1
		/// Star, 2 Moon, 3 Sun). A Gacha_Cash source also sends a counter event first, giving
		/// three.
		/// </summary>
		public static void WriteEvent_ObtainedGuardian(string name, int guardian_type, ObtainedWhere where)
		{
			string eventName = "Guardian:Unknown...";
			switch (where)
			{
			case ObtainedWhere.GuardianStone:
				eventName = string.Format("Guardian:Obtained:Who:{0}:Where:{1}", name, "GuardianStone");
				break;
			case ObtainedWhere.Gacha_Friend:
				eventName = string.Format("Guardian:Obtained:Who:{0}:Where:{1}", name, "Gacha_Friend");
				break;
			case ObtainedWhere.Gacha_Cash:
				GA.API.Design.NewEvent("Guardian:Obtained:Cash_Summon_Count");
				eventName = string.Format("Guardian:Obtained:Who:{0}:Where:{1}", name, "Gacha_Cash");
				break;
			case ObtainedWhere.Achi:
				// The label is spelled "Achivement" here, so events from this source carry that
				// exact text.
				eventName = string.Format("Guardian:Obtained:Who:{0}:Where:{1}", name, "Achivement");
				break;
			case ObtainedWhere.PostBox:
				eventName = string.Format("Guardian:Obtained:Who:{0}:Where:{1}", name, "PostBox");
				break;
			}
			GA.API.Design.NewEvent(eventName);
			// The fallback is reset before the second switch; otherwise an unmatched guardian_type
			// would resend the first event's name.
			eventName = "Guardian:Unknown 2...";
			switch (guardian_type)
			{
			case 1:
				eventName = string.Format("Guardian:Obtained:Type:{0}", "Star");
				break;
			case 2:
				eventName = string.Format("Guardian:Obtained:Type:{0}", "Moon");
				break;
			case 3:
				eventName = string.Format("Guardian:Obtained:Type:{0}", "Sun");
				break;
			}
			GA.API.Design.NewEvent(eventName);
		}

		/// <summary>
		/// Same two-event pattern as WriteEvent_ObtainedGuardian. _Material_Exceed is reported as
		/// Ascend and _Material_Rune as Rune.
		/// </summary>
		public static void WriteEvent_DiscardedGuardian(string guardian_name, int guardian_type, DiscardWhy why)
		{
			string eventName = "Guardian:Unknown 3...";
			switch (why)
			{
			case DiscardWhy._Sold:
				eventName = string.Format("Guardian:Discarded:Who:{0}:Why:{1}", guardian_name, "Sold");
				break;
			case DiscardWhy._Material:
				eventName = string.Format("Guardian:Discarded:Who:{0}:Why:{1}", guardian_name, "Material");
				break;
			case DiscardWhy._Fusion:
				eventName = string.Format("Guardian:Discarded:Who:{0}:Why:{1}", guardian_name, "Fusion");
				break;
			case DiscardWhy._SummonAgain:
				eventName = string.Format("Guardian:Discarded:Who:{0}:Why:{1}", guardian_name, "SummonAgain");
				break;
			case DiscardWhy._Material_Exceed:
				eventName = string.Format("Guardian:Discarded:Who:{0}:Why:{1}", guardian_name, "Ascend");
				break;
			case DiscardWhy._Material_Rune:
				eventName = string.Format("Guardian:Discarded:Who:{0}:Why:{1}", guardian_name, "Rune");
				break;
			}
			GA.API.Design.NewEvent(eventName);
			// Reset so an unmatched type sends "Guardian:Unknown 4..." rather than repeating the
			// reason event.
			eventName = "Guardian:Unknown 4...";
			switch (guardian_type)
			{
			case 1:
				eventName = string.Format("Guardian:Discarded:Type:{0}", "Star");
				break;
			case 2:
				eventName = string.Format("Guardian:Discarded:Type:{0}", "Moon");
				break;
			case 3:
				eventName = string.Format("Guardian:Discarded:Type:{0}", "Sun");
				break;
			}
			GA.API.Design.NewEvent(eventName);
		}

		/// <summary>
		/// A material guardian name takes precedence over a material item name. If both are empty,
		/// only the target is reported. mat_guardian_name must be non-null, because its Length is
		/// read unconditionally.
		/// </summary>
		public static void WriteEvent_EnhancedGuardian(string target_name, string mat_guardian_name, string mat_item_name)
		{
			string text = "Guardian:Enhanced:" + target_name;
			if (mat_guardian_name.Length > 0)
			{
				text += ":WithGuardian:";
				text += mat_guardian_name;
			}
			else if (mat_item_name.Length > 0)
			{
				text += ":WithSoulStone:";
				text += mat_item_name;
			}
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_Evolution(string target_name)
		{
			string text = "Guardian:Evolved:" + target_name;
			GA.API.Design.NewEvent(text);
		}

		/// <summary>
		/// Sends one separate event per guardian; the two names are not joined in a single event.
		/// </summary>
		public static void WriteEvent_FusedGuardian(string guardian_name1, string guardian_name2)
		{
			string text = "Guardian:Fused:" + guardian_name1;
			GA.API.Design.NewEvent(text);
			text = "Guardian:Fused:" + guardian_name2;
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_Synthesized(string guardian_name)
		{
			string text = "Guardian:Combined:" + guardian_name;
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_Hero(byte class_type)
		{
			// Unmatched class codes fall back to a name under the "Guardian:" prefix, not "Hero:".
			string text = "Guardian:Unknown 5...";
			switch (class_type)
			{
			case 1:
				text = "Hero:Created:Warrior";
				break;
			case 2:
				text = "Hero:Created:Archer";
				break;
			case 3:
				text = "Hero:Created:Sorceress";
				break;
			}
			GA.API.Design.NewEvent(text);
		}

		/// <summary>
		/// One event per array element in order. An empty array sends nothing.
		/// </summary>
		public static void WriteEvent_atBattleALL(GuardianInfo[] arr_g)
		{
			foreach (GuardianInfo guardian in arr_g)
			{
				string eventName = "Guardian:atBattle:ALL:" + guardian.GetName();
				GA.API.Design.NewEvent(eventName);
			}
		}

		/// <summary>
		/// Same per-element pattern as WriteEvent_atBattleALL, with the MAX prefix.
		/// </summary>
		public static void WriteEvent_atBattleMAX(GuardianInfo[] arr_g)
		{
			foreach (GuardianInfo guardian in arr_g)
			{
				string eventName = "Guardian:atBattle:MAX:" + guardian.GetName();
				GA.API.Design.NewEvent(eventName);
			}
		}

		/// <summary>
		/// Same per-element pattern, with the PvP win prefix.
		/// </summary>
		public static void WriteEvent_atBattlePvP_Win(GuardianInfo[] arr_g)
		{
			foreach (GuardianInfo guardian in arr_g)
			{
				string eventName = "Guardian:atPvP:Win:" + guardian.GetName();
				GA.API.Design.NewEvent(eventName);
			}
		}

		/// <summary>
		/// Same per-element pattern, with the PvP lose prefix.
		/// </summary>
		public static void WriteEvent_atBattlePvP_Lose(GuardianInfo[] arr_g)
		{
			foreach (GuardianInfo guardian in arr_g)
			{
				string eventName = "Guardian:atPvP:Lose:" + guardian.GetName();
				GA.API.Design.NewEvent(eventName);
			}
		}

		public static void WriteEvent_GarriNex(int new_level, int total_clear_count)
		{
			// The level is padded to three digits, so 7 gives "Hero:GarriNex:New Level007". The
			// total clear count is the value.
			string eventName = string.Format("Hero:GarriNex:New Level{0}", new_level.ToString("D3"));
			GA.API.Design.NewEvent(eventName, (float)total_clear_count);
		}

		public static void WriteEvent_ExceedGuardian(string target_name, string mat_guardian_name)
		{
			string text = "Guardian:Ascended:" + target_name;
			// ":With:" and the material are appended only for a non-empty name. A null name would
			// fail on Length.
			if (mat_guardian_name.Length > 0)
			{
				text += ":With:";
				text += mat_guardian_name;
			}
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_RootRune(string rune_name)
		{
			string text = "Rune:Obtained:" + rune_name;
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_RuneSocket(string target_name, string mat_guardian_name)
		{
			string text = string.Format("Guardian:SocketAdded:{0}:By:{1}", target_name, mat_guardian_name);
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_RuneEnchant(string target_rune, string mat_rune)
		{
			string text = string.Format("Rune:Upgrade:{0}:With:{1}", target_rune, mat_rune);
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_DiscardRune(string old_rune, DiscardWhy why)
		{
			// The name always ends with a colon. An unmatched reason leaves it as e.g.
			// "Rune:Discarded:X:". Case order inside the switch does not matter in C#, so _Replace
			// after default still matches.
			string text = string.Format("Rune:Discarded:{0}:", old_rune);
			switch (why)
			{
			case DiscardWhy._Material:
				text += "Material";
				break;
			default:
				if (why == DiscardWhy._Sold)
				{
					text += "Sold";
				}
				break;
			case DiscardWhy._Replace:
				text += "Replace";
				break;
			}
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_RuneEquip(string target_guardian, string new_rune)
		{
			// The rune comes first and the guardian after "On", the reverse of the parameter
			// order.
			string text = string.Format("Rune:Engraved:{0}:On:{1}", new_rune, target_guardian);
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_DecomposeForSocketGem(string equip_name)
		{
			// The trailing colon is always present, since nothing is appended after the equipment
			// name.
			string text = string.Format("Gem:Decomposed:{0}:", equip_name);
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_EquipGem(string target_equip, string gem_name)
		{
			// The gem comes first and the equipment after "On", the reverse of the parameter
			// order.
			string text = string.Format("Gem:Set:{0}:On:{1}", gem_name, target_equip);
			GA.API.Design.NewEvent(text);
		}

		public static void WriteEvent_MakeGem(string gem_name)
		{
			string text = string.Format("Gem:Make:{0}", gem_name);
			GA.API.Design.NewEvent(text);
		}
	}
}
