// Stand-in for the game's server: notices, guilds and their grades, messages, friend invitation
// rewards, the VIP state and package purchases; seeded from Seed.json's rules "social".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Handlers
    {
        JsonObject social;
        /// <summary>The seed's social rules, copied once: guilds and messages change as requests come.</summary>
        JsonObject Social { get { return social ??= s.Rules["social"].DeepClone().AsObject(); } }

        public JsonObject get_notice_list_req(Call c)
        {
            return new JsonObject { ["notice_list"] = Social["notices"].DeepClone() };
        }

        // ---- friends ----

        /// <summary>Other users with a character whose nickname holds the text (any case): each with its highest character.</summary>
        public JsonObject search_user_by_name_req(Call c)
        {
            Account me = c.Me;
            string name = c.Str("name").Trim();
            if (name.Length == 0) throw new Fail("invalid name");
            JsonArray list = new JsonArray();
            foreach (Account a in s.Accounts.Values)
            {
                if (a == me || a.Pcs.Count == 0 || a.Nickname.IndexOf(name, StringComparison.OrdinalIgnoreCase) < 0) continue;
                Pc pc = a.Pcs.OrderByDescending(p => p.Level).First();
                list.Add(new JsonObject
                {
                    ["account_id"] = a.Id, ["account_type"] = a.Type, ["last_login"] = State.Time(a.LastLogin),
                    ["name"] = a.Nickname, ["class_type"] = pc["class_type"], ["level"] = pc.Level
                });
            }
            return new JsonObject { ["pc_list"] = list };
        }

        // ---- guilds ----

        /// <summary>The guild that has the account as a member, or null.</summary>
        JsonObject GuildOf(Account me, out JsonObject member)
        {
            foreach (JsonNode g in Social["guilds"].AsArray())
                foreach (JsonNode m in g["members"].AsArray())
                    if ((string)m["key"] == me.Key)
                    {
                        member = m.AsObject();
                        return g.AsObject();
                    }
            member = null;
            return null;
        }

        public JsonObject get_user_guild_req(Call c)
        {
            JsonObject guild = GuildOf(c.Me, out JsonObject member);
            return new JsonObject
            {
                ["user_guild"] = guild == null
                    ? new JsonObject { ["guild_uid"] = 0, ["state"] = 0, ["join_state"] = 0, ["grade"] = 0 }
                    : new JsonObject { ["guild_uid"] = (int)guild["guild_uid"], ["state"] = 1, ["join_state"] = 1, ["grade"] = (int)member["grade"] }
            };
        }

        JsonObject GuildJson(JsonObject guild)
        {
            JsonArray members = new JsonArray();
            foreach (JsonNode m in guild["members"].AsArray())
            {
                Account a = s.Accounts[(string)m["key"]];
                members.Add(new JsonObject { ["account_id"] = a.Id, ["account_type"] = a.Type, ["nickname"] = a.Nickname, ["grade"] = (int)m["grade"] });
            }
            return new JsonObject { ["guild_uid"] = (int)guild["guild_uid"], ["name"] = (string)guild["name"], ["members"] = members };
        }

        public JsonObject get_guild_req(Call c)
        {
            JsonObject guild = GuildOf(c.Me, out _);
            if (guild == null) return new JsonObject { ["guild"] = new JsonObject { ["guild_uid"] = 0, ["name"] = "", ["members"] = new JsonArray() } };
            return new JsonObject { ["guild"] = GuildJson(guild) };
        }

        /// <summary>The guilds whose invitations name the account.</summary>
        public JsonObject get_guild_invited_list_req(Call c)
        {
            Account me = c.Me;
            JsonArray list = new JsonArray();
            foreach (JsonNode g in Social["guilds"].AsArray())
                if ((g["invited"] ?? new JsonArray()).AsArray().Any(k => (string)k == me.Key)) list.Add(GuildJson(g.AsObject()));
            return new JsonObject { ["guild_list"] = list };
        }

        JsonObject MyGuild(Call c, out JsonObject member)
        {
            JsonObject guild = GuildOf(c.Me, out member);
            if (guild == null) throw new Fail("no guild");
            return guild;
        }

        public JsonObject get_guild_buff_req(Call c)
        {
            JsonObject guild = MyGuild(c, out _);
            return new JsonObject { ["buff_list"] = (guild["buffs"] ?? new JsonArray()).DeepClone() };
        }

        JsonArray Permissions(JsonObject guild)
        {
            JsonArray list = new JsonArray();
            foreach (JsonNode g in guild["grades"].AsArray())
                list.Add(new JsonObject { ["guild_uid"] = (int)guild["guild_uid"], ["grade"] = (int)g["grade"], ["name"] = (string)g["name"], ["permission"] = (int)g["permission"] });
            return list;
        }

        public JsonObject get_guild_permission_req(Call c)
        {
            return new JsonObject { ["permission_list"] = Permissions(MyGuild(c, out _)) };
        }

        /// <summary>The leader renames a grade and sets its permission flag; the leader's grade stays all-permitted.</summary>
        public JsonObject update_guild_grade_req(Call c)
        {
            JsonObject guild = MyGuild(c, out JsonObject member);
            if ((int)member["grade"] != (int)Social["leader_grade"]) throw new Fail("not guild leader");
            int grade = c.Int("grade");
            string name = c.Str("name").Trim();
            if (name.Length == 0) throw new Fail("invalid grade name");
            JsonNode row = guild["grades"].AsArray().FirstOrDefault(g => (int)g["grade"] == grade);
            if (row == null) throw new Fail("no such grade");
            row["name"] = name;
            if (grade != (int)Social["leader_grade"]) row["permission"] = c.Int("permission");
            return new JsonObject { ["permission_list"] = Permissions(guild) };
        }

        // ---- cash products and VIP ----

        /// <summary>Per account key, how many of each product it bought.</summary>
        readonly Dictionary<string, Dictionary<int, int>> bought = new Dictionary<string, Dictionary<int, int>>();

        /// <summary>
        /// Gives a product the store was paid for (the client asks once the platform's payment
        /// succeeded): its cash and gold, and its VIP points, which raise the VIP level at each
        /// threshold reached. A product with a limit is refused once bought that often.
        /// </summary>
        public JsonObject purchase_cash_product_req(Call c)
        {
            Account me = c.Me;
            int id = c.Int("product_ref_id");
            JsonNode product = Social["cash_products"].AsArray().FirstOrDefault(p => (int)p["product_ref_id"] == id);
            if (product == null) throw new Fail("no such product");
            if (!bought.TryGetValue(me.Key, out Dictionary<int, int> mine)) bought[me.Key] = mine = new Dictionary<int, int>();
            mine.TryGetValue(id, out int count);
            if (product["limit"] != null && count >= (int)product["limit"]) throw new Fail("purchase limit");
            mine[id] = count + 1;
            me.Cash += (int?)product["cash"] ?? 0;
            me.Gold += (int?)product["gold"] ?? 0;
            me.Vip ??= new JsonObject { ["vip_level"] = 0, ["vip_point"] = 0 };
            int points = (int)me.Vip["vip_point"] + ((int?)product["vip_point"] ?? 0);
            me.Vip["vip_point"] = points;
            me.Vip["vip_level"] = Social["vip_points"].AsArray().Count(t => (int)t <= points) - 1;
            return new JsonObject { ["_user_game"] = me.UserGame(), ["user_vip"] = me.Vip.DeepClone() };
        }
    }
}
