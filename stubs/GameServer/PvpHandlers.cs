// Stand-in for the game's server: rivals (the mercenary bucket of opponents, drawn anew each reset
// period from the other players' characters) and PvP (the season's records, ranking pages, the
// first attack).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The current rival bucket and when its period began.</summary>
        public DateTime MercenaryUpdate;
        public JsonArray MercenaryBucket = new JsonArray();

        /// <summary>The PvP season's record; null until the account's first PvP request.</summary>
        public JsonObject Pvp;

        /// <summary>Who started a PvP battle against the account ("id:type"), the latest last.</summary>
        public List<string> PvpAttackers = new List<string>();
    }

    public sealed partial class Handlers
    {
        /// <summary>
        /// The bucket of the current period; once reset_minutes have passed since it was drawn, a
        /// new one: the other players' last played characters nearest to the caller's level (the
        /// earlier user first on a tie), one to a slot, each slot with its sponsor npc in turn;
        /// slots left over wait for an opponent (no snapshot).
        /// </summary>
        public JsonObject get_mercenary_opponents_req(Call c)
        {
            Account me = c.Me;
            JsonObject rule = s.Rules["mercenary"].AsObject();
            int minutes = (int)rule["reset_minutes"];
            if (me.MercenaryBucket.Count == 0 || s.Now >= me.MercenaryUpdate.AddMinutes(minutes))
            {
                int myLevel = me.FindPc(me.LastPlayedPc).Level;
                Account[] rivals = s.Accounts.Values.Where(a => a != me && a.Pcs.Count > 0)
                    .OrderBy(a => Math.Abs(a.FindPc(a.LastPlayedPc).Level - myLevel)).ThenBy(a => a.UserUid).ToArray();
                JsonArray npcs = rule["npcs"].AsArray();
                me.MercenaryBucket = new JsonArray();
                me.MercenaryUpdate = s.Now;
                for (int i = 0; i < (int)rule["slots"]; i++)
                {
                    Account rival = i < rivals.Length ? rivals[i] : null;
                    Pc pc = rival?.FindPc(rival.LastPlayedPc);
                    me.MercenaryBucket.Add(new JsonObject
                    {
                        ["slot_id"] = i + 1,
                        ["npc_ref_id"] = (int)npcs[i % npcs.Count],
                        ["is_victory"] = 0,
                        ["opponent_level"] = pc == null ? 0 : pc.Level,
                        ["snapshot_data"] = pc == null ? "" : Snapshot(rival, pc)
                    });
                }
            }
            return new JsonObject
            {
                ["update_time"] = State.Time(me.MercenaryUpdate),
                ["reset_minutes"] = minutes,
                ["server_time"] = State.Time(s.Now),
                ["opponents"] = me.MercenaryBucket.DeepClone(),
                ["map_ref_id"] = s.Rules["pvp"]["map_ref_id"].DeepClone(),
                ["mercenary"] = Sponsor(me)
            };
        }

        /// <summary>The user's sponsor (User_Mercenary): the seed's sponsor npc, its level the rivals of the bucket beaten.</summary>
        JsonObject Sponsor(Account me)
        {
            return new JsonObject { ["npcid"] = (int)s.Rules["mercenary"]["sponsor_npc"], ["level"] = me.MercenaryBucket.Count(o => (int)o["is_victory"] != 0) };
        }

        /// <summary>The character as the client unpacks it: its records as JSON, zlib, base64.</summary>
        static string Snapshot(Account owner, Pc pc)
        {
            JsonObject record = pc.ToJson();
            record["nickname"] = owner.Nickname;
            JsonObject snapshot = new JsonObject
            {
                ["pc"] = record,
                ["equips"] = pc.Data["equip_slots"].DeepClone(),
                ["items"] = pc.Data["items"].DeepClone(),
                ["skill_selected"] = pc.Data["skill_selected"].DeepClone(),
                ["skill_active"] = pc.Data["skill_active"].DeepClone(),
                ["guardians"] = owner.Guardians.DeepClone()
            };
            MemoryStream zipped = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(zipped, CompressionLevel.Fastest))
            {
                byte[] text = Encoding.UTF8.GetBytes(snapshot.ToJsonString());
                zlib.Write(text, 0, text.Length);
            }
            return Convert.ToBase64String(zipped.ToArray());
        }

        /// <summary>The account's PvP record, from the seed's pvp.records (an empty one for others).</summary>
        JsonObject Pvp(Account a)
        {
            if (a.Pvp == null)
            {
                JsonNode seeded = s.Rules["pvp"]["records"][a.Id];
                a.Pvp = seeded?.DeepClone().AsObject() ?? new JsonObject { ["point"] = 0, ["win"] = 0, ["lose"] = 0, ["successive"] = 0, ["battle_count"] = 0, ["reward"] = 0 };
                a.Pvp["first_attack_change"] = 0;
            }
            return a.Pvp;
        }

        /// <summary>Accounts with PvP points, most points first (the earlier user first on a tie).</summary>
        List<Account> PvpRanking()
        {
            return s.Accounts.Values.Where(a => (int)Pvp(a)["point"] > 0).OrderByDescending(a => (int)Pvp(a)["point"]).ThenBy(a => a.UserUid).ToList();
        }

        /// <summary>
        /// The record with the rank (0 without points), the top rate (rank over the ranked, in
        /// percent) and when the season ends: every reset_days from season_start.
        /// </summary>
        public JsonObject get_pvp_info_req(Call c)
        {
            return new JsonObject
            {
                ["arena"] = Arena(c.Me),
                ["game_config"] = s.Rules["pvp"]["game_config"].DeepClone(),
                ["server_time"] = State.Time(s.Now)
            };
        }

        JsonObject Arena(Account me)
        {
            JsonObject rule = s.Rules["pvp"].AsObject();
            List<Account> ranking = PvpRanking();
            int rank = ranking.IndexOf(me) + 1;
            JsonObject arena = Pvp(me).DeepClone().AsObject();
            arena["rank"] = rank;
            arena["top_rate"] = rank == 0 ? 0.0 : rank * 100.0 / ranking.Count;
            DateTime reset = DateTime.Parse((string)rule["season_start"], System.Globalization.CultureInfo.InvariantCulture);
            int season = 0;
            for (; reset <= s.Now; season++) reset = reset.AddDays((int)rule["reset_days"]);
            arena["next_reset_time"] = State.Time(reset);
            arena["season"] = season;
            return arena;
        }

        /// <summary>
        /// A PvP battle's end against the opponent it started against: a win adds the rule's
        /// win_point and counts a win in a row, a loss takes lose_point (not below 0) and ends
        /// the row; the answer is the arena record with its new rank.
        /// </summary>
        public JsonObject end_pvp_battle_req(Call c)
        {
            Account me = c.Me;
            if (!s.Accounts.TryGetValue(c.Str("opponent_account_id") + ":" + c.Str("opponent_account_type"), out Account opponent) || !opponent.PvpAttackers.Contains(me.Key)) throw new Fail("battle not started");
            JsonObject rule = s.Rules["pvp"].AsObject();
            JsonObject pvp = Pvp(me);
            if (c.Int("won") != 0)
            {
                pvp["point"] = (int)pvp["point"] + (int)rule["win_point"];
                pvp["win"] = (int)pvp["win"] + 1;
                pvp["successive"] = (int)pvp["successive"] + 1;
            }
            else
            {
                pvp["point"] = Math.Max(0, (int)pvp["point"] - (int)rule["lose_point"]);
                pvp["lose"] = (int)pvp["lose"] + 1;
                pvp["successive"] = 0;
            }
            return new JsonObject { ["arena"] = Arena(me) };
        }

        /// <summary>
        /// A rival battle's end against the rival of a bucket slot: a win marks the slot beaten
        /// (the sponsor's level counts it) and pays the reward of the band (mercenary.rewards)
        /// of the rival's level: the last whose base_level is at or below it.
        /// </summary>
        public JsonObject end_mercenary_battle_req(Call c)
        {
            Account me = c.Me;
            JsonObject slot = me.MercenaryBucket.Select(n => n.AsObject()).FirstOrDefault(o => (int)o["slot_id"] == c.Int("slot_id"));
            if (slot == null || (string)slot["snapshot_data"] == "" || (int)slot["is_victory"] != 0) throw new Fail("no such rival");
            JsonObject reward = new JsonObject { ["gold"] = 0, ["cash"] = 0 };
            if (c.Int("won") != 0)
            {
                slot["is_victory"] = 1;
                foreach (JsonNode band in s.Rules["mercenary"]["rewards"].AsArray())
                {
                    if ((int)band["base_level"] <= (int)slot["opponent_level"]) reward = new JsonObject { ["gold"] = (int?)band["gold"] ?? 0, ["cash"] = (int?)band["cash"] ?? 0 };
                }
                me.Gold += (int)reward["gold"];
                me.Cash += (int)reward["cash"];
            }
            return new JsonObject
            {
                ["reward"] = reward,
                ["gold"] = me.Gold,
                ["cash"] = me.Cash,
                ["opponents"] = me.MercenaryBucket.DeepClone(),
                ["mercenary"] = Sponsor(me)
            };
        }

        /// <summary>A page (1 base) of ranking_page_size rankers; a page past the end is empty.</summary>
        public JsonObject get_pvp_ranking_req(Call c)
        {
            int page = c.Int("page");
            if (page < 1) throw new Fail("invalid page");
            int size = (int)s.Rules["pvp"]["ranking_page_size"];
            List<Account> ranking = PvpRanking();
            JsonArray list = new JsonArray();
            for (int i = (page - 1) * size; i < Math.Min(ranking.Count, page * size); i++)
            {
                Account a = ranking[i];
                Pc pc = a.FindPc(a.LastPlayedPc);
                list.Add(new JsonObject { ["rank"] = i + 1, ["account_id"] = a.Id, ["account_type"] = a.Type, ["pc_uid"] = pc.Uid, ["class_type"] = pc["class_type"], ["name"] = a.Nickname, ["score"] = Pvp(a)["point"].DeepClone() });
            }
            return new JsonObject { ["rank_info"] = new JsonObject { ["page"] = page, ["total_user_count"] = ranking.Count, ["list"] = list } };
        }

        /// <summary>The first attack changes sides for the game_config's cost, paid in gold.</summary>
        public JsonObject change_pvp_first_attack_req(Call c)
        {
            Account me = c.Me;
            int cost = (int)s.Rules["pvp"]["game_config"]["pvp_gold_to_change_attack_first"];
            if (me.Gold < cost) throw new Fail("not enough gold");
            me.Gold -= cost;
            JsonObject pvp = Pvp(me);
            pvp["first_attack_change"] = 1 - (int)pvp["first_attack_change"];
            return new JsonObject { ["first_attack_change"] = pvp["first_attack_change"].DeepClone(), ["gold"] = me.Gold };
        }

        /// <summary>
        /// A PvP battle starts against the matched opponent (an account with a character): the
        /// character pays the game_config's pvp_rp_to_match ("not enough rp") and the season's
        /// battles count one more. A rival of the bucket (a snapshot, named by no account) only
        /// costs the rp.
        /// </summary>
        public JsonObject start_pvp_battle_req(Call c)
        {
            Account me = c.Me;
            Pc pc = me.FindPc(c.Int("pc_uid"));
            Account opponent = null;
            if (c.Str("opponent_account_id") != "" && (!s.Accounts.TryGetValue(c.Str("opponent_account_id") + ":" + c.Str("opponent_account_type"), out opponent) || opponent == me || opponent.Pcs.Count == 0)) throw new Fail("no such opponent");
            int cost = (int)s.Rules["pvp"]["game_config"]["pvp_rp_to_match"];
            pc.Recharge(s);
            if (pc["rp"] < cost) throw new Fail("not enough rp");
            if (pc["rp"] >= pc["max_rp"]) pc.LastRpCharged = s.Now;
            pc["rp"] -= cost;
            JsonObject pvp = Pvp(me);
            if (opponent != null)
            {
                pvp["battle_count"] = (int)pvp["battle_count"] + 1;
                opponent.PvpAttackers.Remove(me.Key);
                opponent.PvpAttackers.Add(me.Key);
            }
            return new JsonObject
            {
                ["rp_info"] = new JsonObject { ["rp"] = pc["rp"], ["last_rp_charged_time"] = State.Time(pc.LastRpCharged) },
                ["battle_count"] = pvp["battle_count"].DeepClone()
            };
        }

        /// <summary>
        /// A character's deck as another player sees it: the owner, its PvP points, the slot set it
        /// defends with (1), the guardians of the owner's slots in slot order, and its snapshot.
        /// </summary>
        JsonObject Deck(Account a, Pc pc)
        {
            JsonArray deck = new JsonArray();
            foreach (JsonNode slot in a.GuardianSlots.OrderBy(n => (int)n["slot"])) deck.Add(slot["guardian_uid"].DeepClone());
            return new JsonObject
            {
                ["account_id"] = a.Id, ["account_type"] = a.Type, ["pc_uid"] = pc.Uid, ["nickname"] = a.Nickname,
                ["point"] = Pvp(a)["point"].DeepClone(), ["defense_slot_set_id"] = 1, ["deck"] = deck, ["snapshot_data"] = Snapshot(a, pc)
            };
        }

        /// <summary>
        /// The opponent of the next PvP battle, in the arena's map (rules.pvp.map_ref_id): the one
        /// asked for (a revenge), else the other player with a character nearest the caller's
        /// points (the earlier user first on a tie).
        /// </summary>
        public JsonObject match_pvp_opponent_req(Call c)
        {
            Account me = c.Me;
            Account opponent;
            if (c.Str("opponent_account_id") != "")
            {
                if (!s.Accounts.TryGetValue(c.Str("opponent_account_id") + ":" + c.Str("opponent_account_type"), out opponent) || opponent == me || opponent.Pcs.Count == 0) throw new Fail("no such opponent");
            }
            else
            {
                int point = (int)Pvp(me)["point"];
                opponent = s.Accounts.Values.Where(a => a != me && a.Pcs.Count > 0)
                    .OrderBy(a => Math.Abs((int)Pvp(a)["point"] - point)).ThenBy(a => a.UserUid).FirstOrDefault();
                if (opponent == null) throw new Fail("no opponent");
            }
            return new JsonObject
            {
                ["opponent"] = Deck(opponent, opponent.FindPc(opponent.LastPlayedPc)),
                ["map_ref_id"] = s.Rules["pvp"]["map_ref_id"].DeepClone()
            };
        }

        /// <summary>A player's character with its deck.</summary>
        public JsonObject get_user_deck_req(Call c)
        {
            if (!s.Accounts.TryGetValue(c.Str("account_id") + ":" + c.Str("account_type"), out Account a)) throw new Fail("no such user");
            return new JsonObject { ["deck"] = Deck(a, a.FindPc(c.Int("pc_uid"))) };
        }

        /// <summary>
        /// The players who attacked the caller in PvP, the latest first, each with its last played
        /// character, its rank (0 without points) and points.
        /// </summary>
        public JsonObject get_pvp_revenge_list_req(Call c)
        {
            List<Account> ranking = PvpRanking();
            JsonArray list = new JsonArray();
            for (int i = c.Me.PvpAttackers.Count - 1; i >= 0; i--)
            {
                Account a = s.Accounts[c.Me.PvpAttackers[i]];
                Pc pc = a.FindPc(a.LastPlayedPc);
                list.Add(new JsonObject { ["account_id"] = a.Id, ["account_type"] = a.Type, ["pc_uid"] = pc.Uid, ["class_type"] = pc["class_type"], ["level"] = pc.Level, ["name"] = a.Nickname, ["rank"] = ranking.IndexOf(a) + 1, ["score"] = Pvp(a)["point"].DeepClone() });
            }
            return new JsonObject { ["list"] = list };
        }

        /// <summary>
        /// The scheduled events (rules.events), each with its current or next window: a fixed
        /// one (open, close), or for a day-of-week event the whole of today when it is one of its
        /// days, else of the next of its days.
        /// </summary>
        public JsonObject get_event_schedule_req(Call c)
        {
            JsonArray list = new JsonArray();
            foreach (JsonNode e in s.Rules["events"].AsArray())
            {
                JsonObject info = e.DeepClone().AsObject();
                if (info["days"] != null)
                {
                    JsonArray days = info["days"].AsArray();
                    DateTime day = s.Now.Date;
                    while (!days.Any(d => (int)d == (int)day.DayOfWeek)) day = day.AddDays(1);
                    info["open_time"] = State.Time(day);
                    info["close_time"] = State.Time(day.AddDays(1));
                }
                else
                {
                    info["open_time"] = info["open"].DeepClone();
                    info["close_time"] = info["close"].DeepClone();
                }
                info.Remove("open");
                info.Remove("close");
                list.Add(info);
            }
            return new JsonObject { ["events"] = list, ["stage_restraints"] = StageRestraints(c.Me) };
        }
    }
}
