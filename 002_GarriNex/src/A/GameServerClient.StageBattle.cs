using System;
using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;
using UnityEngine;
using GarriNex.SandBox;
using aga = A.OfflineGameMode;

namespace A
{
	public sealed partial class GameServerClient : MonoBehaviour
	{
		// 스테이지 진행 (맵별 트로피)
		public IEnumerator load_user_stage_req(JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return SendRequest("load_user_stage_req", new JsonDic(), response);
			if ("ok" == response.GetString("result"))
			{
				foreach (JsonDic stage in response.GetArray("_user_stage"))
				{
					session.GetStageProgress().SetTrophyCount(stage.GetInt("map_ref_id"), stage.GetInt("trophy_count"));
				}
			}
			result.CopyFrom(response);
		}

		// 스테이지 입장
		public IEnumerator enter_stage_req(int map_ref_id, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid, JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return SendRequest("enter_stage_req", TeamRequest(map_ref_id, team_type, team_member_account_id, team_member_account_type, team_member_uid), response);
			if ("ok" == response.GetString("result"))
			{
				ReadEnterInfo(response);
				session.raid_context = null;
				session.GetBattleContext().game_mode = aga.Normal;
				session.GetBattleContext().map = RefMap.GetInstance().GetMap(map_ref_id);
				session.GetStageRestraints().Parse(response.GetArray("stage_restraints"));
			}
			result.CopyFrom(response);
		}

		// 스테이지 전투 시작
		public IEnumerator start_stage_battle_req(int map_ref_id, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid, JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return SendRequest("start_stage_battle_req", TeamRequest(map_ref_id, team_type, team_member_account_id, team_member_account_type, team_member_uid), response);
			result.CopyFrom(response);
		}

		/// <summary>
		/// Enters the raid. The raid context is made before the request, so it is there (with
		/// the mode) whether or not the server accepts; its map comes with the answer.
		/// </summary>
		public IEnumerator enter_raid_req(aga mode, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid, JsonDic result)
		{
			session.raid_context = new BattleContext();
			session.raid_context.game_mode = mode;
			JsonDic response = new JsonDic();
			yield return SendRequest("enter_raid_req", TeamRequest(0, team_type, team_member_account_id, team_member_account_type, team_member_uid), response);
			if ("ok" == response.GetString("result"))
			{
				ReadEnterInfo(response);
				session.raid_context.map = RefMap.GetInstance().GetMap(response.GetInt("map_ref_id"));
				// The player's side: the character with the deck of its slot set 1, as in a challenge.
				session.raid_context.battle_record.Begin(SlotSetOneSide(), null);
				// The raid monsters as the raid starts (slots 1 to 3): the raid's end measures its damage from them.
				List<BattleMonster> raid_monsters = session.raid_context.GetMonsters(response.GetArray("_field_monster_info"));
				for (int i = 0; i < raid_monsters.Count && i < 3; i++)
				{
					session.raid_context.SetRaidSlot(i + 1, raid_monsters[i]);
				}
			}
			result.CopyFrom(response);
		}

		// 레이드 전투 시작
		public IEnumerator start_raid_battle_req(aga mode, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid, JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return SendRequest("start_raid_battle_req", TeamRequest(0, team_type, team_member_account_id, team_member_account_type, team_member_uid), response);
			result.CopyFrom(response);
		}

