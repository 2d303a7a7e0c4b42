// Stand-in for the game's server: challenge mode (start, finish, recharge, ranking, weekly reward)
// and event battles (start, finish).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Handlers
    {
        JsonObject ChallengeJson(Account me)
        {
            return new JsonObject
            {
                ["challenge_mode_ref_id"] = (int)s.ChallengeMode["ref_id"],
                ["map_ref_id"] = (int)s.ChallengeMode["map_ref_id"],
                ["turns"] = (int)s.ChallengeMode["turns"],
                ["count"] = me.ChallengeCount,
                ["max_count"] = (int)s.ChallengeMode["max_count"],
                ["best_score"] = me.BestScore,
                ["grade"] = Grade(me.BestScore),
                ["next_grade"] = NextGrade(me.BestScore)?["grade"]?.GetValue<int>() ?? 0,
                ["next_grade_min_score"] = NextGrade(me.BestScore)?["min_score"]?.GetValue<int>() ?? 0,
                ["grades"] = s.ChallengeMode["grades"].DeepClone(),
                ["rank"] = RankOf(me),
                ["top_rate"] = RankOf(me) == 0 ? 0.0 : RankOf(me) * 100.0 / Ranking().Count
            };
        }

        /// <summary>The lowest grade above the score's grade (the challenge's mission); null past the last.</summary>
        JsonNode NextGrade(int score)
        {
            int grade = Grade(score);
            return s.ChallengeMode["grades"].AsArray().Where(g => (int)g["grade"] > grade).OrderBy(g => (int)g["grade"]).FirstOrDefault();
        }

        /// <summary>The highest grade whose min_score the score reaches; 0 below every grade.</summary>
        int Grade(int score)
        {
            int grade = 0;
            foreach (JsonNode g in s.ChallengeMode["grades"].AsArray())
                if (score >= (int)g["min_score"]) grade = Math.Max(grade, (int)g["grade"]);
            return grade;
        }

        void CheckChallengeMode(Call c)
        {
            if (c.Int("challenge_mode_ref_id") != (int)s.ChallengeMode["ref_id"]) throw new Fail("no such challenge mode");
        }

        public JsonObject start_new_challenge_mode_battle_step1_v1_req(Call c)
        {
            Account me = c.Me;
            CheckChallengeMode(c);
            if (me.ChallengeCount <= 0) throw new Fail("not enough challenge count");
            me.ChallengeCount--;
            me.InChallenge = true;
            return new JsonObject { ["challenge_info"] = ChallengeJson(me), ["_field_monster_info"] = s.Maps[(int)s.ChallengeMode["map_ref_id"]]["monsters"].DeepClone() };
        }

        JsonObject ChallengeStep2(Account me, string achievementKey)
        {
            if (!me.InChallenge) throw new Fail("challenge not started");
            return new JsonObject
            {
                [achievementKey] = me.Progress(s, "challenge_play"),
                ["_user_sub_train_quest"] = me.SubTrainQuest.DeepClone(),
                ["_user_sub_quest_mission"] = me.SubQuestMission.DeepClone()
            };
        }

        public JsonObject start_new_challenge_mode_battle_step2_req(Call c)
        {
            Account me = c.Me;
            me.FindPc(c.Int("pc_uid"));
            return ChallengeStep2(me, "_user_achievement");
        }

        public JsonObject start_new_challenge_mode_battle_step2_v1_req(Call c)
        {
            return ChallengeStep2(c.Me, "user_achievement");
        }

        /// <summary>
        /// Gold for the score and boss level; a new best score that reaches a higher grade adds
        /// that grade's rewards; the challenge info after it (best score, rank).
        /// </summary>
        JsonObject FinishChallenge(Call c, JsonArray record)
        {
            Account me = c.Me;
            if (!me.InChallenge) throw new Fail("challenge not started");
            int score = c.Int("battle_score");
            int bossLevel = c.Int("boss_level");
            if (score < 0 || bossLevel < 0) throw new Fail("invalid score");
            me.InChallenge = false;

            int gold = (int)(score * (double)s.ChallengeMode["gold_per_score"]) + bossLevel * (int)s.ChallengeMode["gold_per_boss_level"];
            me.Gold += gold;
            JsonObject answer = new JsonObject { ["gold"] = gold, ["score"] = score };

            int oldGrade = Grade(me.BestScore);
            if (score > me.BestScore)
            {
                me.BestScore = score;
                me.BestRecord = record;
            }
            int newGrade = Grade(me.BestScore);
            answer["grade_updated"] = newGrade > oldGrade;
            if (newGrade > oldGrade)
            {
                JsonNode reward = s.ChallengeMode["grades"].AsArray().First(g => (int)g["grade"] == newGrade);
                me.Gold += (int)reward["gold"];
                me.Cash += (int)reward["cash"];
                me.FriendshipPoint += (int)reward["friendship_point"];
                JsonArray items = new JsonArray();
                foreach (JsonNode item in reward["items"].AsArray())
                {
                    JsonObject given = item.DeepClone().AsObject();
                    given["item_uid"] = GiveItem(me, (int)item["item_ref_id"], (int)item["count"])["item_uid"].DeepClone();
                    items.Add(given);
                }
                answer["gold_to_best_score"] = (int)reward["gold"];
                answer["cash_to_best_score"] = (int)reward["cash"];
                answer["friendship_point_to_best_score"] = (int)reward["friendship_point"];
                answer["reward_items_to_best_score"] = items;
                answer["reward_item_count_to_best_score"] = new JsonArray(items.Select(i => (JsonNode)new JsonObject { ["item_uid"] = i["item_uid"].DeepClone(), ["count"] = i["count"].DeepClone() }).ToArray());
            }
            answer["best_score"] = me.BestScore;
            answer["user_vip"] = me.Vip?.DeepClone() ?? new JsonObject();
            answer["challenge_info"] = ChallengeJson(me);
            return answer;
        }

        public JsonObject new_challenge_mode_battle_finished_req(Call c)
        {
            return FinishChallenge(c, c.Req["battle_record"] == null ? null : c.Arr("battle_record"));
        }

        public JsonObject new_challenge_mode_battle_finished_v1_req(Call c)
        {
            return FinishChallenge(c, c.Arr("battle_record"));
        }

        JsonObject Recharge(Call c)
        {
            Account me = c.Me;
            int max = (int)s.ChallengeMode["max_count"];
            if (me.ChallengeCount >= max) throw new Fail("challenge count is full");
            int cost = (int)s.ChallengeMode["recharge_cost"];
            if (me.Cash < cost) throw new Fail("not enough cash");
            me.Cash -= cost;
            me.ChallengeCount = max;
            return new JsonObject { ["_user_new_challenge_mode"] = ChallengeJson(me), ["_user_game"] = me.UserGame() };
        }

        public JsonObject recharge_new_challenge_mode_count_req(Call c) { return Recharge(c); }

        public JsonObject recharge_new_challenge_mode_count_v1_req(Call c) { return Recharge(c); }

        /// <summary>Accounts with a best score, highest first (the earlier user first on a tie).</summary>
        List<Account> Ranking()
        {
            return s.Accounts.Values.Where(a => a.BestScore > 0).OrderByDescending(a => a.BestScore).ThenBy(a => a.UserUid).ToList();
        }

        int RankOf(Account me)
        {
            return Ranking().IndexOf(me) + 1;
        }

        /// <summary>A page of the mode's ranking (empty past the last: the screen takes it as the end); ref id 0 asks for the week's ranking (the ranking screen's first tab), the same best scores.</summary>
        public JsonObject get_new_challenge_mode_ranking_req(Call c)
        {
            Account me = c.Me;
            if (c.Int("challenge_mode_ref_id") != 0) CheckChallengeMode(c);
            int page = c.Int("page");
            int size = (int)s.ChallengeMode["ranking_page_size"];
            List<Account> ranking = Ranking();
            int pages = Math.Max(1, (ranking.Count + size - 1) / size);
            if (page < 1) throw new Fail("invalid page");
            JsonArray list = new JsonArray();
            for (int i = (page - 1) * size; i < Math.Min(ranking.Count, page * size); i++)
            {
                Account a = ranking[i];
                list.Add(new JsonObject { ["rank"] = i + 1, ["account_id"] = a.Id, ["account_type"] = a.Type, ["nickname"] = a.Nickname, ["best_score"] = a.BestScore, ["class_type"] = a.Pcs.Count == 0 ? 0 : a.FindPc(a.LastPlayedPc)["class_type"], ["pc_uid"] = a.LastPlayedPc });
            }
            return new JsonObject { ["rankers"] = new JsonObject { ["page"] = page, ["total_page"] = pages, ["my_rank"] = RankOf(me), ["list"] = list } };
        }

        /// <summary>The weekly reward for a rank: the first band whose max_rank the rank is within.</summary>
        int WeeklyReward(int rank)
        {
            if (rank == 0) return 0;
            foreach (JsonNode band in s.ChallengeMode["weekly_rewards"].AsArray())
                if (rank <= (int)band["max_rank"]) return (int)band["cash"];
            return 0;
        }

        public JsonObject check_new_challenge_mode_weekly_reward_req(Call c)
        {
            Account me = c.Me;
            int rank = RankOf(me);
            return new JsonObject { ["rank"] = rank, ["reward_cash"] = WeeklyReward(rank), ["reward_received"] = me.WeeklyRewardReceived };
        }

        public JsonObject get_new_challenge_mode_weekly_reward_req(Call c)
        {
            Account me = c.Me;
            if (me.WeeklyRewardReceived) throw new Fail("already received");
            int reward = WeeklyReward(RankOf(me));
            if (reward == 0) throw new Fail("no reward");
            me.Cash += reward;
            me.WeeklyRewardReceived = true;
            return new JsonObject { ["cash"] = me.Cash };
        }

        /// <summary>
        /// Spends the map's energy and rp of the character; a friend in the team (team_type 1)
        /// gives friendship points.
        /// </summary>
        public JsonObject start_event_battle_req(Call c)
        {
            Account me = c.Me;
            if (!s.Maps.TryGetValue(c.Int("map_ref_id"), out JsonObject map)) throw new Fail("no such map");
            Pc pc = EnterMap(c, me, map);
            me.EventMap = (int)map["map_ref_id"];
            me.EventPc = pc.Uid;
            JsonObject o = EnterJson(c, me, pc);
            o["_user_field_battle_info"] = new JsonArray(new JsonObject { ["map_ref_id"] = me.EventMap, ["pc_uid"] = pc.Uid, ["team_type"] = c.Int("team_type") });
            o["_field_monster_info"] = map["monsters"].DeepClone();
            o["_user_achievement"] = new JsonArray();
            return o;
        }

        /// <summary>
        /// The character (pc_uid) pays the map's energy and rp; a friend in the team (team_type 1,
        /// team_member_*: the friend's account and user uid, as the client's PlayerCharacter.GetUserUid gives it) must be a
        /// friend and gives friendship points.
        /// </summary>
        Pc EnterMap(Call c, Account me, JsonObject map)
        {
            Pc pc = me.FindPc(c.Int("pc_uid"));
            int teamType = c.Int("team_type");
            string memberKey = c.Str("team_member_account_id") + ":" + c.Str("team_member_account_type");
            int memberUid = c.Int("team_member_uid");
            if (teamType == 1)
            {
                if (!me.Friends.Contains(memberKey)) throw new Fail("not friend");
                if (s.Accounts[memberKey].UserUid != memberUid) throw new Fail("no such member");
            }

            pc.Recharge(s);
            if (pc["energy"] < (int)map["play_energy"]) throw new Fail("not enough energy");
            if (pc["rp"] < (int)map["play_rp"]) throw new Fail("not enough rp");
            if (pc["energy"] >= pc["max_energy"]) pc.LastEnergyCharged = s.Now;
            if (pc["rp"] >= pc["max_rp"]) pc.LastRpCharged = s.Now;
            pc["energy"] -= (int)map["play_energy"];
            pc["rp"] -= (int)map["play_rp"];
            if (teamType == 1) me.FriendshipPoint += s.Rule("friend_team_friendship_point");
            me.LastPlayedPc = pc.Uid;
            return pc;
        }

        JsonObject EnterJson(Call c, Account me, Pc pc)
        {
            return new JsonObject
            {
                ["energy_info"] = new JsonObject { ["energy"] = pc["energy"], ["last_energy_charged_time"] = State.Time(pc.LastEnergyCharged) },
                ["rp_info"] = new JsonObject { ["rp"] = pc["rp"], ["last_rp_charged_time"] = State.Time(pc.LastRpCharged) },
                ["team_info"] = new JsonObject { ["team_type"] = c.Int("team_type"), ["account_id"] = c.Str("team_member_account_id"), ["account_type"] = c.Str("team_member_account_type"), ["uid"] = c.Int("team_member_uid") },
                ["friendship_point"] = me.FriendshipPoint
            };
        }

        /// <summary>
        /// The map's gold and exp times the user's boosts, its drops, and a level for each
        /// level * exp_per_level of exp (a passive skill point and full hp with each).
        /// </summary>
        public JsonObject event_battle_finished_req(Call c)
        {
            Account me = c.Me;
            int uid = c.Int("pc_uid");
            if (me.EventMap == 0 || me.EventPc != uid) throw new Fail("battle not started");
            JsonObject o = Reward(me, me.FindPc(uid), me.EventMap);
            me.EventMap = me.EventPc = 0;
            o["_user_achievement"] = me.Progress(s, "event_battle_clear");
            return o;
        }

        JsonObject Reward(Account me, Pc pc, int mapRef)
        {
            JsonObject map = s.Maps[mapRef];
            double goldRatio = me.Boost("gold"), expRatio = me.Boost("exp");

            me.Gold += (int)((int)map["gold"] * goldRatio);
            long exp = (long)pc.Data["exp"] + (long)((int)map["exp"] * expRatio);
            int perLevel = s.Rule("exp_per_level");
            while (exp >= (long)pc.Level * perLevel)
            {
                exp -= (long)pc.Level * perLevel;
                pc["level"] = pc.Level + 1;
                pc["passive_skill_point"] += 1;
                pc["max_hp"] += s.Rule("hp_per_level");
                pc["hp"] = pc["max_hp"];
            }
            pc.Data["exp"] = exp;

            JsonArray dropped = new JsonArray();
            foreach (JsonNode drop in map["drops"].AsArray())
            {
                JsonObject item = drop.DeepClone().AsObject();
                item["item_uid"] = GiveItem(pc, (int)drop["item_ref_id"], (int)drop["count"])["item_uid"].DeepClone();
                dropped.Add(item);
            }
            me.ClearCounts.TryGetValue(mapRef, out int clears);
            me.ClearCounts[mapRef] = clears + 1;
            me.BattleQuestProgress(map, dropped);
            // The battle that does the last daily quest pays the reward for all of them, once.
            if (!me.SubTrainDailyReceived && me.SubTrainQuest.Count > 0 && me.SubTrainQuest.All(x => (int)x["current_count"] >= (int)x["goal_count"]))
            {
                JsonNode daily = s.Rules["sub_train_quest_daily"];
                Pay(me, (int)daily["reward_type"], (int)daily["reward_ref_id"], (int)daily["reward_value"], dropped);
                me.SubTrainDailyReceived = true;
            }
            pc.Recharge(s);

            return new JsonObject
            {
                ["_user_field_battle_cleared"] = new JsonArray(new JsonObject { ["map_ref_id"] = mapRef, ["clear_count"] = clears + 1 }),
                ["dropped_item_list"] = dropped,
                ["_user_guardian_slot"] = me.GuardianSlots.DeepClone(),
                ["_guardians"] = me.Guardians.DeepClone(),
                ["user_gold"] = me.Gold,
                ["pc_exp"] = exp,
                ["pc_level"] = pc.Level,
                ["pc_hp"] = pc["hp"],
                ["pc_energy"] = pc["energy"],
                ["pc_passive_skill_point"] = pc["passive_skill_point"],
                ["exp_ratio"] = expRatio,
                ["gold_ratio"] = goldRatio
            };
        }
    }
}
