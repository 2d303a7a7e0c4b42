// Stand-in for the game's server: the login chain (login, server info, user, achievements,
// challenge mode, friend slots, VIP, sub quests, characters, stage progress, guardians, last character), and the
// sub quest mission progress.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>One public method per request name; each answers from the state and the request.</summary>
    public sealed partial class Handlers
    {
        readonly State s;

        public Handlers(State state) { s = state; }

        public JsonObject login_req(Call c)
        {
            string key = c.Str("account_id") + ":" + c.Str("account_type");
            if (c.Str("id_type") != "RENRELIA_UID") throw new Fail("unknown id type");
            c.Int("market_type");
            if (c.Str("account_id").Length == 0) throw new Fail("invalid account id");
            string session = Guid.NewGuid().ToString("N");
            s.Sessions[session] = key;
            return new JsonObject { ["session_key"] = session, ["server_time"] = State.Time(s.Now) };
        }

        public JsonObject load_server_info_req(Call c)
        {
            _ = c.Key;
            c.Bool("reconnect");
            c.Bool("background");
            return new JsonObject
            {
                ["server_time"] = State.Time(s.Now),
                ["version_config"] = new JsonObject { ["patch_list"] = s.PatchList.DeepClone() }
            };
        }

        public JsonObject load_user_req(Call c)
        {
            string result = "ok";
            if (!s.Accounts.TryGetValue(c.Key, out Account me))
            {
                me = s.NewAccount(c.Key);
                result = "created";
            }
            me.LastLogin = s.Now;
            return new JsonObject
            {
                ["result"] = result,
                ["_user"] = new JsonObject { ["account_id"] = me.Id, ["account_type"] = me.Type, ["user_uid"] = me.UserUid, ["nickname"] = me.Nickname },
                ["_user_game"] = me.UserGame(),
                ["_user_boost"] = me.Boosts.DeepClone(),
                ["mercenary"] = Sponsor(me),
                ["game_config"] = s.Rules["pvp"]["game_config"].DeepClone()
            };
        }

        public JsonObject load_user_achievement_req(Call c)
        {
            Account me = c.Me;
            JsonArray list = new JsonArray();
            foreach (int id in s.Achievements.Keys) list.Add(me.AchievementJson(s, id));
            foreach (JsonNode a in StageAchievementList(me)) list.Add(a.DeepClone());
            return new JsonObject { ["_user_achievement"] = list };
        }

        public JsonObject load_user_new_challenge_mode_req(Call c)
        {
            Account me = c.Me;
            return new JsonObject { ["_user_new_challenge_mode"] = ChallengeJson(me), ["challenge_info"] = ChallengeJson(me) };
        }

        public JsonObject load_user_ingame_friend_req(Call c)
        {
            Account me = c.Me;
            string result = "ok";
            if (!me.FriendDataCreated)
            {
                me.FriendDataCreated = true;
                result = "created";
            }
            return new JsonObject { ["result"] = result, ["max_friend_count"] = me.MaxFriendCount, ["invitation_count"] = me.InvitationsReceived.Count };
        }

        public JsonObject load_user_vip_req(Call c)
        {
            Account me = c.Me;
            if (me.Vip == null) return new JsonObject { ["result"] = "no data" };
            return new JsonObject { ["user_vip"] = UserVip(me) };
        }

        public JsonObject load_user_sub_quest_req(Call c)
        {
            Account me = c.Me;
            return new JsonObject { ["_user_sub_quest_mission"] = me.SubQuestMission.DeepClone(), ["_user_sub_train_quest"] = me.SubTrainQuest.DeepClone(), ["sub_quest_train_midnight"] = State.Time(s.Now.Date.AddDays(1)), ["_user_sub_train_quest_daily"] = SubTrainDaily(me), ["_user_sub_quest_mission_complete"] = SubMissionComplete(me) };
        }

        /// <summary>
        /// The sub quest mission counts (cleared, reward received), the sweep rule, the next reset
        /// (server midnight) and the missions of the mission type asked.
        /// </summary>
        public JsonObject load_user_sub_quest_mission_progress_req(Call c)
        {
            Account me = c.Me;
            int type = c.Int("type");
            JsonObject sweep = s.Rules["sub_quest_mission_sweep"].AsObject();
            JsonArray missions = new JsonArray();
            int cleared = 0, received = 0;
            foreach (JsonNode m in me.SubQuestMission)
            {
                if ((int)m["current_count"] >= (int)m["goal_count"]) cleared++;
                if (((int?)m["recieved_reward"] ?? 0) == 1) received++;
                if (((int?)m["mission_type"] ?? 0) == type) missions.Add(m.DeepClone());
            }
            return new JsonObject
            {
                ["_user_sub_quest_mission_progress"] = new JsonObject
                {
                    ["sub_quest_mission_cleared_count"] = cleared,
                    ["sub_quest_mission_recieved_count"] = received,
                    ["sub_quest_mission_sweep_free_count"] = sweep["free_count"].DeepClone(),
                    ["sub_quest_mission_sweep_goods"] = sweep["goods"].DeepClone(),
                    ["sub_quest_mission_sweep_cost"] = sweep["cost"].DeepClone(),
                    ["sub_quest_mission_sweep_amp"] = sweep["amp"].DeepClone(),
                    ["sub_quest_mission_sweep_max_count"] = sweep["max_count"].DeepClone(),
                    ["sub_quest_mission_midnight"] = State.Time(s.Now.Date.AddDays(1))
                },
                ["_user_sub_quest_mission"] = missions
            };
        }

        /// <summary>The account's characters; none until create_pc_req makes the first.</summary>
        public JsonObject load_user_pc_req(Call c)
        {
            return new JsonObject { ["_pc"] = c.Me.PcList(s) };
        }

        /// <summary>The user's stage progress: the trophies won per stage map.</summary>
        public JsonObject load_user_stage_req(Call c)
        {
            Account me = c.Me;
            JsonArray list = new JsonArray();
            foreach (int map in me.Trophies.Keys) list.Add(new JsonObject { ["map_ref_id"] = map, ["trophy_count"] = me.Trophies[map] });
            return new JsonObject { ["_user_stage"] = list };
        }

        public JsonObject load_user_guardian_req(Call c)
        {
            Account me = c.Me;
            return new JsonObject { ["_guardians"] = me.Guardians.DeepClone(), ["_user_guardian_slot"] = me.GuardianSlots.DeepClone() };
        }

        public JsonObject load_user_last_pc_req(Call c)
        {
            Account me = c.Me;
            if (me.Pcs.Count == 0) throw new Fail("no character");
            int uid = me.Pcs.Any(p => p.Uid == me.LastPlayedPc) ? me.LastPlayedPc : me.Pcs[0].Uid;
            return new JsonObject { ["pc_uid"] = uid };
        }
    }
}
