// Stand-in for the game's server: guardians (enchant, change into supply points, the point shop,
// rename, evolution and skills), the guardians' comment board and the over-power guardian vote.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Handlers
    {
        /// <summary>The board's comments, newest last; who liked each, by comment uid.</summary>
        readonly List<JsonObject> comments = new List<JsonObject>();
        readonly Dictionary<long, HashSet<string>> likes = new Dictionary<long, HashSet<string>>();
        /// <summary>The over-power vote's tally by evolution group.</summary>
        readonly Dictionary<int, int> votes = new Dictionary<int, int>();
        /// <summary>The vote event runs from a while before the server's first vote request until days_left after it.</summary>
        DateTime voteStart, voteEnd;

        JsonObject GuardianRules { get { return s.Rules["guardian"].AsObject(); } }

        /// <summary>The guardian table's row of a ref id (grade, pattern, evolution group, enchant capacity, skills).</summary>
        JsonObject GuardianRef(int refId)
        {
            JsonNode r = GuardianRules["refs"].AsArray().FirstOrDefault(x => (int)x["ref_id"] == refId);
            if (r == null) throw new Fail("no such guardian ref");
            return r.AsObject();
        }

        static long[] Uids(JsonArray a) { return a.Select(x => (long)x).ToArray(); }

        /// <summary>Takes the account's own guardians out as materials: not the target, not in a slot, no repeats.</summary>
        static void UseGuardians(Account me, long target, long[] uids)
        {
            if (uids.Distinct().Count() != uids.Length) throw new Fail("duplicated material");
            foreach (long uid in uids)
                if (uid == target || me.InSlot(uid)) throw new Fail("material in use");
            foreach (long uid in uids) me.Guardians.Remove(me.FindGuardian(uid));
        }

        /// <summary>The guardian, the account's money and guardians, and the playing character's items (materials or goods taken or given).</summary>
        JsonObject GuardianAnswer(Account me, JsonObject g)
        {
            JsonObject answer = Items(me.FindPc(me.LastPlayedPc));
            answer["_guardian"] = g?.DeepClone();
            answer["_user_game"] = me.UserGame();
            answer["_guardians"] = me.Guardians.DeepClone();
            return answer;
        }

        /// <summary>Each material raises the enchant a step, up to the guardian's capacity; the gold is
        /// that of each step reached.</summary>
        public JsonObject enchant_guardian_req(Call c)
        {
            Account me = c.Me;
            long uid = (long)c.Req["guardian_uid"];
            JsonObject g = me.FindGuardian(uid);
            long[] mats = Uids(c.Arr("material_guardian_uids"));
            long[] items = Uids(c.Arr("material_item_uids"));
            int n = mats.Length + items.Length;
            if (n == 0) throw new Fail("no material");
            int enchant = (int)g["enchant"];
            if (enchant + n > (int)GuardianRef((int)g["ref_id"])["enchant_capacity"]) throw new Fail("enchant capacity exceeded");
            JsonArray gold = GuardianRules["enchant_gold"].AsArray();
            int cost = 0;
            for (int i = 1; i <= n; i++) cost += enchant + i < gold.Count ? (int)gold[enchant + i] : 0;
            if (me.Gold < cost) throw new Fail("not enough gold");
            JsonArray pcItems = me.FindPc(me.LastPlayedPc).Data["items"].AsArray();
            JsonNode[] used = items.Select(u => pcItems.FirstOrDefault(i => Account.Num(i["item_uid"]) == u) ?? throw new Fail("no such item")).ToArray();
            long gain = GuardianMaterialExp(me, g, mats);
            UseGuardians(me, uid, mats);
            foreach (JsonNode i in used) pcItems.Remove(i);
            me.Gold -= cost;
            g["enchant"] = enchant + n;
            AddGuardianExp(g, gain);
            return GuardianAnswer(me, g);
        }

        /// <summary>The exp the material guardians give: each one's exp times its grade's factor, times the
        /// same element bonus when it shares the target's element, each truncated.</summary>
        long GuardianMaterialExp(Account me, JsonObject target, long[] mats)
        {
            JsonObject t = GuardianRef((int)target["ref_id"]);
            long gain = 0;
            foreach (long m in mats)
            {
                JsonObject g = me.FindGuardian(m);
                JsonObject r = GuardianRef((int)g["ref_id"]);
                double exp = g["exp"] != null ? (long)g["exp"] : 0;
                JsonNode factor = GuardianRules["material_exp_factors"][((int)r["grade"]).ToString()];
                if (factor != null) exp *= (double)factor;
                if ((int)r["element_type"] == (int)t["element_type"]) exp *= (double)GuardianRules["same_element_bonus"];
                gain += (long)exp;
            }
            return gain;
        }

        /// <summary>Levels up while a level's need (level * guardian_exp_per_level) is reached, up to the grade's
        /// max level, where the exp stops.</summary>
        void AddGuardianExp(JsonObject g, long gain)
        {
            long exp = (g["exp"] != null ? (long)g["exp"] : 0) + gain;
            int level = (int)g["level"];
            int max = (int)GuardianRules["max_levels"][((int)GuardianRef((int)g["ref_id"])["grade"]).ToString()];
            int per = (int)Expedition["guardian_exp_per_level"];
            while (level < max && exp >= (long)level * per)
            {
                exp -= (long)level * per;
                level++;
            }
            g["level"] = level;
            g["exp"] = level >= max ? 0 : exp;
        }

        /// <summary>Changes a guardian into supply points: the points of its grade and pattern.</summary>
        public JsonObject change_guardian_point_req(Call c)
        {
            Account me = c.Me;
            long uid = (long)c.Req["guardian_uid"];
            JsonObject g = me.FindGuardian(uid);
            if (me.GuardianPoint >= (long)GuardianRules["max_guardian_point"]) throw new Fail("SERR_MAX_GUARDIAN_POINT_EXCEED");
            JsonObject r = GuardianRef((int)g["ref_id"]);
            JsonNode points = GuardianRules["points"][(int)r["grade"] + ":" + (int)r["pattern"]];
            if (points == null) throw new Fail("no points for guardian");
            UseGuardians(me, 0, new[] { uid });
            me.GuardianPoint += (long)points;
            return GuardianAnswer(me, null);
        }

        /// <summary>Buys a point shop slot's product with supply points: a guardian (type 1) or items (type 2).</summary>
        public JsonObject buy_guardian_point_shop_req(Call c)
        {
            Account me = c.Me;
            int slot = c.Int("slot_id");
            JsonNode p = GuardianRules["point_shop"].AsArray().FirstOrDefault(x => (int)x["slot_id"] == slot);
            if (p == null) throw new Fail("no such product");
            long price = (long)p["product_price"];
            if (me.GuardianPoint < price) throw new Fail("not enough guardian point");
            int refId = (int)p["product_ref_id"], count = (int)p["product_count"];
            me.GuardianPoint -= price;
            if ((int)p["product_type"] == 1)
            {
                for (int i = 0; i < count; i++)
                    me.Guardians.Add(new JsonObject { ["guardian_uid"] = s.NewGuardianUid(), ["ref_id"] = refId, ["level"] = 1, ["enchant"] = 0 });
            }
            else
            {
                GiveItem(me, refId, count);
            }
            return GuardianAnswer(me, null);
        }

        public JsonObject rename_guardian_req(Call c)
        {
            Account me = c.Me;
            JsonObject g = me.FindGuardian((long)c.Req["guardian_uid"]);
            g["name"] = Name(c);
            return GuardianAnswer(me, g);
        }

        /// <summary>A guardian at its enchant capacity becomes the next grade of its evolution group,
        /// using up guardians of its grade and gold.</summary>
        public JsonObject evolve_guardian_req(Call c)
        {
            Account me = c.Me;
            long uid = (long)c.Req["guardian_uid"];
            JsonObject g = me.FindGuardian(uid);
            JsonObject r = GuardianRef((int)g["ref_id"]);
            if ((int)g["enchant"] < (int)r["enchant_capacity"]) throw new Fail("need more enchant");
            JsonNode next = GuardianRules["refs"].AsArray().FirstOrDefault(x => (int)x["evolution_group"] == (int)r["evolution_group"] && (int)x["grade"] == (int)r["grade"] + 1);
            if (next == null) throw new Fail("max grade");
            JsonObject rule = GuardianRules["evolution"].AsObject();
            long[] mats = Uids(c.Arr("material_guardian_uids"));
            if (mats.Length != (int)rule["materials"]) throw new Fail("invalid material count");
            foreach (long m in mats)
                if ((int)GuardianRef((int)me.FindGuardian(m)["ref_id"])["grade"] != (int)r["grade"]) throw new Fail("invalid material grade");
            if (me.Gold < (int)rule["gold"]) throw new Fail("not enough gold");
            UseGuardians(me, uid, mats);
            me.Gold -= (int)rule["gold"];
            g["ref_id"] = (int)next["ref_id"];
            g["enchant"] = 0;
            return GuardianAnswer(me, g);
        }

        /// <summary>Raises one of the guardian's skills (its grade opens skill_count of them) a level,
        /// for the gold of the level reached.</summary>
        public JsonObject learn_guardian_skill_req(Call c)
        {
            Account me = c.Me;
            JsonObject g = me.FindGuardian((long)c.Req["guardian_uid"]);
            int slot = c.Int("skill_slot");
            if (slot < 1 || slot > (int)GuardianRef((int)g["ref_id"])["skill_count"]) throw new Fail("skill locked");
            JsonObject rule = GuardianRules["skill"].AsObject();
            JsonArray skills = (g["skills"] ??= new JsonArray()).AsArray();
            JsonNode skill = skills.FirstOrDefault(x => (int)x["slot"] == slot);
            int level = skill == null ? 0 : (int)skill["level"];
            if (level >= (int)rule["max_level"]) throw new Fail("max skill level");
            int cost = (int)rule["gold"] * (level + 1);
            if (me.Gold < cost) throw new Fail("not enough gold");
            me.Gold -= cost;
            if (skill == null) skills.Add(new JsonObject { ["slot"] = slot, ["level"] = 1 });
            else skill["level"] = level + 1;
            return GuardianAnswer(me, g);
        }

        JsonObject CommentJson(JsonObject cm)
        {
            JsonObject o = cm.DeepClone().AsObject();
            o["like"] = likes[(long)cm["comment_uid"]].Count;
            return o;
        }

        /// <summary>A page of a guardian id's comments in a language ("all": any), by date (newest first) or likes;
        /// the first page also gives the best liked ones.</summary>
        public JsonObject load_guardian_comment_req(Call c)
        {
            int refId = c.Int("guardian_ref_id"), page = c.Int("page");
            string lang = c.Str("lang"), sort = c.Str("sort");
            int size = (int)GuardianRules["comment_page_size"];
            List<JsonObject> all = comments.Where(x => (int)x["board_id"] == refId && (lang == "all" || (string)x["lang"] == lang)).Reverse().ToList();
            IEnumerable<JsonObject> sorted = sort == "like" ? all.OrderByDescending(x => likes[(long)x["comment_uid"]].Count) : all;
            JsonObject answer = new JsonObject
            {
                ["page"] = page,
                ["total_page"] = (all.Count + size - 1) / size,
                ["_comments"] = new JsonArray(sorted.Skip(page * size).Take(size).Select(x => (JsonNode)CommentJson(x)).ToArray()),
            };
            if (page == 0)
                answer["_best_comments"] = new JsonArray(all.Where(x => likes[(long)x["comment_uid"]].Count > 0).OrderByDescending(x => likes[(long)x["comment_uid"]].Count)
                    .Take((int)GuardianRules["best_comments"]).Select(x => (JsonNode)CommentJson(x)).ToArray());
            return answer;
        }

        /// <summary>Writes on the board of a guardian id (the guardian's kind, common to its evolutions); a comment
        /// tagged with the writer's guardian (guardian_uid, else 0) needs one of that kind.</summary>
        public JsonObject post_guardian_comment_req(Call c)
        {
            Account me = c.Me;
            long guardianUid = (long)c.Req["guardian_uid"];
            JsonObject g = guardianUid == 0 ? null : me.FindGuardian(guardianUid);
            int refId = c.Int("guardian_ref_id");
            if (g != null && (int)GuardianRef((int)g["ref_id"])["guardian_id"] != refId) throw new Fail("not my guardian");
            string message = c.Str("message").Trim();
            if (message.Length == 0) throw new Fail("empty message");
            long uid = comments.Count == 0 ? 1 : (long)comments[comments.Count - 1]["comment_uid"] + 1;
            JsonObject cm = new JsonObject
            {
                ["comment_uid"] = uid, ["writer_uid"] = me.UserUid, ["nickname"] = me.Nickname, ["user_level"] = me.MainLevel, ["board_id"] = refId,
                ["guardian_uid"] = guardianUid, ["guardian_ref_id"] = g == null ? 0 : (int)g["ref_id"], ["guardian_level"] = g == null ? 0 : (int)g["level"],
                ["lang"] = c.Str("lang"), ["message"] = message, ["date"] = State.Time(s.Now)
            };
            comments.Add(cm);
            likes[uid] = new HashSet<string>();
            return new JsonObject { ["_comment"] = CommentJson(cm) };
        }

        /// <summary>One like per account on another's comment.</summary>
        public JsonObject like_guardian_comment_req(Call c)
        {
            Account me = c.Me;
            long uid = (long)c.Req["comment_uid"];
            JsonObject cm = comments.FirstOrDefault(x => (long)x["comment_uid"] == uid && (int)x["writer_uid"] == c.Int("writer_uid"));
            if (cm == null) throw new Fail("no such comment");
            if ((int)cm["writer_uid"] == me.UserUid) throw new Fail("my comment");
            if (!likes[uid].Add(me.Key)) throw new Fail("already liked");
            return new JsonObject { ["_comment"] = CommentJson(cm) };
        }

        public JsonObject delete_guardian_comment_req(Call c)
        {
            Account me = c.Me;
            long uid = (long)c.Req["comment_uid"];
            JsonObject cm = comments.FirstOrDefault(x => (long)x["comment_uid"] == uid);
            if (cm == null) throw new Fail("no such comment");
            if ((int)cm["writer_uid"] != me.UserUid) throw new Fail("not my comment");
            comments.Remove(cm);
            return new JsonObject();
        }

        /// <summary>The vote event under way, and the caller's tokens in it (a new event gives the full count).</summary>
        JsonObject VoteEvent(Account me)
        {
            JsonObject ev = GuardianRules["op_vote"].AsObject();
            if (voteEnd == DateTime.MinValue)
            {
                voteStart = s.Now.AddDays(-(double)ev["started_days_ago"]);
                voteEnd = s.Now.AddDays((double)ev["days_left"]);
            }
            if (me.VoteEventRefId != (int)ev["event_ref_id"])
            {
                me.VoteEventRefId = (int)ev["event_ref_id"];
                me.VoteCount = (int)ev["vote_count"];
            }
            return ev;
        }

        JsonObject VoteAnswer(Account me, JsonObject ev)
        {
            return new JsonObject
            {
                ["vote_count"] = me.VoteCount, ["server_time"] = State.Time(s.Now),
                ["over_power_groups"] = new JsonArray(ev["over_power_groups"].AsArray().Select(x => (JsonNode)(int)x).ToArray()),
                ["over_power_season_id"] = (int)ev["over_power_season_id"],
                ["event"] = new JsonObject { ["event_ref_id"] = (int)ev["event_ref_id"], ["start_date"] = State.Time(voteStart), ["end_date"] = State.Time(voteEnd) }
            };
        }

        public JsonObject load_op_guardian_vote_count_req(Call c)
        {
            Account me = c.Me;
            return VoteAnswer(me, VoteEvent(me));
        }

        /// <summary>Each entry is one token on a candidate evolution group, while the event runs.</summary>
        public JsonObject vote_op_guardian_req(Call c)
        {
            Account me = c.Me;
            JsonObject ev = VoteEvent(me);
            if (s.Now >= voteEnd) throw new Fail("vote ended");
            int[] ids = c.Arr("evolution_ids").Select(x => (int)x).ToArray();
            if (ids.Length == 0 || ids.Length > me.VoteCount) throw new Fail("invalid vote count");
            int[] candidates = ev["candidates"].AsArray().Select(x => (int)x).ToArray();
            if (ids.Any(id => !candidates.Contains(id))) throw new Fail("not a candidate");
            foreach (int id in ids) votes[id] = (votes.TryGetValue(id, out int n) ? n : 0) + 1;
            me.VoteCount -= ids.Length;
            return VoteAnswer(me, ev);
        }

        /// <summary>Users who have a guardian of the ref id: nickname, level and that guardian's level.</summary>
        public JsonObject load_guardian_summoned_users_req(Call c)
        {
            int refId = c.Int("guardian_ref_id");
            JsonArray users = new JsonArray();
            foreach (Account a in s.Accounts.Values)
            {
                JsonNode g = a.Guardians.FirstOrDefault(x => (int)x["ref_id"] == refId);
                if (g != null) users.Add(new JsonObject { ["user_uid"] = a.UserUid, ["nickname"] = a.Nickname, ["level"] = a.MainLevel, ["guardian_level"] = (int)g["level"] });
            }
            return new JsonObject { ["_users"] = users };
        }
    }
}
