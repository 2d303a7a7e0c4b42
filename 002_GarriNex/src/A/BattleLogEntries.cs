/*
 * Builds battle log entries as named records whose data holds plain values and lists, under the
 * names monster_killed, battle_started and pvp_started. BattleStartedWithMonsters reuses
 * BattleStarted and adds a monsters list. Both team entries go through AddTeam, which turns
 * guardians, items and skills into lists of reference IDs.
 */
using System.Collections.Generic;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The battle log's entries: a monster beaten, a battle started with its team (guardians,
	/// equipped items, skills) and monsters, a PVP battle started against a team.
	/// </summary>
	public static class BattleLogEntries
	{
		public static BattleLogEntry MonsterKilled(RefMap.RefMap_Record map, int sequence_index, BattleLogRecords.MonsterRecord monster, bool auto_select)
		{
			BattleLogEntry r = new BattleLogEntry("monster_killed");
			// A null map is logged as map_ref_id 0 rather than failing.
			r.data.Add("map_ref_id", map != null ? map.ref_id : 0);
			r.data.Add("sequence", sequence_index);
			r.data.Add("monster", monster.ToJson());
			// auto_select is stored as 1 or 0, not as a bool.
			r.data.Add("auto", auto_select ? 1 : 0);
			return r;
		}

		public static BattleLogEntry BattleStarted(RefMap.RefMap_Record map, Guardian[] guardians, GameItem[] items, Skill[] skills)
		{
			BattleLogEntry r = new BattleLogEntry("battle_started");
			r.data.Add("map_ref_id", map != null ? map.ref_id : 0);
			AddTeam(r, guardians, items, skills);
			return r;
		}

		public static BattleLogEntry BattleStartedWithMonsters(RefMap.RefMap_Record map, Guardian[] guardians, GameItem[] items, Skill[] skills, List<BattleLogRecords.MonsterRecord> monsters)
		{
			BattleLogEntry r = BattleStarted(map, guardians, items, skills);
			List<object> list = new List<object>();
			foreach (BattleLogRecords.MonsterRecord m in monsters)
			{
				list.Add(m.ToJson());
			}
			r.data.Add("monsters", list);
			return r;
		}

		public static BattleLogEntry PvpStarted(Guardian[] guardians, GameItem[] items, Skill[] skills, Guardian[] opponent_guardians)
		{
			BattleLogEntry r = new BattleLogEntry("pvp_started");
			AddTeam(r, guardians, items, skills);
			r.data.Add("opponent_guardians", RefIds(opponent_guardians));
			return r;
		}

		static void AddTeam(BattleLogEntry r, Guardian[] guardians, GameItem[] items, Skill[] skills)
		{
			r.data.Add("guardians", RefIds(guardians));
			List<object> item_ids = new List<object>();
			// Null slots are skipped, so three item slots with the middle one empty give a
			// two-element list; the arrays themselves must not be null, since foreach over null
			// throws.
			foreach (GameItem item in items)
			{
				if (item != null)
				{
					item_ids.Add(item.item_ref_id);
				}
			}
			r.data.Add("items", item_ids);
			List<object> skill_ids = new List<object>();
			foreach (Skill s in skills)
			{
				if (s != null)
				{
					skill_ids.Add(s.ref_id);
				}
			}
			r.data.Add("skills", skill_ids);
		}

		/// <summary>
		/// Collects the ref_id of each non-null guardian in array order; used for both the player's
		/// team and the PVP opponent's.
		/// </summary>
		static List<object> RefIds(Guardian[] guardians)
		{
			List<object> ids = new List<object>();
			foreach (Guardian g in guardians)
			{
				if (g != null)
				{
					ids.Add(g.ref_id);
				}
			}
			return ids;
		}
	}
}
