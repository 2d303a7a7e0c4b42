// Stand-in for the game's server: the event dungeons' entries per day (rules.stage_restraints:
// the entries a day per map type) and the stage trophy achievements with their rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The event dungeon entries made on EventEntriesDay, per map type.</summary>
        public Dictionary<int, int> EventEntries = new Dictionary<int, int>();
        public DateTime EventEntriesDay;
        /// <summary>The step each stage trophy achievement is on (1 until one is rewarded).</summary>
        public Dictionary<int, int> StageAchievementSteps = new Dictionary<int, int>();
    }

    public sealed partial class Handlers
    {
        /// <summary>The entries a day of each restrained map type, and the caller's left today.</summary>
        JsonArray StageRestraints(Account me)
        {
            if (me.EventEntriesDay != s.Now.Date)
            {
                me.EventEntries.Clear();
                me.EventEntriesDay = s.Now.Date;
            }
            JsonArray list = new JsonArray();
            foreach (KeyValuePair<string, JsonNode> r in s.Rules["stage_restraints"].AsObject())
            {
                int type = int.Parse(r.Key), max = (int)r.Value;
                me.EventEntries.TryGetValue(type, out int used);
                list.Add(new JsonObject { ["map_type"] = type, ["remain_count"] = max - used, ["max_count"] = max });
            }
            return list;
        }

        /// <summary>The map's type when it is restrained (an entry takes one of the day's), else 0; none left is refused.</summary>
        int RestrainedType(Account me, JsonObject map)
        {
            int type = (int?)map["map_type"] ?? 0;
            JsonObject r = StageRestraints(me).Select(n => n.AsObject()).FirstOrDefault(n => (int)n["map_type"] == type);
            if (r == null) return 0;
            if ((int)r["remain_count"] <= 0) throw new Fail("no entries left");
            return type;
        }

        /// <summary>
        /// The stage trophy achievements (the seed's rules.stage_achievements): each counts the best
        /// trophies won on its maps, and its steps, from sequence 1, each a goal and a reward.
        /// </summary>
        IEnumerable<JsonObject> StageAchievements()
        {
            return s.Rules["stage_achievements"].AsArray().Select(a => a.AsObject());
        }

        /// <summary>The user's record of the achievement: its step and the trophies counted.</summary>
        JsonObject StageAchievementJson(Account me, JsonObject a)
        {
            int id = (int)a["achievement_id"];
            int progress = a["maps"].AsArray().Sum(m => me.Trophies.GetValueOrDefault((int)m));
            return new JsonObject { ["ref_id"] = id, ["sequence"] = me.StageAchievementSteps.GetValueOrDefault(id, 1), ["progress"] = progress };
        }

        JsonArray StageAchievementList(Account me)
        {
            return new JsonArray(StageAchievements().Select(a => (JsonNode)StageAchievementJson(me, a)).ToArray());
        }

        /// <summary>
        /// The reward of the achievement's current step, once its trophies reach the step's goal
        /// (reward_type 10 gold, 30 cash, 90 a guardian, else the item reward_param1 of count
        /// reward_param2); the achievement moves to its next step.
        /// </summary>
        public JsonObject get_stage_achievement_reward_req(Call c)
        {
            Account me = c.Me;
            int id = c.Int("achievement_ref_id");
            JsonObject a = StageAchievements().FirstOrDefault(x => (int)x["achievement_id"] == id) ?? throw new Fail("no such achievement");
            JsonObject record = StageAchievementJson(me, a);
            int sequence = (int)record["sequence"];
            JsonObject step = a["steps"].AsArray().Select(x => x.AsObject()).FirstOrDefault(x => (int)x["sequence"] == sequence) ?? throw new Fail("all rewarded");
            if ((int)record["progress"] < (int)step["goal"]) throw new Fail("not achieved");
            JsonArray items = new JsonArray();
            int type = (int)step["reward_type"], param1 = (int)step["reward_param1"];
            switch (type)
            {
                case 10: me.Gold += param1; break;
                case 30: me.Cash += param1; break;
                case 90: me.Guardians.Add(new JsonObject { ["guardian_uid"] = s.NewGuardianUid(), ["ref_id"] = param1, ["level"] = 1, ["enchant"] = 0 }); break;
                default: Pay(me, 50, param1, (int?)step["reward_param2"] ?? 1, items); break;
            }
            me.StageAchievementSteps[id] = sequence + 1;
            return new JsonObject { ["_user_game"] = me.UserGame(), ["reward_items"] = items, ["_user_achievement"] = new JsonArray(StageAchievementJson(me, a)) };
        }
    }
}
