// Stand-in for the game's server: in-game friends (lists, recommendations, invitations, energy and
// its cool time, slots, friend info, their guardians that may assist) and the friend invitation and dormancy events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed partial class Handlers
    {
        /// <summary>The named account, which has to be one of the caller's friends.</summary>
        Account MyFriend(Call c, Account me)
        {
            Account friend = c.Friend();
            if (!me.Friends.Contains(friend.Key)) throw new Fail("not friend");
            return friend;
        }

        static JsonArray AccountList(State s, IEnumerable<string> keys)
        {
            JsonArray list = new JsonArray();
            foreach (string key in keys) list.Add(s.Accounts[key].AccountRef());
            return list;
        }

        JsonArray FriendList(IEnumerable<string> keys)
        {
            JsonArray list = new JsonArray();
            foreach (string key in keys) list.Add(s.Accounts[key].FriendEntry(s));
            return list;
        }

        public JsonObject load_ingame_friend_once_req(Call c)
        {
            Account me = c.Me;
            Account friend = MyFriend(c, me);
            return new JsonObject { ["friend_list"] = FriendList(new[] { friend.Key }) };
        }

        public JsonObject load_ingame_friend_list_req(Call c)
        {
            return new JsonObject { ["account_list"] = AccountList(s, c.Me.Friends) };
        }

        /// <summary>
        /// Accounts that are not the caller, its friends or in an invitation either way, whose
        /// level is within the range of the given one, nearest level first.
        /// </summary>
        List<string> Recommend(Call c)
        {
            Account me = c.Me;
            int level = c.Int("level");
            int range = s.Rule("recommend_level_range");
            return s.Accounts.Values
                .Where(a => a != me && !me.Friends.Contains(a.Key) && !me.InvitationsSent.Contains(a.Key) && !me.InvitationsReceived.Contains(a.Key))
                .Where(a => a.Pcs.Count > 0 && Math.Abs(a.MainLevel - level) <= range)
                .OrderBy(a => Math.Abs(a.MainLevel - level)).ThenBy(a => a.UserUid)
                .Take(s.Rule("recommend_count"))
                .Select(a => a.Key).ToList();
        }

        public JsonObject get_recommend_friend_list_req(Call c)
        {
            return new JsonObject { ["account_list"] = AccountList(s, Recommend(c)) };
        }

        public JsonObject get_recommend_friend_list_once_req(Call c)
        {
            return new JsonObject { ["friend_list"] = FriendList(Recommend(c)) };
        }

        public JsonObject load_ingame_friend_invitation_list_req(Call c)
        {
            return new JsonObject { ["account_list"] = AccountList(s, c.Me.InvitationsReceived) };
        }

        public JsonObject load_ingame_friend_invitation_list_once_req(Call c)
        {
            return new JsonObject { ["friend_list"] = FriendList(c.Me.InvitationsReceived) };
        }

        public JsonObject invite_ingame_friend_req(Call c)
        {
            Account me = c.Me;
            Account friend = c.Friend();
            if (friend == me) throw new Fail("cannot invite yourself");
            if (me.Friends.Contains(friend.Key)) throw new Fail("already friend");
            if (me.InvitationsSent.Contains(friend.Key) || me.InvitationsReceived.Contains(friend.Key)) throw new Fail("already invited");
            if (me.Friends.Count >= me.MaxFriendCount) throw new Fail("friend list is full");
            me.InvitationsSent.Add(friend.Key);
            friend.InvitationsReceived.Add(me.Key);
            return new JsonObject();
        }

        public JsonObject accept_ingame_friend_invitation_req(Call c)
        {
            Account me = c.Me;
            Account friend = c.Friend();
            if (!me.InvitationsReceived.Contains(friend.Key)) throw new Fail("no such invitation");
            if (me.Friends.Count >= me.MaxFriendCount) throw new Fail("friend list is full");
            if (friend.Friends.Count >= friend.MaxFriendCount) throw new Fail("friend's friend list is full");
            me.InvitationsReceived.Remove(friend.Key);
            friend.InvitationsSent.Remove(me.Key);
            me.Friends.Add(friend.Key);
            friend.Friends.Add(me.Key);
            return new JsonObject();
        }

        public JsonObject reject_ingame_friend_invitation_req(Call c)
        {
            Account me = c.Me;
            Account friend = c.Friend();
            if (!me.InvitationsReceived.Remove(friend.Key)) throw new Fail("no such invitation");
            friend.InvitationsSent.Remove(me.Key);
            return new JsonObject();
        }

        public JsonObject delete_ingame_friend_req(Call c)
        {
            Account me = c.Me;
            Account friend = MyFriend(c, me);
            me.Friends.Remove(friend.Key);
            friend.Friends.Remove(me.Key);
            me.CoolTimeUntil.Remove(friend.Key);
            return new JsonObject();
        }

        /// <summary>
        /// One energy to the friend's first character, friendship points to the sender; then the
        /// friend is in cool time for friend_energy_cooltime_seconds.
        /// </summary>
        public JsonObject send_energy_to_ingame_friend_req(Call c)
        {
            Account me = c.Me;
            c.Int("name");
            Account friend = MyFriend(c, me);
            if (me.CoolTimeUntil.TryGetValue(friend.Key, out DateTime until) && s.Now < until) throw new Fail("cool time");
            if (friend.Pcs.Count == 0) throw new Fail("no such pc");
            friend.Pcs[0]["energy"] += 1;
            me.FriendshipPoint += s.Rule("friend_energy_friendship_point");
            me.CoolTimeUntil[friend.Key] = s.Now.AddSeconds(s.Rule("friend_energy_cooltime_seconds"));
            return new JsonObject
            {
                ["last_energy_sent_time"] = State.Time(s.Now),
                ["_user_achievement"] = me.Progress(s, "friend_energy_send"),
                ["_user_sub_train_quest"] = me.SubTrainQuest.DeepClone()
            };
        }

        public JsonObject reset_ingame_friend_cool_time_req(Call c)
        {
            Account me = c.Me;
            Account friend = MyFriend(c, me);
            if (!me.CoolTimeUntil.TryGetValue(friend.Key, out DateTime until) || s.Now >= until) throw new Fail("no cool time");
            int cost = s.Rule("reset_cooltime_cost");
            if (me.Cash < cost) throw new Fail("not enough cash");
            me.Cash -= cost;
            me.CoolTimeUntil[friend.Key] = s.Now;
            return new JsonObject { ["cash"] = me.Cash, ["friend_user_uid"] = friend.UserUid, ["cooltime_until"] = State.Time(s.Now) };
        }

        public JsonObject extend_slot_of_user_ingame_friend_req(Call c)
        {
            Account me = c.Me;
            int count = me.MaxFriendCount + s.Rule("extend_slot_step");
            if (count > s.Rule("max_friend_slot")) throw new Fail("max friend slot");
            int cost = s.Rule("extend_slot_cost");
            if (me.Cash < cost) throw new Fail("not enough cash");
            me.Cash -= cost;
            me.MaxFriendCount = count;
            return new JsonObject { ["cash"] = me.Cash, ["max_friend_count"] = count };
        }

        public JsonObject get_last_stage_info_of_ingame_friend_req(Call c)
        {
            Account friend = MyFriend(c, c.Me);
            return new JsonObject { ["last_map_ref_id_normal"] = friend.LastMapNormal, ["last_map_ref_id_train"] = friend.LastMapTrain };
        }

        /// <summary>The caller came in on the friend's invitation; each user can do so once.</summary>
        public JsonObject accept_friend_invitation_event_req(Call c)
        {
            Account me = c.Me;
            Account friend = c.Friend();
            if (friend == me) throw new Fail("cannot accept yourself");
            if (me.EventInvitedBy != null) throw new Fail("already accepted");
            me.EventInvitedBy = friend.Key;
            friend.EventInviteCount++;
            return new JsonObject();
        }

        /// <summary>Invites a friend who has not logged in for dormant_days back.</summary>
        public JsonObject invite_dormancy_friend_req(Call c)
        {
            Account me = c.Me;
            Account friend = MyFriend(c, me);
            if ((s.Now - friend.LastLogin).TotalDays < s.Rule("dormant_days")) throw new Fail("not dormant");
            if (me.DormancySent.ContainsKey(friend.Key)) throw new Fail("already invited");
            me.DormancySent[friend.Key] = new JsonObject { ["accepted"] = false, ["reward_received"] = false };
            friend.DormancyReceived.Add(me.Key);
            return new JsonObject();
        }

        public JsonObject load_dormancy_friend_invitation_list_req(Call c)
        {
            Account me = c.Me;
            JsonArray list = new JsonArray();
            foreach (KeyValuePair<string, JsonObject> sent in me.DormancySent)
            {
                string[] parts = State.Split(sent.Key);
                list.Add(new JsonObject { ["friend_account_id"] = parts[0], ["friend_account_type"] = parts[1], ["accepted"] = (bool)sent.Value["accepted"], ["reward_received"] = (bool)sent.Value["reward_received"] });
            }
            return new JsonObject { ["_user_dormancy_friend_invitation"] = list };
        }

        /// <summary>The returning user accepts every dormancy invitation sent to it.</summary>
        public JsonObject accept_dormancy_friend_invitation_event_req(Call c)
        {
            Account me = c.Me;
            if (me.DormancyReceived.Count == 0) throw new Fail("no invitation");
            foreach (string key in me.DormancyReceived) s.Accounts[key].DormancySent[me.Key]["accepted"] = true;
            me.DormancyReceived.Clear();
            me.LastLogin = s.Now;
            return new JsonObject();
        }

        public JsonObject get_dormancy_friend_invitation_event_send_reward_req(Call c)
        {
            Account me = c.Me;
            Account friend = c.Friend();
            if (!me.DormancySent.TryGetValue(friend.Key, out JsonObject sent)) throw new Fail("no such invitation");
            if (!(bool)sent["accepted"]) throw new Fail("not accepted");
            if ((bool)sent["reward_received"]) throw new Fail("already received");
            sent["reward_received"] = true;
            me.Cash += s.Rule("dormancy_invitation_reward_cash");
            return new JsonObject { ["cash"] = me.Cash };
        }

        public JsonObject load_existing_friend_info_once_req(Call c)
        {
            Account me = c.Me;
            c.Int("friend_type");
            JsonArray infos = new JsonArray();
            foreach (JsonNode account in c.Arr("account_list"))
            {
                string key = (string)account["_account_id"] + ":" + (string)account["_account_type"];
                if (s.Accounts.TryGetValue(key, out Account a)) infos.Add(a.FriendEntry(s));
            }
            return new JsonObject { ["array_friend_info"] = infos };
        }

        public JsonObject load_friend_info_player_characters_req(Call c)
        {
            _ = c.Key;
            Account friend = c.Friend();
            return new JsonObject { ["friend_info"] = new JsonObject { ["_pc"] = friend.PcList(s), ["additional_info"] = friend.AdditionalInfo(s) } };
        }

        public JsonObject load_friend_info_equip_req(Call c)
        {
            _ = c.Key;
            Pc pc = c.Friend().FindPc(c.Int("friend_pc_uid"));
            return new JsonObject { ["_pc_equipslot"] = pc.Data["equip_slots"].DeepClone(), ["_items"] = pc.Data["items"].DeepClone() };
        }

        public JsonObject load_friend_info_skill_active_req(Call c)
        {
            _ = c.Key;
            Pc pc = c.Friend().FindPc(c.Int("friend_pc_uid"));
            return new JsonObject { ["_pc_skill_active"] = pc.Data["skill_active"].DeepClone(), ["_pc_skill_selected"] = pc.Data["skill_selected"].DeepClone() };
        }

        /// <summary>The guardians set in the friend's first slot (the leader slot).</summary>
        public JsonObject load_friend_info_guardian_leader_req(Call c)
        {
            _ = c.Key;
            Account friend = c.Friend();
            JsonArray leaders = new JsonArray();
            foreach (JsonNode slot in friend.GuardianSlots)
            {
                if ((int)slot["slot"] != 1) continue;
                foreach (JsonNode g in friend.Guardians)
                    if ((int)g["guardian_uid"] == (int)slot["guardian_uid"]) leaders.Add(g.DeepClone());
            }
            return new JsonObject { ["_guardians"] = leaders, ["account_id"] = friend.Id, ["user_uid"] = friend.UserUid };
        }

        /// <summary>
        /// The caller's friends' guardians that may assist: each friend's characters and name, and
        /// its leader (the first guardian of its slot 1), absent for a friend without one.
        /// </summary>
        public JsonObject load_friend_guardian_list_req(Call c)
        {
            JsonArray list = new JsonArray();
            foreach (string key in c.Me.Friends)
            {
                Account friend = s.Accounts[key];
                JsonObject o = new JsonObject { ["account_id"] = friend.Id, ["account_type"] = friend.Type, ["user_uid"] = friend.UserUid, ["nickname"] = friend.Nickname, ["_pc"] = friend.PcList(s) };
                JsonNode slot = friend.GuardianSlots.FirstOrDefault(x => (int)x["slot"] == 1);
                JsonNode leader = slot == null ? null : friend.Guardians.FirstOrDefault(g => (int)g["guardian_uid"] == (int)slot["guardian_uid"]);
                if (leader != null) o["guardian"] = leader.DeepClone();
                list.Add(o);
            }
            return new JsonObject { ["friend_guardians"] = list };
        }
    }
}
