// Stand-in for the game's server: the battle field's stages (enter, start, won, lost), raids
// (load, enter, start, end with the damage dealt), the energy come back with time, the battle logs and records, PVP given up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Account
    {
        // the stage entered and its character, or 0; whether its battle has started
        public int StageMap, StagePc;
        public bool StageStarted;
        /// <summary>Trophies won per stage map.</summary>
        public Dictionary<int, int> Trophies = new Dictionary<int, int>();
        // the raid entered and its character, or 0
        public int RaidMap, RaidPc;
        public bool RaidStarted;
        /// <summary>What this account's raids took off the raid monsters' HP and fever gauges (per slot).</summary>
        public int[] RaidHpDealt = new int[3], RaidFeverDealt = new int[3];
        /// <summary>The battle logs and battle records the field sent, in order.</summary>
        public List<JsonNode> BattleLogs = new List<JsonNode>(), BattleRecords = new List<JsonNode>();
        /// <summary>The map and sequence the last battle reached.</summary>
        public int PveMap, PveSequence;
        public int PvpGivenUp;
    }

    public sealed partial class Handlers
    {
        JsonObject StageMap(int mapRef)
        {
            if (!s.Maps.TryGetValue(mapRef, out JsonObject map) || mapRef == s.Rule("raid_map_ref_id")) throw new Fail("no such map");
            return map;
        }

        /// <summary>The character pays the stage's energy and rp; the stage waits for its start.</summary>
        public JsonObject enter_stage_req(Call c)
        {
            Account me = c.Me;
            JsonObject map = StageMap(c.Int("map_ref_id"));
            int restrained = RestrainedType(me, map);
            Pc pc = EnterMap(c, me, map);
            if (restrained != 0) me.EventEntries[restrained] = me.EventEntries.GetValueOrDefault(restrained) + 1;
            me.StageMap = (int)map["map_ref_id"];
            me.StagePc = pc.Uid;
            me.StageStarted = false;
            JsonObject o = EnterJson(c, me, pc);
            o["_field_monster_info"] = map["monsters"].DeepClone();
            o["stage_restraints"] = StageRestraints(me);
            return o;
        }

        /// <summary>The battle of the stage entered (same map and character) starts.</summary>
        public JsonObject start_stage_battle_req(Call c)
        {
            Account me = c.Me;
            if (me.StageMap == 0 || me.StageMap != c.Int("map_ref_id") || me.StagePc != c.Int("pc_uid")) throw new Fail("battle not entered");
            me.StageStarted = true;
            return new JsonObject { ["map_ref_id"] = me.StageMap };
        }

        /// <summary>
        /// The stage is won in `turn` turns: its rewards, and a trophy for each of its
        /// trophy_turns the turns reach (the best count stays; a map without them, an event map, has none), its
        /// intruder if it breaks in, the package of a level reached and the quests it counted. An instant clear (quick 1) needs the stage
        /// cleared before.
        /// </summary>
        public JsonObject stage_battle_won_req(Call c)
        {
            Account me = c.Me;
            if (!me.StageStarted) throw new Fail("battle not started");
            int mapRef = me.StageMap;
            if (c.Int("quick") == 1 && !me.ClearCounts.ContainsKey(mapRef)) throw new Fail("not cleared yet");
            JsonObject map = s.Maps[mapRef];
            int turn = c.Int("turn");
            int trophies = map["trophy_turns"]?.AsArray().Count(t => turn <= (int)t) ?? 0;
            me.Trophies.TryGetValue(mapRef, out int best);
            me.Trophies[mapRef] = Math.Max(best, trophies);
            me.LastMapNormal = mapRef;

            Pc pc = me.FindPc(me.StagePc);
            int levelBefore = pc.Level;
            JsonObject o = Reward(me, pc, mapRef);
            // A level reached that has a package (the rules' level_packages) offers that cash shop product.
            JsonNode packages = s.Rules["level_packages"];
            for (int level = levelBefore + 1; level <= pc.Level; level++)
                if (packages?[level.ToString()] != null) o["new_package_id"] = (int)packages[level.ToString()];
            me.StageMap = me.StagePc = 0;
            me.StageStarted = false;
            o["stage_trophy_count"] = me.Trophies[mapRef];
            o["_user_achievement"] = StageAchievementList(me);
            o["_user_quest_main"] = QuestList(me);
            o["_user_sub_quest_mission"] = me.SubQuestMission.DeepClone();
            o["_user_sub_train_quest"] = me.SubTrainQuest.DeepClone();
            o["_user_sub_train_quest_daily"] = SubTrainDaily(me);
            o["_user_game"] = me.UserGame();
            // A stage's intruder breaks in on every every_clears-th clear.
            JsonNode intruder = map["intruder"];
            bool intruded = intruder != null && me.ClearCounts[mapRef] % (int)intruder["every_clears"] == 0;
            o["intruded"] = intruded ? 1 : 0;
            if (intruded) o["_user_intruder"] = new JsonObject { ["monster_ref_id"] = intruder["monster_ref_id"].DeepClone(), ["name"] = intruder["name"].DeepClone() };
            return o;
        }

        /// <summary>The stage entered is given up or lost: nothing is won, the energy stays spent.</summary>
        public JsonObject stage_battle_lost_req(Call c)
        {
            Account me = c.Me;
            if (me.StageMap == 0) throw new Fail("battle not entered");
            int mapRef = me.StageMap;
            me.StageMap = me.StagePc = 0;
            me.StageStarted = false;
            return new JsonObject { ["map_ref_id"] = mapRef };
        }

        /// <summary>The energy come back with time is counted in: "ok" when some came back, "not yet" when none did.</summary>
        public JsonObject charge_energy_req(Call c)
        {
            Pc pc = c.Me.FindPc(c.Int("pc_uid"));
            int before = pc["energy"];
            pc.Recharge(s);
            JsonObject charge = new JsonObject { ["energy"] = pc["energy"], ["last_energy_charged_time"] = State.Time(pc.LastEnergyCharged) };
            return new JsonObject { ["result"] = pc["energy"] > before ? "ok" : "not yet", ["charge_result"] = charge };
        }

        /// <summary>The character pays the raid map's energy and rp (the raid is the rule's raid_map_ref_id).</summary>
        public JsonObject enter_raid_req(Call c)
        {
            Account me = c.Me;
            JsonObject map = s.Maps[s.Rule("raid_map_ref_id")];
            Pc pc = EnterMap(c, me, map);
            me.RaidMap = (int)map["map_ref_id"];
            me.RaidPc = pc.Uid;
            me.RaidStarted = false;
            JsonObject o = EnterJson(c, me, pc);
            o["map_ref_id"] = me.RaidMap;
            o["_field_monster_info"] = map["monsters"].DeepClone();
            return o;
        }

        public JsonObject start_raid_battle_req(Call c)
        {
            Account me = c.Me;
            if (me.RaidMap == 0 || me.RaidPc != c.Int("pc_uid")) throw new Fail("battle not entered");
            me.RaidStarted = true;
            return new JsonObject { ["map_ref_id"] = me.RaidMap };
        }

        /// <summary>The raid's map and what this account's raids took off its monsters' HP.</summary>
        public JsonObject load_raid_info_req(Call c)
        {
            Account me = c.Me;
            return new JsonObject { ["map_ref_id"] = s.Rule("raid_map_ref_id"), ["hp_dealt"] = new JsonArray(me.RaidHpDealt.Select(v => (JsonNode)v).ToArray()) };
        }

        /// <summary>The raid started ends: what it took off each raid monster's HP and fever gauge is added up.</summary>
        public JsonObject end_raid_deal_damage_req(Call c)
        {
            Account me = c.Me;
            if (!me.RaidStarted) throw new Fail("battle not started");
            JsonArray hp = c.Req["hp_diff"].AsArray(), fever = c.Req["fever_diff"].AsArray();
            for (int i = 0; i < 3; i++)
            {
                me.RaidHpDealt[i] += Math.Max(0, (int)hp[i]);
                me.RaidFeverDealt[i] += Math.Max(0, (int)fever[i]);
            }
            int mapRef = me.RaidMap;
            me.RaidMap = me.RaidPc = 0;
            me.RaidStarted = false;
            return new JsonObject { ["map_ref_id"] = mapRef, ["hp_dealt"] = new JsonArray(me.RaidHpDealt.Select(v => (JsonNode)v).ToArray()) };
        }

        /// <summary>A battle log entry (a monster beaten, a battle started) is kept.</summary>
        public JsonObject write_battle_log_req(Call c)
        {
            c.Me.BattleLogs.Add(c.Req["log"].DeepClone());
            return new JsonObject();
        }

        /// <summary>A battle's outcome record (how it ended, turns, gold, guardians) is kept.</summary>
        public JsonObject update_battle_record_req(Call c)
        {
            c.Me.BattleRecords.Add(c.Req["record"].DeepClone());
            return new JsonObject();
        }

        /// <summary>Where the user is in a battle: the map and sequence reached.</summary>
        public JsonObject send_pve_status_req(Call c)
        {
            c.Me.PveMap = c.Int("map_ref_id");
            c.Me.PveSequence = c.Int("sequence");
            return new JsonObject();
        }

        /// <summary>A PVP battle is given up: it counts as given up.</summary>
        public JsonObject pvp_battle_given_up_req(Call c)
        {
            c.Me.PvpGivenUp++;
            return new JsonObject { ["pvp_given_up"] = c.Me.PvpGivenUp };
        }
    }
}
