using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;
using aga = A.OfflineGameMode;

namespace A
{
	public sealed partial class GameServerClient
	{
		/// <summary>
		/// The rival battle ends (won or not): a win pays the rival's reward, which the battle's
		/// result shows (its gold and cash), and the sponsor counts the rival beaten.
		/// </summary>
		public IEnumerator EndRivalBattle(bool won, JsonDic result)
		{
			BattleContext context = session.GetBattleContext();
			JsonDic request = new JsonDic();
			request.Add("slot_id", (int)context.battle_entry.mercenary_opponent.slot_id);
			request.Add("won", won ? 1 : 0);
			yield return SendRequest("end_mercenary_battle_req", request, result);
			if (result.GetString("result") == "ok")
			{
				JsonDic reward = result.GetDic("reward");
				context.gold = reward.GetLong("gold");
				context.cash = reward.GetLong("cash");
				session.gold = result.GetInt("gold");
				session.cash = result.GetLong("cash");
				session.mercenary.Parse(result.GetDic("mercenary"));
				foreach (JsonDic slot in result.GetArray("opponents"))
				{
					if (slot.GetInt("slot_id") == context.battle_entry.mercenary_opponent.slot_id)
					{
						context.battle_entry.mercenary_opponent.is_victory = (byte)slot.GetInt("is_victory");
					}
				}
			}
		}

		/// <summary>
		/// Enters the arena's map against a rival of the bucket with the character and the deck:
		/// the battle's sides, the rival's character and guardians (its team opponent_team, the rival kept
		/// on the entry), then the field (scene 2).
		/// </summary>
		public void EnterRival(GarriNex.SandBox.MercenaryOpponent rival, List<Guardian> deck, GarriNex.SandBox.RefMap.RefMap_Record map)
		{
			session.raid_context = null;
			BattleGuardians.rxb.SetFriendGuardian((FriendGuardians.FriendGuardian)null);
			List<Guardian> guardians = new List<Guardian>();
			foreach (Guardian g in rival.guardians)
			{
				if (g != null)
				{
					guardians.Add(g);
				}
			}
			BattleTeam team = new BattleTeam();
			team.list_guardian.AddRange(guardians);
			BattleContext context = session.GetBattleContext();
			context.game_mode = aga.PVP;
			context.map = map;
			context.friend_character = null;
			context.opponent_character = rival.pc_data;
			context.pvp_opponent_guardians = guardians.ToArray();
			context.deck_guardians = deck.ToArray();
			context.battle_entry.Set(map.ref_id, 0, rival.pc_data.account_id, rival.pc_data.account_type, rival.pc_data.pc_uid);
			context.battle_entry.defense_team = null;
			context.battle_entry.opponent_team = team;
			context.battle_entry.mercenary_opponent = rival;
			context.battle_record.Begin(new BattleSide(session.GetCurrentCharacter(), deck), new BattleSide(rival.pc_data, guardians));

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
