using System;
using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;
using aga = A.OfflineGameMode;

namespace A
{
	/// <summary>
	/// The way into a PvP battle against the matched opponent, and the battle's start: it pays
	/// the match's rp.
	/// </summary>
	public sealed partial class GameServerClient
	{
		public IEnumerator StartPvpBattle(string opponent_account_id, string opponent_account_type, JsonDic result)
		{
			JsonDic request = new JsonDic();
			request.Add("pc_uid", session.GetCurrentCharacter().GetPcUid());
			request.Add("opponent_account_id", opponent_account_id);
			request.Add("opponent_account_type", opponent_account_type);
			JsonDic response = new JsonDic();
			yield return SendRequest("start_pvp_battle_req", request, response);
			if (response.GetString("result") == "ok")
			{
				JsonDic rpInfo = response.GetDic("rp_info");
				PlayerCharacter character = session.GetCurrentCharacter();
				character.SetRp(rpInfo.GetInt("rp"));
				character.SetLastRpChargedTime(DateTime.Parse(rpInfo.GetString("last_rp_charged_time")));
				DS.GameServer.GetInstance().GetMyInfo().GetArena().battle_count = response.GetInt("battle_count");
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// The PvP battle against the opponent entered ends (won or not): the arena's record
		/// comes back with the points and rank the server gave.
		/// </summary>
		public IEnumerator EndPvpBattle(bool won, JsonDic result)
		{
			JsonDic request = new JsonDic();
			request.Add("opponent_account_id", session.GetBattleContext().battle_entry.account_id);
			request.Add("opponent_account_type", session.GetBattleContext().battle_entry.account_type);
			request.Add("won", won ? 1 : 0);
			yield return SendRequest("end_pvp_battle_req", request, result);
			if (result.GetString("result") == "ok")
			{
				DS.GameServer.GetInstance().GetMyInfo().GetArena().Parse(result.GetDic("arena"));
			}
		}

		/// <summary>
		/// Enters the arena's map against the opponent matched (gateway) with the character and
		/// the deck: the battle's sides, the opponent's character, guardians and defence, then the
		/// field (scene 2). The battle starts on the server once the field is ready (StartPvpBattle).
		/// </summary>
		public void EnterPvp(GarriNex.Field.AVA_PVPGateway gateway, List<Guardian> deck, GarriNex.SandBox.RefMap.RefMap_Record map)
		{
			session.raid_context = null;
			BattleGuardians.rxb.SetFriendGuardian((FriendGuardians.FriendGuardian)null);
			BattleContext context = session.GetBattleContext();
			context.game_mode = aga.PVP;
			context.map = map;
			context.friend_character = null;
			context.opponent_character = gateway.pc;
			context.pvp_opponent_guardians = gateway.guardians.ToArray();
			context.deck_guardians = deck.ToArray();
			context.battle_entry.Set(map.ref_id, 0, gateway.account_id, gateway.account_type, gateway.pc_uid);
			context.battle_entry.defense_team = gateway.GetDefenseTeam();
			context.battle_entry.opponent_team = null;
			context.battle_record.Begin(new BattleSide(session.GetCurrentCharacter(), deck), new BattleSide(gateway.pc, gateway.guardians));

			UnityEngine.GameObject[] first_pass_release_objects = null;
			if (GarriNex.MainUI.MainControl.instance != null)
			{
				first_pass_release_objects = GarriNex.MainUI.MainControl.instance.first_pass_release_objects;
				GarriNex.MainUI.BgManager.HideMainHud();
			}
			GarriNex.EnterToField.Spawn(map.res_obj, 2, first_pass_release_objects, GarriNex.SceneChangeHint.MoveToField_PVP);
		}
	}
}
