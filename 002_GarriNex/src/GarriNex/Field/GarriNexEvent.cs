using A;
using GarriNex.SandBox;

namespace GarriNex.Field
{
	/// <summary>
	/// The field's analytics events, each written by GA_GarriNexEvent.
	/// </summary>
	public static class GarriNexEvent
	{
		public static void OnStageFinished(OfflineGameMode mode, RefMap.RefMap_Record map, string result)
		{
			PlayerCharacter pc = GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			GA_GarriNexEvent.WriteEvent_StageFinished(ToBattleType(mode), map.season_id, map.floor, map.stage, pc != null ? pc.GetLevel() : 0, result);
		}

		/// <summary>
		/// Gold earned: in a battle, the field's (its mode and map); else the contents' of that
		/// name.
		/// </summary>
		public static void OnGoldChanged(ContentsType contents_type, string name, int gold)
		{
			if (contents_type == ContentsType.Battle)
			{
				RefMap.RefMap_Record map = FieldControl.instance.GetRefMap();
				GA_GarriNexEvent.WriteEvent_Economy_GetGold_InBattle(ToBattleType(FieldControl.instance.GetBattleMode()), map.season_id, map.floor, map.stage, gold);
			}
			else
			{
				GA_GarriNexEvent.WriteEvent_Economy_GetGold_InContents(contents_type, name, gold);
			}
		}

		/// <summary>
		/// The guardians taken into a PVP battle.
		/// </summary>
		public static void OnPvpStarted_GuardianUsage(int season, Guardian[] guardians)
		{
			GA_GarriNexEvent.WriteEvent_atBattleALL(System.Array.FindAll(guardians, g => g != null));
		}

		/// <summary>
		/// The active skills taken into a PVP battle, one event each.
		/// </summary>
		public static void OnPvpStarted_ActiveSkillUsage(int season, Skill[] skills)
		{
			foreach (Skill s in skills)
			{
				if (s != null)
				{
					GA.API.Design.NewEvent(string.Format("Skill:atPvP:Season{0}:{1}", season, RefGameText.GetName(s.ref_id)));
				}
			}
		}

		public static void OnRubyChanged(ContentsType contents_type, string name, int ruby)
		{
			GA_GarriNexEvent.WriteEvent_Economy_GetRuby_InContents(contents_type, name, ruby);
		}

		/// <summary>
		/// A guardian enchanted, with the grade it reached.
		/// </summary>
		public static void OnGuardianEnchanted(Guardian g)
		{
			GA.API.Design.NewEvent("Guardian:Enchanted:" + g.GetEnName(), g.enchant_grade);
		}

		static BattleType ToBattleType(OfflineGameMode mode)
		{
			switch (mode)
			{
				case OfflineGameMode.Raid: return BattleType.Raid;
				case OfflineGameMode.Challenge: return BattleType.Challenge;
				default: return BattleType.Regular;
			}
		}
	}
}