		/// <summary>
		/// The stage is won in `turn` turns (quick 1: cleared at once, without a battle). The
		/// character, the gold and the quests take the server's values, the battle the gold it
		/// earned; SetUserGame keeps the before and after values for the result screen.
		/// </summary>
		public IEnumerator StageBattleWon(int turn, int quick, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("turn", turn);
			request.Add("quick", quick);
			yield return SendRequest("stage_battle_won_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				PlayerCharacter character = session.GetCurrentCharacter();
				long previousGold = session.GetGold();
				long previousExp = character.GetExp();
				short previousLevel = character.GetLevel();
				PcStats before = character.GetStats();
				int stat1 = before.attack, stat2 = before.defense, stat3 = before.max_hp, stat4 = before.critical;
				List<object> droppedItems = response.GetArray("dropped_item_list");
				session.SetGold(response.GetLong("user_gold"));
				character.SetExp(response.GetLong("pc_exp"));
				character.SetLevel((short)response.GetInt("pc_level"));
				character.SetHp(response.GetInt("pc_hp"));
				character.SetEnergy(response.GetInt("pc_energy"));
				character.SetPassiveSkillPoint(response.GetInt("pc_passive_skill_point"));
				character.SetLastMapRefIdNormal(session.GetBattleContext().map.ref_id);
				session.GetStageProgress().SetTrophyCount(session.GetBattleContext().map.ref_id, response.GetInt("stage_trophy_count"));
				session.GetBattleContext().gold = session.GetGold() - previousGold;
				session.SetBattleResult(response.GetArray("_user_field_battle_cleared"), droppedItems, null, session.GetGold() - previousGold, previousExp, character.GetExp(), previousLevel, character.GetLevel(), stat1, character.GetStats().attack, stat2, character.GetStats().defense, stat3, character.GetStats().max_hp, stat4, character.GetStats().critical, session.cash, session.GetGold() - previousGold, response.GetArray("_user_guardian_slot"), response.GetArray("_guardians"));
				character.AddDroppedItems(droppedItems);
				// 새 패키지 상품 제안
				if (response.ContainsKey("new_package_id"))
				{
					session.GetShopInfo().SetNewPackage(response.GetLong("new_package_id"));
				}
				session.GetStageIntruder().Parse(response.GetDic("_user_intruder"));
				session.UpdateAchievements(response.GetArray("_user_achievement"));
				session.GetQuestMain().Parse(response.GetArray("_user_quest_main"));
				session.GetSubQuestMission().ParseMissions(response.GetArray("_user_sub_quest_mission"));
				session.GetSubQuestTrain().ParseTrainQuests(response.GetArray("_user_sub_train_quest"));
				session.GetSubQuestTrain().ParseDaily(response.GetDic("_user_sub_train_quest_daily"));
				session.SetUserGame(response.GetDic("_user_game"));
			}
			result.CopyFrom(response);
		}

		// 스테이지 패배
		public IEnumerator StageBattleLost(JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return SendRequest("stage_battle_lost_req", new JsonDic(), response);
			result.CopyFrom(response);
		}

		/// <summary>
		/// The energy come back with time is counted in (charge_energy_req): "ok" when some came
		/// back, "not yet" when none did; charge_result holds the character's energy.
		/// </summary>
		public IEnumerator ChargeEnergy(JsonDic result)
		{
			JsonDic request = new JsonDic();
			request.Add("pc_uid", session.GetCurrentCharacter().GetPcUid());
			JsonDic response = new JsonDic();
			yield return SendRequest("charge_energy_req", request, response);
			if (response.GetString("result") == "ok" || response.GetString("result") == "not yet")
			{
				JsonDic charge = response.GetDic("charge_result");
				session.GetCurrentCharacter().SetEnergy(charge.GetInt("energy"));
				session.GetCurrentCharacter().SetLastEnergyChargedTime(DateTime.Parse(charge.GetString("last_energy_charged_time")));
			}
			result.CopyFrom(response);
		}

		JsonDic TeamRequest(int map_ref_id, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid)
		{
			JsonDic request = new JsonDic();
			request.Add("pc_uid", session.GetCurrentCharacter().GetPcUid());
			request.Add("map_ref_id", map_ref_id);
			request.Add("team_type", team_type);
			request.Add("team_member_account_id", team_member_account_id);
			request.Add("team_member_account_type", team_member_account_type);
			request.Add("team_member_uid", team_member_uid);
			return request;
		}

		/// <summary>
		/// What entering a map changed: the character's energy and rp, the friendship points,
		/// the map's monsters and the team.
		/// </summary>
		void ReadEnterInfo(JsonDic response)
		{
			PlayerCharacter character = session.GetCurrentCharacter();
			JsonDic energyInfo = response.GetDic("energy_info");
			JsonDic rpInfo = response.GetDic("rp_info");
			character.SetEnergy(energyInfo.GetInt("energy"));
			character.SetLastEnergyChargedTime(DateTime.Parse(energyInfo.GetString("last_energy_charged_time")));
			character.SetRp(rpInfo.GetInt("rp"));
			character.SetLastRpChargedTime(DateTime.Parse(rpInfo.GetString("last_rp_charged_time")));
			session.friendship_point = response.GetLong("friendship_point");
			session.SetFieldInfo(null, response.GetArray("_field_monster_info"), response.GetDic("team_info"));
		}
	}
}
