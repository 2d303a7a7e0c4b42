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
    }
}
