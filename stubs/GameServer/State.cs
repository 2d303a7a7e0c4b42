// Stand-in for the game's server: its in-memory state (accounts, characters, friends, challenge
// mode), seeded from Seed.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class State
    {
        public readonly JsonObject Rules;
        public readonly JsonObject ChallengeMode;
        public readonly Dictionary<int, JsonObject> Maps = new Dictionary<int, JsonObject>();
        public readonly Dictionary<int, JsonObject> Achievements = new Dictionary<int, JsonObject>();
        public readonly JsonArray PatchList;
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        /// <summary>Session key to account key.</summary>
        public readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
        /// <summary>Server time runs with this machine's clock from the offset.</summary>
        public TimeSpan ClockOffset = TimeSpan.Zero;
        public DateTime Now { get { return DateTime.UtcNow + ClockOffset; } }
        /// <summary>The asset server's host:port (the host sets it), where the notices' images are.</summary>
        public string AssetAddress = "";
        int nextUserUid = 1;
        int nextItemUid = 1;

        public State(JsonObject seed)
        {
            Rules = seed["rules"].AsObject();
            ChallengeMode = seed["challenge_mode"].AsObject();
            PatchList = seed["patch_list"].AsArray();
            foreach (JsonNode m in seed["maps"].AsArray()) Maps[(int)m["map_ref_id"]] = m.AsObject();
            foreach (JsonNode a in seed["achievements"].AsArray()) Achievements[(int)a["ref_id"]] = a.AsObject();
            foreach (JsonNode a in seed["accounts"].AsArray())
            {
                Account AttackResult = new Account(this, a.AsObject());
                Accounts[AttackResult.Key] = AttackResult;
                nextUserUid = Math.Max(nextUserUid, AttackResult.UserUid + 1);
                // new items' uids follow the seeded ones (and their socket stones)
                foreach (Pc pc in AttackResult.Pcs)
                    foreach (JsonNode item in pc.Data["items"].AsArray())
                        foreach (JsonNode it in (item["sockets"]?.AsArray() ?? new JsonArray()).Append(item))
                            nextItemUid = Math.Max(nextItemUid, (int)it["item_uid"] + 1);
            }
        }

        public int Rule(string name) { return (int)Rules[name]; }

        public long NewItemUid() { return nextItemUid++; }

        /// <summary>A new character's uid follows every account's, so uids are unique on the server.</summary>
        public int NewPcUid() { return Accounts.Values.SelectMany(a => a.Pcs).Select(p => p.Uid).DefaultIfEmpty(0).Max() + 1; }

        /// <summary>A new guardian's uid follows every account's, as the characters' do.</summary>
        public long NewGuardianUid() { return Accounts.Values.SelectMany(a => a.Guardians).Select(x => Account.Num(x["guardian_uid"])).DefaultIfEmpty(0).Max() + 1; }

        /// <summary>A new user from the seed's new_account rule, with no character yet.</summary>
        public Account NewAccount(string key)
        {
            JsonObject seed = Rules["new_account"].DeepClone().AsObject();
            string[] parts = Split(key);
            seed["account_id"] = parts[0];
            seed["account_type"] = parts[1];
            seed["user_uid"] = nextUserUid++;
            Account AttackResult = new Account(this, seed);
            Accounts[key] = AttackResult;
            return AttackResult;
        }

        /// <summary>"id:type" to id and type; the type is the part after the last ':'.</summary>
        public static string[] Split(string key)
        {
            int i = key.LastIndexOf(':');
            return new[] { key.Substring(0, i), key.Substring(i + 1) };
        }

        public static string Time(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
    }

    public sealed class Pc
    {
        public JsonObject Data;
        public DateTime LastEnergyCharged, LastRpCharged;

        public int Uid { get { return (int)Data["pc_uid"]; } }
        public int Level { get { return (int)Data["level"]; } }

        public int this[string key]
        {
            get { return (int)Data[key]; }
            set { Data[key] = value; }
        }

        /// <summary>Energy and rp come back one at a time at the recharge interval, up to their maximum.</summary>
        public void Recharge(State s)
        {
            LastEnergyCharged = Refill("energy", "max_energy", LastEnergyCharged, s.Rule("energy_recharge_seconds"), s.Now);
            LastRpCharged = Refill("rp", "max_rp", LastRpCharged, s.Rule("rp_recharge_seconds"), s.Now);
        }

        DateTime Refill(string key, string max, DateTime last, int seconds, DateTime now)
        {
            if (this[key] >= this[max]) return now;
            int n = (int)((now - last).TotalSeconds / seconds);
            if (this[key] + n >= this[max])
            {
                this[key] = this[max];
                return now;
            }
            this[key] += n;
            return last.AddSeconds(n * seconds);
        }

        /// <summary>The _pc record the client reads.</summary>
        public JsonObject ToJson()
        {
            JsonObject o = new JsonObject();
            foreach (string k in new[] { "pc_uid", "class_type", "level", "exp", "hp", "energy", "max_energy", "rp", "max_rp", "passive_skill_point", "attack", "defense", "max_hp", "critical", "skill_active" })
                o[k] = Data[k].DeepClone();
            o["last_energy_charged_time"] = State.Time(LastEnergyCharged);
            o["last_rp_charged_time"] = State.Time(LastRpCharged);
            o["items"] = Data["items"].DeepClone();
            o["equip_slots"] = Data["equip_slots"].DeepClone();
            o["inventory_size"] = Data["inventory_size"].DeepClone();
            o["decompose"] = Data["decompose"]?.DeepClone();
            return o;
        }
    }

    public sealed partial class Account
    {
        public readonly string Id, Type;
        public string Key { get { return Id + ":" + Type; } }
        public int UserUid;
        public string Nickname;
        public int Gold;
        public long Cash, FriendshipPoint;
        public JsonObject Vip;
        public JsonArray Boosts;
        public List<Pc> Pcs = new List<Pc>();
        public int LastPlayedPc;
        public JsonArray Guardians, GuardianSlots, SubQuestMission, SubTrainQuest;
        public Dictionary<int, int> AchievementProgress = new Dictionary<int, int>();
        public int LastMapNormal, LastMapTrain;
        public DateTime LastLogin;

        // challenge mode
        public int ChallengeCount, BestScore;
        public JsonArray BestRecord;
        public bool WeeklyRewardReceived, InChallenge;

        // event battle: the map and character of the battle under way, or 0
        public int EventMap, EventPc;
        public Dictionary<int, int> ClearCounts = new Dictionary<int, int>();

        // friends, by "id:type"
        public bool FriendDataCreated;
        public int MaxFriendCount;
        public List<string> Friends = new List<string>();
        public List<string> InvitationsReceived = new List<string>();
        public List<string> InvitationsSent = new List<string>();
        public Dictionary<string, DateTime> CoolTimeUntil = new Dictionary<string, DateTime>();
        public string EventInvitedBy;
        public int EventInviteCount;
        /// <summary>The friend invitation rewards taken, by their count of invited friends.</summary>
        public List<int> InviteRewarded = new List<int>();
        /// <summary>Dormancy invitations sent: accepted and reward_received flags.</summary>
        public Dictionary<string, JsonObject> DormancySent = new Dictionary<string, JsonObject>();
        public string Settings;
        public bool WelcomePackageReceived;
        public int AttendanceDay, EventAttendanceDay;
        public DateTime LastAttendance, LastEventAttendance;
        public List<JsonObject> ClientLogs = new List<JsonObject>();
        public List<string> DormancyReceived = new List<string>();

        public Account(State s, JsonObject a)
        {
            Id = (string)a["account_id"];
            Type = (string)a["account_type"];
            UserUid = (int)a["user_uid"];
            Nickname = (string)a["nickname"] ?? "";
            Gold = (int)a["gold"];
            Cash = (long)a["cash"];
            FriendshipPoint = (long)a["friendship_point"];
            Vip = a["vip"]?.DeepClone().AsObject();
            Boosts = (a["boosts"] ?? new JsonArray()).DeepClone().AsArray();
            foreach (JsonNode p in a["pcs"]?.AsArray() ?? new JsonArray()) AddPc(s, p.DeepClone().AsObject());
            LastPlayedPc = (int?)a["last_played_pc"] ?? 0;
            Guardians = (a["guardians"] ?? new JsonArray()).DeepClone().AsArray();
            GuardianSlots = (a["guardian_slots"] ?? new JsonArray()).DeepClone().AsArray();
            SubQuestMission = (a["sub_quest_mission"] ?? new JsonArray()).DeepClone().AsArray();
            SubTrainQuest = (a["sub_train_quest"] ?? s.Rules["sub_train_quest"]).DeepClone().AsArray();
            foreach (int id in s.Achievements.Keys) AchievementProgress[id] = 0;
            foreach (KeyValuePair<string, JsonNode> t in a["trophies"]?.AsObject() ?? new JsonObject()) Trophies[int.Parse(t.Key)] = (int)t.Value;
            LastMapNormal = (int?)a["last_map_ref_id_normal"] ?? 0;
            LastMapTrain = (int?)a["last_map_ref_id_train"] ?? 0;
            LastLogin = s.Now.AddDays(-((int?)a["last_login_days_ago"] ?? 0));
            Created = a["created_days_ago"] != null ? s.Now.AddDays(-(int)a["created_days_ago"]) : DateTime.MinValue;
            ChallengeCount = (int)a["challenge_count"];
            BestScore = (int?)a["best_score"] ?? 0;
            FriendDataCreated = a["friends"] != null;
            MaxFriendCount = (int)a["max_friend_count"];
            foreach (JsonNode f in a["friends"]?.AsArray() ?? new JsonArray()) Friends.Add((string)f);
            foreach (JsonNode f in a["invitations_received"]?.AsArray() ?? new JsonArray()) InvitationsReceived.Add((string)f);
            foreach (JsonNode f in a["invitations_sent"]?.AsArray() ?? new JsonArray()) InvitationsSent.Add((string)f);
            EventInvitedBy = (string)a["event_invited_by"];
        }

        public Pc AddPc(State s, JsonObject data)
        {
            if (data["inventory_size"] == null) data["inventory_size"] = s.Rule("inventory_size");
            Pc pc = new Pc { Data = data, LastEnergyCharged = s.Now, LastRpCharged = s.Now };
            Pcs.Add(pc);
            return pc;
        }

        public Pc FindPc(int uid)
        {
            Pc pc = Pcs.Find(p => p.Uid == uid);
            if (pc == null) throw new Fail("no such pc");
            return pc;
        }

        public int MainLevel { get { return Pcs.Count == 0 ? 0 : Pcs.Max(p => p.Level); } }

        public JsonObject UserGame()
        {
            return new JsonObject { ["gold"] = Gold, ["cash"] = Cash, ["friendship_point"] = FriendshipPoint, ["extra_decompose_slot_count"] = ExtraDecomposeSlots, ["guardian_point"] = GuardianPoint };
        }

        public double Boost(string type)
        {
            foreach (JsonNode b in Boosts)
                if ((string)b["type"] == type) return (double)b["ratio"];
            return 1.0;
        }

        /// <summary>Adds one to the achievements of that type; the changed records.</summary>
        public JsonArray Progress(State s, string type)
        {
            JsonArray changed = new JsonArray();
            foreach (JsonObject a in s.Achievements.Values)
            {
                if ((string)a["type"] != type) continue;
                int id = (int)a["ref_id"];
                if (AchievementProgress[id] < (int)a["goal"]) AchievementProgress[id]++;
                changed.Add(AchievementJson(s, id));
            }
            return changed;
        }

        public JsonObject AchievementJson(State s, int id)
        {
            int goal = (int)s.Achievements[id]["goal"];
            return new JsonObject { ["ref_id"] = id, ["progress"] = AchievementProgress[id], ["goal"] = goal, ["completed"] = AchievementProgress[id] >= goal };
        }

        /// <summary>A friend_list entry: account, additional info, characters and guardians.</summary>
        public JsonObject FriendEntry(State s)
        {
            return new JsonObject
            {
                ["account_info"] = new JsonObject { ["account_id"] = Id, ["account_type"] = Type, ["user_uid"] = UserUid },
                ["additional_info"] = AdditionalInfo(s),
                ["_pc"] = PcList(s),
                ["_guardians"] = Guardians.DeepClone()
            };
        }

        public JsonObject AdditionalInfo(State s)
        {
            return new JsonObject { ["nickname"] = Nickname, ["level"] = MainLevel, ["last_login_time"] = State.Time(LastLogin) };
        }

        public JsonArray PcList(State s)
        {
            JsonArray list = new JsonArray();
            foreach (Pc pc in Pcs)
            {
                pc.Recharge(s);
                list.Add(pc.ToJson());
            }
            return list;
        }

        public JsonObject AccountRef()
        {
            return new JsonObject { ["account_id"] = Id, ["account_type"] = Type };
        }
    }
}
