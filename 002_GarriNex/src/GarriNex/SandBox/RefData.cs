/*
 * Loads every design table listed in table_types from a JSON file under Resources/data and hands
 * them out by name. For each table, LoadTable creates the table type by reflection, asks it for
 * one record per row key, and writes each column into the record's public field of the same name
 * through ConvertValue. After all files are read, LoadAll runs two link passes over the loaded
 * tables. LoadAll must run before GetRefTableData, or every lookup returns null. The typed tables'
 * GetInstance methods all go through that lookup on the one shared RefData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The design data: every table, read once from its file under Resources/data/ (an object of
	/// rows, each a row key to an object of column values) and handed out by name.
	/// </summary>
	public class RefData
	{
		/// <summary>
		/// Created on the first GetInstance; it holds no tables until LoadAll runs.
		/// </summary>
		static RefData instance;

		/// <summary>
		/// The tables by name, in load order.
		/// </summary>
		static readonly KeyValuePair<string, Type>[] table_types = new KeyValuePair<string, Type>[]
		{
			new KeyValuePair<string, Type>("ref_constant", typeof(RefConstant)),
			new KeyValuePair<string, Type>("ref_craft", typeof(RefCraft)),
			new KeyValuePair<string, Type>("ref_const", typeof(A.GameConstants)),
			new KeyValuePair<string, Type>("ref_daily_attendance_reward", typeof(RefDailyAttendanceReward)),
			new KeyValuePair<string, Type>("ref_event_attendance", typeof(RefEventAttendance)),
			new KeyValuePair<string, Type>("ref_event_attendance_reward", typeof(RefEventAttendanceReward)),
			new KeyValuePair<string, Type>("ref_event_scheduled", typeof(RefEventScheduled)),
			new KeyValuePair<string, Type>("ref_event_scheduled_week", typeof(RefEventScheduledWeek)),
			new KeyValuePair<string, Type>("ref_stage_trophy", typeof(RefStageTrophy)),
			new KeyValuePair<string, Type>("ref_map_target_guardian", typeof(A.ShardDungeonTargets)),
			new KeyValuePair<string, Type>("ref_battle_group", typeof(A.MapBattleGroups)),
			new KeyValuePair<string, Type>("ref_achievement", typeof(RefAchievement)),
			new KeyValuePair<string, Type>("ref_stage_trophy_achievement", typeof(RefStageTrophyAchievement)),
			new KeyValuePair<string, Type>("ref_decomposition", typeof(RefDecomposition)),
			new KeyValuePair<string, Type>("ref_friend_invitation", typeof(RefFriendInvitation)),
			new KeyValuePair<string, Type>("ref_game_text", typeof(RefGameText)),
			new KeyValuePair<string, Type>("ref_guardian", typeof(RefGuardian)),
			new KeyValuePair<string, Type>("ref_guardian_enchant", typeof(RefGuardianEnchant)),
			new KeyValuePair<string, Type>("ref_guardian_expedition_mission", typeof(RefGuardianExpeditionMission)),
			new KeyValuePair<string, Type>("ref_guardian_expedition_mission_occupation", typeof(RefGuardianExpeditionMissionOccupation)),
			new KeyValuePair<string, Type>("ref_guardian_expedition_mission_reward", typeof(RefGuardianExpeditionMissionReward)),
			new KeyValuePair<string, Type>("ref_guardian_expedition_mission_reward_synopsis", typeof(RefGuardianExpeditionMissionRewardSynopsis)),
			new KeyValuePair<string, Type>("ref_guardian_expedition_region_slot", typeof(RefGuardianExpeditionRegionSlot)),
			new KeyValuePair<string, Type>("ref_guardian_expedition_region", typeof(RefGuardianExpeditionRegion)),
			new KeyValuePair<string, Type>("ref_guardian_grade_info", typeof(RefGuardianGradeInfo)),
			new KeyValuePair<string, Type>("ref_guardian_making_evolving_material", typeof(RefGuardianMakingEvolvingMaterial)),
			new KeyValuePair<string, Type>("ref_guardian_making_soul_stone", typeof(RefGuardianMakingSoulStone)),
			new KeyValuePair<string, Type>("ref_guardian_over_power_candidate", typeof(RefGuardianOverPowerCandidate)),
			new KeyValuePair<string, Type>("ref_guardian_point", typeof(RefGuardianPoint)),
			new KeyValuePair<string, Type>("ref_guardian_point_shop", typeof(RefGuardianPointShop)),
			new KeyValuePair<string, Type>("ref_guardian_recipe", typeof(RefGuardianRecipe)),
			new KeyValuePair<string, Type>("ref_guardian_recipe_material", typeof(RefGuardianRecipeMaterial)),
			new KeyValuePair<string, Type>("ref_guardian_reinforcement_exp", typeof(RefGuardianReinforcementExp)),
			new KeyValuePair<string, Type>("ref_sys_language", typeof(RefSysLanguage)),
			new KeyValuePair<string, Type>("ref_slang", typeof(RefSlang)),
			new KeyValuePair<string, Type>("ref_item", typeof(RefItem)),
			new KeyValuePair<string, Type>("ref_map", typeof(RefMap)),
			new KeyValuePair<string, Type>("ref_map_enter_condition", typeof(RefMapEnterCondition)),
			new KeyValuePair<string, Type>("ref_mercenary_npc_speech", typeof(RefMercenaryNpcSpeech)),
			new KeyValuePair<string, Type>("ref_mercenary_reward", typeof(RefMercenaryReward)),
			new KeyValuePair<string, Type>("ref_mercenary_reward_group", typeof(RefMercenaryRewardGroup)),
			new KeyValuePair<string, Type>("ref_mercenary_reward_group_client", typeof(RefMercenaryRewardGroupClient)),
			new KeyValuePair<string, Type>("ref_new_challenge_mode_weekly_reward", typeof(RefNewChallengeModeWeeklyReward)),
			new KeyValuePair<string, Type>("ref_new_pvp_season_rank_reward", typeof(RefNewPvpSeasonRankReward)),
			new KeyValuePair<string, Type>("ref_pvp_reward", typeof(RefPvpReward)),
			new KeyValuePair<string, Type>("ref_purchase_info", typeof(RefPurchaseInfo)),
			new KeyValuePair<string, Type>("ref_quest_main", typeof(RefQuestMain)),
			new KeyValuePair<string, Type>("ref_quest_reward", typeof(RefQuestReward)),
			new KeyValuePair<string, Type>("ref_quest_sub", typeof(RefQuestSub)),
			new KeyValuePair<string, Type>("ref_rate", typeof(RefRate)),
			new KeyValuePair<string, Type>("ref_rune_grade_info_v1", typeof(RefRuneGradeInfoV1)),
			new KeyValuePair<string, Type>("ref_shop_bundle", typeof(RefShopBundle)),
			new KeyValuePair<string, Type>("ref_shop_package", typeof(RefShopPackage)),
			new KeyValuePair<string, Type>("ref_shop_bundle_product_group", typeof(RefShopBundleProductGroup)),
			new KeyValuePair<string, Type>("ref_shop_bought_condition", typeof(RefShopBoughtCondition)),
			new KeyValuePair<string, Type>("ref_shop_period", typeof(RefShopPeriod)),
			new KeyValuePair<string, Type>("ref_shop_premium", typeof(RefShopPremium)),
			new KeyValuePair<string, Type>("ref_shop_product_group", typeof(RefShopProductGroup)),
			new KeyValuePair<string, Type>("ref_shop_purchase", typeof(RefShopPurchase)),
			new KeyValuePair<string, Type>("ref_shop_purchase_alternative", typeof(RefShopPurchaseAlternative)),
			new KeyValuePair<string, Type>("ref_shop_user_condition", typeof(RefShopUserCondition)),
			new KeyValuePair<string, Type>("ref_skill_active", typeof(RefSkillActive)),
			new KeyValuePair<string, Type>("ref_skill_active_exclusive_sub", typeof(RefSkillActiveExclusiveSub)),
			new KeyValuePair<string, Type>("ref_skill_active_select", typeof(RefSkillActiveSelect)),
			new KeyValuePair<string, Type>("ref_tutorial", typeof(RefTutorial)),
			new KeyValuePair<string, Type>("ref_socket_effect", typeof(RefSocketEffect)),
			new KeyValuePair<string, Type>("ref_skill_active_sub", typeof(RefSkillActiveSub)),
			new KeyValuePair<string, Type>("ref_monster", typeof(RefMonster)),
			new KeyValuePair<string, Type>("ref_base_param", typeof(GarriNex.Field.AMU_BaseParam)),
			new KeyValuePair<string, Type>("ref_user_conf", typeof(GarriNex.Field.user_conf_ptbl)),
			new KeyValuePair<string, Type>("ref_pc_level", typeof(A.PcLevelTable)),
			new KeyValuePair<string, Type>("ref_vip", typeof(RefVip)),
			new KeyValuePair<string, Type>("ref_vip_benefit", typeof(RefVipBenefit)),
			new KeyValuePair<string, Type>("ref_enchant_level_exp", typeof(RefEnchantLevelExp)),
			new KeyValuePair<string, Type>("ref_essence", typeof(RefEssence)),
			new KeyValuePair<string, Type>("ref_goblin_shop_refresh", typeof(RefGoblinShopRefresh)),
			new KeyValuePair<string, Type>("ref_goblin_shop_event_drop", typeof(RefGoblinShopEventDrop)),
			new KeyValuePair<string, Type>("ref_new_pvp_league", typeof(RefNewPvpLeague)),
			new KeyValuePair<string, Type>("ref_guild_buff", typeof(RefGuildBuff)),
			new KeyValuePair<string, Type>("ref_socket_option_change", typeof(RefSocketOptionChange)),
			new KeyValuePair<string, Type>("ref_socket_slot_open_cost", typeof(RefSocketSlotOpenCost)),
		};

		/// <summary>
		/// Holds only the tables that loaded and parsed; failed names are absent.
		/// </summary>
		Dictionary<string, RefDataTable> tables = new Dictionary<string, RefDataTable>();
		/// <summary>
		/// Sums the rows of successfully parsed tables only.
		/// </summary>
		int row_count;
		bool loaded;

		public static RefData GetInstance()
		{
			if(instance == null)
			{
				instance = new RefData();
			}
			return instance;
		}

		/// <summary>
		/// Reads every table the first time; later calls do nothing. A table whose file is missing
		/// or does not parse is logged and left out.
		/// </summary>
		public void LoadAll()
		{
			if(loaded)
			{
				return;
			}
			// Set before the loop, so a second call returns at once, even after a load that threw
			// partway.
			loaded = true;

			foreach(KeyValuePair<string, Type> pair in table_types)
			{
				// Null for a missing or failed table, which is then simply left out of tables.
				RefDataTable table = LoadTable(pair.Key, pair.Value);
				if(table != null)
				{
					tables.Add(pair.Key, table);
				}
			}

			// 모든 테이블이 들어온 뒤에 서로 연결한다.
			foreach(RefDataTable table in tables.Values)
			{
				// All tables finish the first pass before any starts the second, so PostLinkDatas2
				// can rely on every table's first-pass links.
				table.PostLinkDatas();
			}
			foreach(RefDataTable table in tables.Values)
			{
				table.PostLinkDatas2();
			}
		}

		RefDataTable LoadTable(string name, Type type)
		{
			// The path has no extension: Resources.Load finds data/<name> as a TextAsset.
			TextAsset asset = Resources.Load("data/" + name, typeof(TextAsset)) as TextAsset;
			if(asset == null)
			{
				Debug.LogError("no data file for ref table : " + name);
				return null;
			}
			// Anything other than a JSON object at the top level comes out of the as-cast as null.
			JsonDic rows = Json.Deserialize(asset.text) as JsonDic;
			if(rows == null)
			{
				Debug.LogError("ref table is not a json object : " + name);
				return null;
			}

			// A type that is not a RefDataTable throws here, outside the try, so the error leaves
			// LoadAll itself.
			RefDataTable table = (RefDataTable)Activator.CreateInstance(type);
			// Declared outside the try so the catch can name the failing row; it is still null if
			// StartParse threw.
			string key = null;
			try
			{
				table.StartParse();
				foreach(KeyValuePair<string, object> row in rows)
				{
					key = row.Key;
					// The typed tables parse the key themselves (int.Parse, byte.Parse), so a bad
					// or repeated key throws and drops the whole table.
					RefDataRecord record = table.MakeNewRecord(key);
					// Each row value must itself be an object; anything else fails this cast and
					// drops the table.
					foreach(KeyValuePair<string, object> column in (JsonDic)row.Value)
					{
						// Type.GetField(string) matches public fields by exact, case-sensitive
						// name. An unknown column is skipped with a warning, and a field with no
						// column keeps its default.
						FieldInfo field = record.GetType().GetField(column.Key);
						if(field == null)
						{
							Debug.LogWarning(name + " : no column " + column.Key);
							continue;
						}
						// For example, a JSON 7 written into a float field becomes 7f, and a JSON
						// null for an int field throws and drops the table.
						field.SetValue(record, ConvertValue(column.Value, field.FieldType));
					}
				}
			}
			catch(Exception e)
			{
				// One bad row discards the whole table; only the exception's message is logged,
				// with the table name and row key.
				Debug.LogError("ref table " + name + " row " + key + " : " + e.Message);
				return null;
			}
			// Reached only when every row parsed, so failed tables never add to the count.
			row_count += rows.Count;
			return table;
		}

		/// <summary>
		/// A JSON value as the field's type; a secure value (sec_*) gets the plain value through
		/// its explicit cast.
		/// </summary>
		static object ConvertValue(object value, Type type)
		{
			// A type with a public static explicit conversion to itself is filled through it. The
			// JSON value is first converted to that operator's parameter type, recursively, and
			// then cast. If several such operators exist, the first one GetMethods lists is used.
			foreach(MethodInfo cast in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if(cast.Name == "op_Explicit" && cast.ReturnType == type)
				{
					return cast.Invoke(null, new object[] { ConvertValue(value, cast.GetParameters()[0].ParameterType) });
				}
			}
			if(type == typeof(string))
			{
				// Null stays null; other values use invariant formatting, so a number 12 becomes
				// "12" on any device locale.
				return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			// Invariant culture, so "1.5" reads with a dot as the decimal separator whatever the
			// device locale.
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Null, with an error, for a table that is not loaded.
		/// </summary>
		public RefDataTable GetRefTableData(string name)
		{
			RefDataTable table = null;
			// Before LoadAll every name lands here, because tables is still empty.
			if(!tables.TryGetValue(name, out table))
			{
				Debug.LogError("no ref table : " + name);
				return null;
			}
			return table;
		}

		// 공통 결과 (TableSystem.Tables)
		public static RefData Tables
		{
			// Returns the shared instance without loading; LoadAll must still have run.
			get { return GetInstance(); }
		}

		// the character's levels, as the common result reads them
		public Dictionary<string, A.PcLevelTable.PcLevel> player_garrinex
		{
			// ref_pc_level must be loaded: otherwise GetRefTableData returns null and reading
			// dataList throws a NullReferenceException.
			get { return ((A.PcLevelTable)GetRefTableData("ref_pc_level")).dataList; }
		}

		public int GetTableCount()
		{
			// Counts loaded tables only, so a gap from table_types.Length shows how many failed to
			// load.
			return tables.Count;
		}

		public int GetRowCount()
		{
			return row_count;
		}
	}
}
