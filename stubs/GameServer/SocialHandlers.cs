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

        /// <summary>The notices, each image's path (the seed's) on the asset server.</summary>
        public JsonObject get_notice_list_req(Call c)
        {
            JsonArray list = Social["notices"].DeepClone().AsArray();
            foreach (JsonNode n in list) n["subject_url"] = "http://" + s.AssetAddress + "/" + (string)n["subject_url"];
            return new JsonObject { ["notice_list"] = list };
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

        // ---- friend invitation rewards ----

        /// <summary>The users who came in on the account's invitation, and the rewards it took (by their count).</summary>
        public JsonObject load_friend_invite_reward_req(Call c)
        {
            Account me = c.Me;
            JsonArray invited = new JsonArray();
            foreach (Account a in s.Accounts.Values.Where(a => a.EventInvitedBy == me.Key))
                invited.Add(new JsonObject { ["account_id"] = a.Id, ["name"] = a.Nickname });
            return new JsonObject { ["invited_list"] = invited, ["rewarded_list"] = new JsonArray(me.InviteRewarded.Select(n => (JsonNode)n).ToArray()) };
        }

        /// <summary>The reward of a count of invited friends, once the invited users reach it, once.</summary>
        public JsonObject claim_friend_invite_reward_req(Call c)
        {
            Account me = c.Me;
            int count = c.Int("invite_count");
            JsonNode row = Social["friend_invitation_rewards"].AsArray().FirstOrDefault(r => (int)r["count"] == count);
            if (row == null) throw new Fail("no such reward");
            if (me.InviteRewarded.Contains(count)) throw new Fail("already received");
            if (s.Accounts.Values.Count(a => a.EventInvitedBy == me.Key) < count) throw new Fail("not enough invited friends");
            int amount = (int)row["amount"];
            switch ((int)row["reward_type"])
            {
                case 10: me.Gold += amount; break;
                case 30: me.Cash += amount; break;
                case 70: me.FriendshipPoint += amount; break;
                default: throw new Fail("unknown reward");
            }
            me.InviteRewarded.Add(count);
            JsonObject answer = load_friend_invite_reward_req(c);
            answer["_user_game"] = me.UserGame();
            return answer;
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
        /// threshold reached, and its items into the character's bag (with the bought products).
        /// A product with a limit is refused once bought that often.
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
            GiveProduct(me, product);
            me.Vip ??= new JsonObject { ["vip_level"] = 0, ["vip_point"] = 0 };
            int points = (int)me.Vip["vip_point"] + ((int?)product["vip_point"] ?? 0);
            me.Vip["vip_point"] = points;
            me.Vip["vip_level"] = Social["vip_points"].AsArray().Count(t => (int)t <= points) - 1;
            JsonObject answer = Items(me.FindPc(me.LastPlayedPc));
            answer["_user_game"] = me.UserGame();
            answer["user_vip"] = UserVip(me);
            answer["user_products"] = UserProducts(me);
            return answer;
        }

        /// <summary>The account's VIP record with, per benefit of its level (the rules' vip_benefits), the uses left.</summary>
        JsonObject UserVip(Account me)
        {
            JsonObject vip = me.Vip.DeepClone().AsObject();
            JsonArray remained = new JsonArray();
            JsonNode benefits = Social["vip_benefits"][((int)me.Vip["vip_level"]).ToString()];
            if (benefits != null)
                foreach (var b in benefits.AsObject()) remained.Add(new JsonObject { ["benefit_type"] = int.Parse(b.Key), ["remained_point"] = b.Value.DeepClone() });
            vip["remained_point_list"] = remained;
            return vip;
        }

        // ---- messages ----

        /// <summary>Per account key, its mailbox: the seed's messages, each due the rules' hours after the server first lists it.</summary>
        readonly Dictionary<string, JsonArray> mailboxes = new Dictionary<string, JsonArray>();

        JsonArray Mailbox(Account me)
        {
            if (mailboxes.TryGetValue(me.Key, out JsonArray box)) return box;
            box = new JsonArray();
            foreach (JsonNode m in (Social["messages"][me.Key] ?? new JsonArray()).AsArray())
            {
                JsonObject msg = m.DeepClone().AsObject();
                msg["expire_time"] = State.Time(s.Now.AddHours((int)msg["expire_hours"]));
                msg.Remove("expire_hours");
                msg["read_state"] = 0;
                box.Add(msg);
            }
            return mailboxes[me.Key] = box;
        }

        public JsonObject load_message_list_req(Call c)
        {
            return new JsonObject { ["message_list"] = Mailbox(c.Me).DeepClone() };
        }

        /// <summary>
        /// Opens a message: a letter or a sale offer is read; a present gives its reward (param_1:
        /// 70 gold, 130 cash, 50 the item param_2) once, before it is due, and is then received.
        /// </summary>
        public JsonObject open_message_req(Call c)
        {
            Account me = c.Me;
            int id = c.Int("message_id");
            JsonObject msg = Mailbox(me).Select(m => m.AsObject()).FirstOrDefault(m => (int)m["message_id"] == id);
            if (msg == null) throw new Fail("no such message");
            if ((int)msg["category"] == 1)
            {
                if ((int)msg["read_state"] == 2) throw new Fail("already received");
                if (s.Now > DateTime.Parse((string)msg["expire_time"])) throw new Fail("expired");
                int amount = (int)msg["param_3"];
                switch ((int)msg["param_1"])
                {
                    case 70: me.Gold += amount; break;
                    case 130: me.Cash += amount; break;
                    case 50: GiveItem(me, (int)msg["param_2"], amount); break;
                    default: throw new Fail("unknown reward");
                }
                msg["read_state"] = 2;
            }
            else if ((int)msg["read_state"] == 0) msg["read_state"] = 1;
            return MessageAnswer(me, msg);
        }

        /// <summary>A message is deleted; a present must be received first.</summary>
        public JsonObject delete_message_req(Call c)
        {
            JsonArray box = Mailbox(c.Me);
            int id = c.Int("message_id");
            JsonNode msg = box.FirstOrDefault(m => (int)m["message_id"] == id);
            if (msg == null) throw new Fail("no such message");
            if ((int)msg["category"] == 1 && (int)msg["read_state"] != 2) throw new Fail("not received yet");
            box.Remove(msg);
            return new JsonObject();
        }

        /// <summary>
        /// A sale offer (category 2) is bought once, before it is due, for its price (coin_type 30
        /// gold, else cash): its products (product_type 0 the item, 10 gold, 20 and 100 cash) are given.
        /// </summary>
        public JsonObject buy_call_sales_req(Call c)
        {
            Account me = c.Me;
            int id = c.Int("message_id");
            JsonObject msg = Mailbox(me).Select(m => m.AsObject()).FirstOrDefault(m => (int)m["message_id"] == id);
            if (msg == null || (int)msg["category"] != 2) throw new Fail("no such sale");
            if ((int)msg["read_state"] == 2) throw new Fail("sold out");
            if (s.Now > DateTime.Parse((string)msg["expire_time"])) throw new Fail("expired");
            int price = (int)msg["price"];
            if ((int)msg["coin_type"] == 30)
            {
                if (me.Gold < price) throw new Fail("not enough gold");
                me.Gold -= price;
            }
            else
            {
                if (me.Cash < price) throw new Fail("not enough cash");
                me.Cash -= price;
            }
            foreach (JsonNode p in msg["products"].AsArray())
            {
                int count = (int)p["count"];
                switch ((int)p["product_type"])
                {
                    case 0: GiveItem(me, (int)p["product_target_ref_id"], count); break;
                    case 10: me.Gold += count; break;
                    default: me.Cash += count; break;
                }
            }
            msg["read_state"] = 2;
            return MessageAnswer(me, msg);
        }

        /// <summary>The message with its new state, the user's totals and the bag a present or a sale filled.</summary>
        JsonObject MessageAnswer(Account me, JsonObject msg)
        {
            JsonObject answer = Items(me.FindPc(me.LastPlayedPc));
            answer["message"] = msg.DeepClone();
            answer["_user_game"] = me.UserGame();
            return answer;
        }

        // ---- the new user's login event ----

        /// <summary>
        /// The event is the new user's: it runs the rules' open_days from the account's creation,
        /// and each of its days is attended once (no day after the last).
        /// </summary>
        void CheckEventAttendance(Account me, int days)
        {
            if (s.Now >= EventEnd(me)) throw new Fail("event closed");
            if (me.EventAttendanceDay >= days) throw new Fail("event completed");
        }

        DateTime EventEnd(Account me) { return me.Created.Date.AddDays((int)Social["event_attendance"]["open_days"]); }

        /// <summary>The account's record of the event: its day, end, last attendance and whether today's is received.</summary>
        JsonObject EventAttendance(Account me)
        {
            JsonObject ev = Social["event_attendance"].AsObject();
            return new JsonObject
            {
                ["ref_id"] = ev["ref_id"].DeepClone(), ["day"] = me.EventAttendanceDay,
                ["end"] = State.Time(EventEnd(me)), ["last"] = State.Time(me.LastEventAttendance),
                ["received_today"] = me.LastEventAttendance.Date == s.Now.Date
            };
        }

        /// <summary>An item of the table onto the account's last played character; the bag's entry.</summary>
        JsonObject GiveItem(Account me, int refId, int count)
        {
            return GiveItem(me.FindPc(me.LastPlayedPc), refId, count);
        }
    }

    public sealed partial class Account
    {
        /// <summary>When the account was made (a seed account without created_days_ago: long before any event).</summary>
        public DateTime Created;
    }
}
