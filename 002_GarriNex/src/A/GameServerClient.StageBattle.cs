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
			yield return kye("load_user_stage_req", new JsonDic(), response);
			if ("ok" == response.GetString("result"))
			{
				foreach (JsonDic stage in response.GetArray("_user_stage"))
				{
					session.sui().rrq(stage.GetInt("map_ref_id"), stage.GetInt("trophy_count"));
				}
			}
			result.CopyFrom(response);
		}

		// 스테이지 입장
		public IEnumerator kyh(int map_ref_id, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid, JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return kye("enter_stage_req", TeamRequest(map_ref_id, team_type, team_member_account_id, team_member_account_type, team_member_uid), response);
			if ("ok" == response.GetString("result"))
			{
				ReadEnterInfo(response);
				session.raid_context = null;
				session.kcs().jnk = aga.Normal;
				session.kcs().jnn = RefMap.GetInstance().GetMap(map_ref_id);
				session.GetStageRestraints().Parse(response.GetArray("stage_restraints"));
			}
			result.CopyFrom(response);
		}

		// 스테이지 전투 시작
		public IEnumerator kyi(int map_ref_id, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid, JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return kye("start_stage_battle_req", TeamRequest(map_ref_id, team_type, team_member_account_id, team_member_account_type, team_member_uid), response);
			result.CopyFrom(response);
		}

		/// <summary>
		/// Enters the raid. The raid context is made before the request, so it is there (with
		/// the mode) whether or not the server accepts; its map comes with the answer.
		/// </summary>
		public IEnumerator kyk(aga mode, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid, JsonDic result)
		{
			session.raid_context = new BattleContext();
			session.raid_context.jnk = mode;
			JsonDic response = new JsonDic();
			yield return kye("enter_raid_req", TeamRequest(0, team_type, team_member_account_id, team_member_account_type, team_member_uid), response);
			if ("ok" == response.GetString("result"))
			{
				ReadEnterInfo(response);
				session.raid_context.jnn = RefMap.GetInstance().GetMap(response.GetInt("map_ref_id"));
				// The player's side: the character with the deck of its slot set 1, as in a challenge.
				session.raid_context.jpd.Begin(SlotSetOneSide(), null);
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
		public IEnumerator kyl(aga mode, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid, JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return kye("start_raid_battle_req", TeamRequest(0, team_type, team_member_account_id, team_member_account_type, team_member_uid), response);
			result.CopyFrom(response);
		}

		/// <summary>
		/// The stage is won in `turn` turns (quick 1: cleared at once, without a battle). The
		/// character, the gold and the quests take the server's values, the battle the gold it
		/// earned; kcr keeps the before and after values for the result screen.
		/// </summary>
		public IEnumerator kzo(int turn, int quick, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("turn", turn);
			request.Add("quick", quick);
			yield return kye("stage_battle_won_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				PlayerCharacter character = session.GetCurrentCharacter();
				long previousGold = session.GetGold();
				long previousExp = character.qzc();
				short previousLevel = character.qza();
				PcStats before = character.tgn();
				int stat1 = before.rmt, stat2 = before.rmh, stat3 = before.rmi, stat4 = before.rmn;
				List<object> droppedItems = response.GetArray("dropped_item_list");
				session.SetGold(response.GetLong("user_gold"));
				character.qzd(response.GetLong("pc_exp"));
				character.qzb((short)response.GetInt("pc_level"));
				character.ibe(response.GetInt("pc_hp"));
				character.qzt(response.GetInt("pc_energy"));
				character.qzr(response.GetInt("pc_passive_skill_point"));
				character.qzf(session.kcs().jnn.ref_id);
				session.sui().rrq(session.kcs().jnn.ref_id, response.GetInt("stage_trophy_count"));
				session.kcs().gold = session.GetGold() - previousGold;
				session.kcr(response.GetArray("_user_field_battle_cleared"), droppedItems, null, session.GetGold() - previousGold, previousExp, character.qzc(), previousLevel, character.qza(), stat1, character.tgn().rmt, stat2, character.tgn().rmh, stat3, character.tgn().rmi, stat4, character.tgn().rmn, session.cash, session.GetGold() - previousGold, response.GetArray("_user_guardian_slot"), response.GetArray("_guardians"));
				character.raf(droppedItems);
				// 새 패키지 상품 제안
				if (response.ContainsKey("new_package_id"))
				{
					session.GetShopInfo().SetNewPackage(response.GetLong("new_package_id"));
				}
				session.stw().sja(response.GetDic("_user_intruder"));
				session.kdd(response.GetArray("_user_achievement"));
				session.GetQuestMain().Parse(response.GetArray("_user_quest_main"));
				session.sus().slv(response.GetArray("_user_sub_quest_mission"));
				session.sut().sml(response.GetArray("_user_sub_train_quest"));
				session.sut().ParseDaily(response.GetDic("_user_sub_train_quest_daily"));
				session.kcr(response.GetDic("_user_game"));
			}
			result.CopyFrom(response);
		}

		// 스테이지 패배
		public IEnumerator StageBattleLost(JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return kye("stage_battle_lost_req", new JsonDic(), response);
			result.CopyFrom(response);
		}

		/// <summary>
		/// The energy come back with time is counted in (charge_energy_req): "ok" when some came
		/// back, "not yet" when none did; charge_result holds the character's energy.
		/// </summary>
		public IEnumerator ChargeEnergy(JsonDic result)
		{
			JsonDic request = new JsonDic();
			request.Add("pc_uid", session.GetCurrentCharacter().qzo());
			JsonDic response = new JsonDic();
			yield return kye("charge_energy_req", request, response);
			if (response.GetString("result") == "ok" || response.GetString("result") == "not yet")
			{
				JsonDic charge = response.GetDic("charge_result");
				session.GetCurrentCharacter().qzt(charge.GetInt("energy"));
				session.GetCurrentCharacter().qzd(DateTime.Parse(charge.GetString("last_energy_charged_time")));
			}
			result.CopyFrom(response);
		}

		JsonDic TeamRequest(int map_ref_id, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid)
		{
			JsonDic request = new JsonDic();
			request.Add("pc_uid", session.GetCurrentCharacter().qzo());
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
			character.qzt(energyInfo.GetInt("energy"));
			character.qzd(DateTime.Parse(energyInfo.GetString("last_energy_charged_time")));
			character.qzv(rpInfo.GetInt("rp"));
			character.qzf(DateTime.Parse(rpInfo.GetString("last_rp_charged_time")));
			session.friendship_point = response.GetLong("friendship_point");
			session.kcx(null, response.GetArray("_field_monster_info"), response.GetDic("team_info"));
		}
	}
}
