// Stand-in for the game's server: rivals (the mercenary bucket of opponents, drawn anew each reset
// period from the other players' characters).
using System;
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
                ["opponents"] = me.MercenaryBucket.DeepClone()
            };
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
    }
}
