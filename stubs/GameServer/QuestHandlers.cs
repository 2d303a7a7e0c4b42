// Stand-in for the game's server: main quests (accept, progress, clear with rewards), sub quest
// missions (accept, progress, reward), daily quests (progress, reward), the characters' skills
// (learn, reset) and the guardian expedition (regions, send, instant finish, rewards with exp).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The last expedition region opened (0: none) and the missions sent: state, end_time, guardian_uids.</summary>
        public int ExpeditionRegion;
        public Dictionary<int, JsonObject> ExpeditionMissions = new Dictionary<int, JsonObject>();

        /// <summary>Main quests by quest ref id: accepted, cleared, goal counts.</summary>
        public Dictionary<int, JsonObject> QuestMain = new Dictionary<int, JsonObject>();

        /// <summary>Whether the reward for rewarding enough sub quest missions is taken.</summary>
        public bool SubMissionCompleteReceived;

        /// <summary>Whether the reward for doing all the daily quests is taken.</summary>
        public bool SubTrainDailyReceived;

        /// <summary>
        /// Counts n for every goal of that mission type on that map and target (target 0: any) of
        /// the accepted main quests and sub quest missions, up to the goal.
        /// </summary>
        public void QuestProgress(short missionType, int map, int target, int n)
        {
            foreach (JsonObject q in QuestMain.Values)
            {
                if ((int)q["accepted"] == 0 || (int)q["cleared"] == 1) continue;
                JsonArray subs = q["subs"].AsArray(), counts = q["sub_counts"].AsArray();
                for (int i = 0; i < subs.Count; i++)
                    if (Matches(subs[i], missionType, map, target))
                        counts[i] = Math.Min((int)counts[i] + n, (int)subs[i]["goal_count"]);
            }
            foreach (JsonNode m in SubQuestMission)
                if (((int?)m["accepted"] ?? 0) == 1 && Matches(m, missionType, map, target))
                    m["current_count"] = Math.Min((int)m["current_count"] + n, (int)m["goal_count"]);
        }

        /// <summary>
        /// A cleared battle on the map: each monster (1), each dropped item (2) and the map itself
        /// (3) for the quests; one for the daily quests of battles (train_type 6, Story).
        /// </summary>
        public void BattleQuestProgress(JsonObject map, JsonArray dropped)
        {
            int id = (int)map["map_ref_id"];
            foreach (JsonNode m in map["monsters"].AsArray()) QuestProgress(1, id, (int)m["monster_ref_id"], 1);
            foreach (JsonNode d in dropped) QuestProgress(2, id, (int)d["item_ref_id"], (int)d["count"]);
            QuestProgress(3, id, 0, 1);
            foreach (JsonNode t in SubTrainQuest)
                if (((int?)t["train_type"] ?? 0) == 6 && ((int?)t["recieved_reward"] ?? 0) == 0)
                    t["current_count"] = Math.Min((int)t["current_count"] + 1, (int)t["goal_count"]);
        }

        static bool Matches(JsonNode goal, short missionType, int map, int target)
        {
            int t = (int?)goal["target_ref_id"] ?? 0;
            return (int)goal["mission_type"] == missionType && ((int?)goal["map_ref_id"] ?? 0) == map && (t == 0 || t == target);
        }
    }

    public sealed partial class Handlers
    {
        /// <summary>The quest table in order; a quest is open once every quest before it is cleared.</summary>
        JsonArray Quests { get { return s.Rules["quest_main"].AsArray(); } }

        JsonObject QuestState(Account me, JsonNode quest)
        {
            int id = (int)quest["quest_ref_id"];
            if (!me.QuestMain.TryGetValue(id, out JsonObject q))
            {
                JsonArray counts = new JsonArray();
                foreach (JsonNode _ in quest["subs"].AsArray()) counts.Add(0);
                q = me.QuestMain[id] = new JsonObject { ["quest_ref_id"] = id, ["accepted"] = 0, ["cleared"] = 0, ["subs"] = quest["subs"].DeepClone(), ["sub_counts"] = counts };
            }
            return q;
        }

        /// <summary>The cleared quests and the first open one.</summary>
        JsonArray QuestList(Account me)
        {
            JsonArray list = new JsonArray();
            foreach (JsonNode quest in Quests)
            {
                JsonObject q = QuestState(me, quest);
                list.Add(new JsonObject { ["quest_ref_id"] = q["quest_ref_id"].DeepClone(), ["accepted"] = q["accepted"].DeepClone(), ["cleared"] = q["cleared"].DeepClone(), ["sub_counts"] = q["sub_counts"].DeepClone() });
                if ((int)q["cleared"] == 0) break;
            }
            return list;
        }

        JsonObject OpenQuest(Account me, int id)
        {
            foreach (JsonNode quest in Quests)
            {
                JsonObject q = QuestState(me, quest);
                if ((int)q["cleared"] == 1) continue;
                if ((int)quest["quest_ref_id"] != id) throw new Fail("quest locked");
                return q;
            }
            throw new Fail("quest locked");
        }

        /// <summary>Gold (10), gem (30), potion item (50) or friendship points (70), the item to the current character.</summary>
        void Pay(Account me, int type, int refId, int count, JsonArray items)
        {
            switch (type)
            {
                case 10: me.Gold += count; break;
                case 30: me.Cash += count; break;
                case 70: me.FriendshipPoint += count; break;
                case 50:
                    items.Add(new JsonObject { ["item_uid"] = GiveItem(me, refId, count)["item_uid"].DeepClone(), ["item_ref_id"] = refId, ["count"] = count });
                    break;
            }
        }

        public JsonObject load_user_quest_main_req(Call c)
        {
            return new JsonObject { ["_user_quest_main"] = QuestList(c.Me) };
        }

        public JsonObject accept_quest_main_req(Call c)
        {
            Account me = c.Me;
            JsonObject q = OpenQuest(me, c.Int("quest_ref_id"));
            if ((int)q["accepted"] == 1) throw new Fail("already accepted");
            q["accepted"] = 1;
            return new JsonObject { ["_user_quest_main"] = QuestList(me) };
        }

        /// <summary>
        /// An accepted quest with every goal reached pays its rewards (of those to choose from,
        /// is_select, only the chosen row) and opens the next.
        /// </summary>
        public JsonObject clear_quest_main_req(Call c)
        {
            Account me = c.Me;
            int id = c.Int("quest_ref_id");
            JsonObject q = OpenQuest(me, id);
            JsonArray subs = q["subs"].AsArray(), counts = q["sub_counts"].AsArray();
            if ((int)q["accepted"] == 0 || Enumerable.Range(0, subs.Count).Any(i => (int)counts[i] < (int)subs[i]["goal_count"])) throw new Fail("not completed");
            JsonArray rewards = Quests.First(x => (int)x["quest_ref_id"] == id)["rewards"].AsArray();
            int chosen = c.Int("reward_selected_ref_id");
            bool choose = rewards.Any(r => ((int?)r["is_select"] ?? 0) == 1);
            if (choose && !rewards.Any(r => ((int?)r["is_select"] ?? 0) == 1 && (int)r["ref_id"] == chosen)) throw new Fail("must select reward");
            q["cleared"] = 1;
            JsonArray items = new JsonArray();
            foreach (JsonNode r in rewards)
                if (((int?)r["is_select"] ?? 0) == 0 || (int)r["ref_id"] == chosen)
                    Pay(me, (int)r["reward_type"], (int?)r["reward_ref_id"] ?? 0, (int)r["reward_count"], items);
            return new JsonObject { ["_user_game"] = me.UserGame(), ["reward_items"] = items, ["_user_quest_main"] = QuestList(me) };
        }

        JsonNode SubMission(Account me, int slot)
        {
            JsonNode m = me.SubQuestMission.FirstOrDefault(x => (int)x["slot_index"] == slot);
            if (m == null) throw new Fail("no such slot");
            return m;
        }

        public JsonObject accept_sub_quest_mission_req(Call c)
        {
            Account me = c.Me;
            JsonNode m = SubMission(me, c.Int("slot_index"));
            if (((int?)m["accepted"] ?? 0) == 1) throw new Fail("already accepted");
            m["accepted"] = 1;
            return new JsonObject { ["_user_sub_quest_mission"] = me.SubQuestMission.DeepClone() };
        }

        /// <summary>The slot's reward once its goal is reached, once.</summary>
        public JsonObject get_sub_quest_mission_reward_req(Call c)
        {
            Account me = c.Me;
            JsonNode m = SubMission(me, c.Int("slot_index"));
            if (((int?)m["recieved_reward"] ?? 0) == 1) throw new Fail("already received");
            if (((int?)m["accepted"] ?? 0) == 0 || (int)m["current_count"] < (int)m["goal_count"]) throw new Fail("not completed");
            m["recieved_reward"] = 1;
            JsonArray items = new JsonArray();
            Pay(me, (int?)m["reward_type"] ?? 0, (int?)m["reward_ref_id"] ?? 0, (int?)m["reward_value"] ?? 0, items);
            return new JsonObject { ["_user_game"] = me.UserGame(), ["reward_items"] = items, ["_user_sub_quest_mission"] = me.SubQuestMission.DeepClone(), ["_user_sub_quest_mission_complete"] = SubMissionComplete(me) };
        }

        /// <summary>A daily (sub train) quest's reward once its goal is reached, once.</summary>
        public JsonObject get_sub_train_quest_reward_req(Call c)
        {
            Account me = c.Me;
            int slot = c.Int("slot_index");
            JsonNode t = me.SubTrainQuest.FirstOrDefault(x => (int)x["slot_index"] == slot);
            if (t == null) throw new Fail("no such slot");
            if (((int?)t["recieved_reward"] ?? 0) == 1) throw new Fail("already received");
            if ((int)t["current_count"] < (int)t["goal_count"]) throw new Fail("not completed");
            t["recieved_reward"] = 1;
            JsonArray items = new JsonArray();
            Pay(me, (int?)t["reward_type"] ?? 0, (int?)t["reward_ref_id"] ?? 0, (int?)t["reward_value"] ?? 0, items);
            return new JsonObject { ["_user_game"] = me.UserGame(), ["reward_items"] = items, ["_user_sub_train_quest"] = me.SubTrainQuest.DeepClone(), ["_user_sub_train_quest_daily"] = SubTrainDaily(me) };
        }

        /// <summary>The reward for doing all the daily quests (paid by the battle that does the last of them) and whether it is taken.</summary>
        JsonObject SubTrainDaily(Account me)
        {
            JsonObject daily = s.Rules["sub_train_quest_daily"].DeepClone().AsObject();
            daily["received"] = me.SubTrainDailyReceived ? 1 : 0;
            return daily;
        }

        /// <summary>The missions rewarded, how many the complete reward takes, whether it is taken, and the reward.</summary>
        JsonObject SubMissionComplete(Account me)
        {
            JsonObject complete = s.Rules["sub_quest_mission_complete"].DeepClone().AsObject();
            complete["recieved_count"] = me.SubQuestMission.Count(m => ((int?)m["recieved_reward"] ?? 0) == 1);
            complete["received"] = me.SubMissionCompleteReceived ? 1 : 0;
            return complete;
        }

        /// <summary>Once goal_count missions are rewarded, their complete reward, once.</summary>
        public JsonObject get_sub_quest_mission_complete_reward_req(Call c)
        {
            Account me = c.Me;
            JsonObject complete = SubMissionComplete(me);
            if (me.SubMissionCompleteReceived) throw new Fail("already received");
            if ((int)complete["recieved_count"] < (int)complete["goal_count"]) throw new Fail("not completed");
            me.SubMissionCompleteReceived = true;
            JsonArray items = new JsonArray();
            Pay(me, (int)complete["reward_type"], (int)complete["reward_ref_id"], (int)complete["reward_value"], items);
            return new JsonObject { ["_user_game"] = me.UserGame(), ["reward_items"] = items, ["_user_sub_quest_mission_complete"] = SubMissionComplete(me) };
        }

        JsonObject SkillAnswer(Pc pc)
        {
            return new JsonObject { ["_pc_skill_active"] = pc.Data["skill_active"].DeepClone(), ["passive_skill_point"] = pc["passive_skill_point"] };
        }

        /// <summary>
        /// A level more of a skill of the character's class for a skill point, once the points put
        /// into its skills reach the skill's learnable_picked_point.
        /// </summary>
        public JsonObject learn_skill_active_req(Call c)
        {
            Pc pc = c.Me.FindPc(c.Int("pc_uid"));
            int id = c.Int("skill_ref_id");
            JsonNode skill = s.Rules["skills"].AsArray().FirstOrDefault(k => (int)k["ref_id"] == id && (int)k["assoc_class"] == pc["class_type"]);
            if (skill == null) throw new Fail("no such skill");
            JsonArray learned = pc.Data["skill_active"].AsArray();
            JsonNode mine = learned.FirstOrDefault(k => (int)k["skill_ref_id"] == id);
            int level = mine == null ? 0 : (int)mine["level"];
            if (level >= (int)skill["max_level"]) throw new Fail("max level");
            if (learned.Sum(k => (int)k["level"]) < (int)skill["learnable_picked_point"]) throw new Fail("skill locked");
            if (pc["passive_skill_point"] < 1) throw new Fail("not enough skill point");
            if (mine == null) learned.Add(new JsonObject { ["skill_ref_id"] = id, ["level"] = 1 });
            else mine["level"] = level + 1;
            pc["passive_skill_point"] -= 1;
            return SkillAnswer(pc);
        }

        /// <summary>
        /// The points put into the character's passive skills (talents: skill_type1 2) back, for
        /// passive_skill_reset_cash; the other skills stay.
        /// </summary>
        public JsonObject reset_passive_skill_req(Call c)
        {
            Account me = c.Me;
            Pc pc = me.FindPc(c.Int("pc_uid"));
            JsonArray learned = pc.Data["skill_active"].AsArray();
            HashSet<int> passive = new HashSet<int>(s.Rules["skills"].AsArray().Where(k => (int)k["skill_type1"] == 2).Select(k => (int)k["ref_id"]));
            List<JsonNode> reset = learned.Where(k => passive.Contains((int)k["skill_ref_id"])).ToList();
            if (reset.Count == 0) throw new Fail("nothing to reset");
            if (me.Cash < s.Rule("passive_skill_reset_cash")) throw new Fail("not enough cash");
            me.Cash -= s.Rule("passive_skill_reset_cash");
            foreach (JsonNode k in reset)
            {
                pc["passive_skill_point"] += (int)k["level"];
                learned.Remove(k);
            }
            JsonObject answer = SkillAnswer(pc);
            answer["cash"] = me.Cash;
            return answer;
        }

        /// <summary>Every point put into the character's skills back, for skill_reset_cash.</summary>
        public JsonObject reset_skill_active_req(Call c)
        {
            Account me = c.Me;
            Pc pc = me.FindPc(c.Int("pc_uid"));
            JsonArray learned = pc.Data["skill_active"].AsArray();
            int used = learned.Sum(k => (int)k["level"]);
            if (used == 0) throw new Fail("nothing to reset");
            if (me.Cash < s.Rule("skill_reset_cash")) throw new Fail("not enough cash");
            me.Cash -= s.Rule("skill_reset_cash");
            pc["passive_skill_point"] += used;
            learned.Clear();
            JsonObject answer = SkillAnswer(pc);
            answer["cash"] = me.Cash;
            return answer;
        }

        JsonObject Expedition { get { return s.Rules["expedition"].AsObject(); } }

        /// <summary>The highest region whose open_level the account's level reaches.</summary>
        int OpenableRegion(Account me)
        {
            return Expedition["regions"].AsArray().Where(r => (int)r["open_level"] <= me.MainLevel).Select(r => (int)r["region_index"]).DefaultIfEmpty(0).Max();
        }

        /// <summary>The mission's state (1 ready, 2 running, 3 ended) with its end time and guardians.</summary>
        JsonObject MissionState(Account me, JsonNode mission)
        {
            int id = (int)mission["mission_ref_id"];
            JsonObject m = new JsonObject { ["mission_ref_id"] = id, ["region_index"] = mission["region_index"].DeepClone(), ["occupation_ref_id"] = 0, ["state"] = 1, ["end_time"] = "", ["guardian_uids"] = new JsonArray() };
            if (me.ExpeditionMissions.TryGetValue(id, out JsonObject sent))
            {
                m["state"] = s.Now >= DateTime.Parse((string)sent["end_time"]) ? 3 : 2;
                m["end_time"] = sent["end_time"].DeepClone();
                m["guardian_uids"] = sent["guardian_uids"].DeepClone();
            }
            return m;
        }

        /// <summary>The missions of the opened regions, or only the ones sent; no friend's guardian is ever out (friend_guardians): only the user's own are sent.</summary>
        JsonObject ExpeditionJson(Account me, bool sentOnly)
        {
            JsonArray missions = new JsonArray();
            foreach (JsonNode mission in Expedition["missions"].AsArray())
                if ((int)mission["region_index"] <= me.ExpeditionRegion && (!sentOnly || me.ExpeditionMissions.ContainsKey((int)mission["mission_ref_id"])))
                    missions.Add(MissionState(me, mission));
            return new JsonObject { ["opened_region"] = me.ExpeditionRegion, ["openable_region"] = OpenableRegion(me), ["missions"] = missions, ["friend_guardians"] = new JsonArray() };
        }

        JsonObject ExpeditionAnswer(Account me) { return new JsonObject { ["_user_expedition"] = ExpeditionJson(me, false) }; }

        JsonNode ExpeditionMission(Account me, int id)
        {
            JsonNode mission = Expedition["missions"].AsArray().FirstOrDefault(m => (int)m["mission_ref_id"] == id);
            if (mission == null) throw new Fail("no such mission");
            if ((int)mission["region_index"] > me.ExpeditionRegion) throw new Fail("region locked");
            return mission;
        }

        public JsonObject load_user_expedition_req(Call c) { return ExpeditionAnswer(c.Me); }

        public JsonObject view_my_expedition_missions_req(Call c) { return new JsonObject { ["_user_expedition"] = ExpeditionJson(c.Me, true) }; }

        /// <summary>Only the region after the last opened one, once the level reaches it, for its gold.</summary>
        public JsonObject open_expedition_region_req(Call c)
        {
            Account me = c.Me;
            int index = c.Int("region_index");
            if (index != me.ExpeditionRegion + 1 || index > OpenableRegion(me)) throw new Fail("region locked");
            int gold = (int)Expedition["regions"].AsArray().First(r => (int)r["region_index"] == index)["open_gold"];
            if (me.Gold < gold) throw new Fail("not enough gold");
            me.Gold -= gold;
            me.ExpeditionRegion = index;
            JsonObject answer = ExpeditionAnswer(me);
            answer["_user_game"] = me.UserGame();
            return answer;
        }

        /// <summary>The mission's number of the account's guardians, none already out, for mission_time minutes.</summary>
        public JsonObject send_expedition_req(Call c)
        {
            Account me = c.Me;
            int id = c.Int("mission_ref_id");
            JsonNode mission = ExpeditionMission(me, id);
            if (me.ExpeditionMissions.ContainsKey(id)) throw new Fail("mission busy");
            JsonArray uids = c.Arr("guardian_uids");
            if (uids.Count != (int)mission["guardian_count"]) throw new Fail("wrong guardian count");
            foreach (JsonNode uid in uids)
            {
                if (!me.Guardians.Any(g => (long)g["guardian_uid"] == (long)uid)) throw new Fail("no such guardian");
                if (me.ExpeditionMissions.Values.Any(m => m["guardian_uids"].AsArray().Any(u => (long)u == (long)uid))) throw new Fail("guardian busy");
            }
            me.ExpeditionMissions[id] = new JsonObject { ["end_time"] = State.Time(s.Now.AddMinutes((int)mission["mission_time"])), ["guardian_uids"] = uids.DeepClone() };
            return ExpeditionAnswer(me);
        }

        /// <summary>A running mission ends now for instant_finish_cash per started 10 minutes left.</summary>
        public JsonObject finish_expedition_instant_req(Call c)
        {
            Account me = c.Me;
            int id = c.Int("mission_ref_id");
            ExpeditionMission(me, id);
            if (!me.ExpeditionMissions.TryGetValue(id, out JsonObject sent) || s.Now >= DateTime.Parse((string)sent["end_time"])) throw new Fail("not running");
            int cost = (int)Math.Ceiling((DateTime.Parse((string)sent["end_time"]) - s.Now).TotalMinutes / 10) * (int)Expedition["instant_finish_cash"];
            if (me.Cash < cost) throw new Fail("not enough cash");
            me.Cash -= cost;
            sent["end_time"] = State.Time(s.Now);
            JsonObject answer = ExpeditionAnswer(me);
            answer["_user_game"] = me.UserGame();
            return answer;
        }

        /// <summary>
        /// An ended mission pays its rewards (1 gold, 2 cash, 3 item; also summed as reward_gold_amount,
        /// reward_cash_amount and the items by uid, reward_item_count) and its guardian_exp to each
        /// guardian sent, a level for each level * guardian_exp_per_level; the mission is ready again.
        /// </summary>
        public JsonObject complete_expedition_req(Call c)
        {
            Account me = c.Me;
            int id = c.Int("mission_ref_id");
            JsonNode mission = ExpeditionMission(me, id);
            if (!me.ExpeditionMissions.TryGetValue(id, out JsonObject sent) || s.Now < DateTime.Parse((string)sent["end_time"])) throw new Fail("not finished");
            me.ExpeditionMissions.Remove(id);
            JsonArray items = new JsonArray();
            foreach (JsonNode r in mission["rewards"].AsArray())
                Pay(me, new[] { 0, 10, 30, 50 }[(int)r["type"]], (int)r["ref_id"], (int)r["amount"], items);
            JsonArray changed = new JsonArray();
            foreach (JsonNode uid in sent["guardian_uids"].AsArray())
            {
                JsonNode g = me.Guardians.First(x => (long)x["guardian_uid"] == (long)uid);
                int before = (int)g["level"], exp = ((int?)g["exp"] ?? 0) + (int)mission["guardian_exp"];
                while (exp >= (int)g["level"] * (int)Expedition["guardian_exp_per_level"])
                {
                    exp -= (int)g["level"] * (int)Expedition["guardian_exp_per_level"];
                    g["level"] = (int)g["level"] + 1;
                }
                g["exp"] = exp;
                changed.Add(new JsonObject { ["guardian_uid"] = uid.DeepClone(), ["level_before"] = before, ["level"] = g["level"].DeepClone(), ["exp"] = exp });
            }
            JsonObject answer = ExpeditionAnswer(me);
            answer["rewards"] = mission["rewards"].DeepClone();
            answer["reward_gold_amount"] = mission["rewards"].AsArray().Where(r => (int)r["type"] == 1).Sum(r => (int)r["amount"]);
            answer["reward_cash_amount"] = mission["rewards"].AsArray().Where(r => (int)r["type"] == 2).Sum(r => (int)r["amount"]);
            answer["reward_item_count"] = new JsonArray(items.Select(i => (JsonNode)new JsonObject { ["item_uid"] = i["item_uid"].DeepClone(), ["count"] = i["count"].DeepClone() }).ToArray());
            answer["guardians"] = changed;
            answer["reward_items"] = items;
            answer["_guardians"] = me.Guardians.DeepClone();
            answer["_user_game"] = me.UserGame();
            return answer;
        }
    }
}
