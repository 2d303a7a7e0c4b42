using System.Collections.Generic;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The battle log's entries: a monster beaten, a battle started with its team (guardians,
	/// equipped items, skills) and monsters, a PVP battle started against a team.
	/// </summary>
	public static class aew
	{
		public static afj iyd(RefMap.RefMap_Record map, int sequence_index, aup.auq monster, bool auto_select)
		{
			afj r = new afj("monster_killed");
			r.data.Add("map_ref_id", map != null ? map.ref_id : 0);
			r.data.Add("sequence", sequence_index);
			r.data.Add("monster", monster.ToJson());
			r.data.Add("auto", auto_select ? 1 : 0);
			return r;
		}

		public static afj iyd(RefMap.RefMap_Record map, Guardian[] guardians, GameItem[] items, Skill[] skills)
		{
			afj r = new afj("battle_started");
			r.data.Add("map_ref_id", map != null ? map.ref_id : 0);
			AddTeam(r, guardians, items, skills);
			return r;
		}

		public static afj iyd(RefMap.RefMap_Record map, Guardian[] guardians, GameItem[] items, Skill[] skills, List<aup.auq> monsters)
		{
			afj r = iyd(map, guardians, items, skills);
			List<object> list = new List<object>();
			foreach (aup.auq m in monsters)
			{
				list.Add(m.ToJson());
			}
			r.data.Add("monsters", list);
			return r;
		}

		public static afj iye(Guardian[] guardians, GameItem[] items, Skill[] skills, Guardian[] opponent_guardians)
		{
			afj r = new afj("pvp_started");
			AddTeam(r, guardians, items, skills);
			r.data.Add("opponent_guardians", RefIds(opponent_guardians));
			return r;
		}

		static void AddTeam(afj r, Guardian[] guardians, GameItem[] items, Skill[] skills)
		{
			r.data.Add("guardians", RefIds(guardians));
			List<object> item_ids = new List<object>();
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
