// Stand-in for the game's server: character creation and renaming, the user's settings, the
// login rewards (welcome package, daily and event attendance) and the client's logs.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Handlers
    {
        /// <summary>A name of 2 to 16 characters, after trimming; the account's nickname.</summary>
        static string Name(Call c)
        {
            string name = c.Str("name").Trim();
            if (name.Length < 2 || name.Length > 16) throw new Fail("invalid name");
            return name;
        }

        /// <summary>The account's first character of that class, and the guardian it starts with (0: none).</summary>
        public JsonObject create_pc_req(Call c)
        {
            Account me = c.Me;
            if (me.Pcs.Count > 0) throw new Fail("already has a character");
            string name = Name(c);
            int classType = c.Int("class_type");
            if (classType < 1 || classType > 2) throw new Fail("invalid class");
            int guardianRefId = c.Int("guardian_ref_id");
            JsonObject first = s.Rules["first_pc"].DeepClone().AsObject();
            first["pc_uid"] = s.NewPcUid();
            first["class_type"] = classType;
            Pc pc = me.AddPc(s, first);
            // Its class's weapon worn and one more, the forge tutorial's first enchant's target and material.
            JsonObject weapon = GiveItem(pc, (int)s.Rules["first_pc_weapons"][classType.ToString()], 1);
            GiveItem(pc, (int)weapon["item_ref_id"], 1);
            first["equip_slots"].AsArray().Add(new JsonObject { ["slot"] = ItemData(weapon)["equip_slot"].DeepClone(), ["item_uid"] = weapon["item_uid"].DeepClone() });
            me.LastPlayedPc = pc.Uid;
            me.Nickname = name;
            if (guardianRefId != 0)
            {
                long uid = s.NewGuardianUid();
                me.Guardians.Add(new JsonObject { ["guardian_uid"] = uid, ["ref_id"] = guardianRefId, ["level"] = 1, ["enchant"] = 0 });
                me.GuardianSlots.Add(new JsonObject { ["slot"] = 1, ["guardian_uid"] = uid });
            }
            return new JsonObject { ["nickname"] = name, ["_pc"] = pc.ToJson() };
        }

        /// <summary>Renames the account with a rename ticket of the current character, used up.</summary>
        public JsonObject change_pc_name_req(Call c)
        {
            Account me = c.Me;
            string name = Name(c);
            long uid = (long)c.Req["item_uid"];
            JsonArray items = me.FindPc(me.LastPlayedPc).Data["items"].AsArray();
            JsonNode ticket = items.FirstOrDefault(i => (long)i["item_uid"] == uid);
            if (ticket == null) throw new Fail("no such item");
            items.Remove(ticket);
            me.Nickname = name;
            return new JsonObject { ["nickname"] = name };
        }

        public JsonObject set_user_settings_req(Call c)
        {
            c.Me.Settings = c.Str("settings");
            return new JsonObject();
        }

        /// <summary>The welcome package's gold and cash, once an account.</summary>
        public JsonObject get_welcome_package_reward_req(Call c)
        {
            Account me = c.Me;
            if (me.WelcomePackageReceived) throw new Fail("already received");
            me.WelcomePackageReceived = true;
            JsonObject reward = s.Rules["welcome_package"].AsObject();
            me.Gold += (int)reward["gold"];
            me.Cash += (long)reward["cash"];
            return new JsonObject { ["_user_game"] = me.UserGame() };
        }

        public JsonObject get_daily_attendance_reward_req(Call c) { return Attend(c.Me, "daily_attendance", false); }

        public JsonObject get_daily_event_attendance_reward_req(Call c) { return Attend(c.Me, "daily_event_attendance", true); }

        /// <summary>
        /// The next day's reward of the list, once a server day; past the list's last day it starts
        /// over at day 1.
        /// </summary>
        JsonObject Attend(Account me, string rule, bool isEvent)
        {
            int day = isEvent ? me.EventAttendanceDay : me.AttendanceDay;
            System.DateTime last = isEvent ? me.LastEventAttendance : me.LastAttendance;
            if (day > 0 && last.Date == s.Now.Date) throw new Fail("already received today");
            JsonArray rewards = s.Rules[rule].AsArray();
            if (isEvent) CheckEventAttendance(me, rewards.Count);
            day = day % rewards.Count + 1;
            JsonNode reward = rewards[day - 1];
            me.Gold += (int?)reward["gold"] ?? 0;
            me.Cash += (long?)reward["cash"] ?? 0;
            if (reward["item"] != null) GiveItem(me, (int)reward["item"], (int?)reward["count"] ?? 1);
            if (isEvent) { me.EventAttendanceDay = day; me.LastEventAttendance = s.Now; }
            else { me.AttendanceDay = day; me.LastAttendance = s.Now; }
            JsonObject answer = new JsonObject { ["attendance_day"] = day, ["_user_game"] = me.UserGame() };
            if (isEvent) answer["event_attendance"] = EventAttendance(me);
            return answer;
        }

        /// <summary>Keeps a client log record (what the user did on a screen) for the account.</summary>
        public JsonObject write_client_log_req(Call c)
        {
            Account me = c.Me;
            lock (me.ClientLogs) me.ClientLogs.Add(new JsonObject { ["ks"] = c.Str("ks"), ["what"] = c.Str("what"), ["log"] = c.Req["log"].DeepClone() });
            return new JsonObject();
        }
    }
}
