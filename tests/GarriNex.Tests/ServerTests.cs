/*
 * Drives GameServerClient's request routines against a game server started fresh for each test,
 * then checks both the client session (Me) and the server's account records (Account). Run starts
 * a routine as a client coroutine, and Then flips a flag when it ends. Wait steps the engine in
 * real time until that flag is set, because the server answers on its own threads. Almost every
 * test first calls Login, which replays the login chain in order so the session holds the account
 * before the feature's requests. Friend reaches the private friend routines by reflection through
 * the same Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using A;
using RenreliaPlugin;
using TelteLor.MiniJSON;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The game server client's routines on the player loop against the server stand-in.</summary>
    public class ServerTests : IDisposable
    {
        /// <summary>
        /// The five accounts' member numbers; the server's records key them with a ":android"
        /// suffix, as Account shows.
        /// </summary>
        const string Areum = "4100000101", Bora = "4100000102", Chan = "4100000103", Dami = "4100000104", Eunji = "4100000105";
        readonly GameServer.Server server;
        readonly GameServerClient client;

        public ServerTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            client = GameServerClient.GetInstance();
            client.SetServerAddress(server.Address);
        }

        public void Dispose() { server.Dispose(); }

        GameSession Me { get { return client.GetSession(); } }
        /// <summary>
        /// Reads the server-side record directly, so tests can check or preset state the client
        /// never sees; an unknown id throws KeyNotFoundException from the dictionary.
        /// </summary>
        GameServer.Account Account(string id) { return server.State.Accounts[id + ":android"]; }

        /// <summary>Runs the loop in real time (the server answers on its own threads) until the condition holds.</summary>
        static void Wait(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                // Wall time, not a number of engine steps, bounds the wait, because answers arrive
                // on server threads that Engine.Step does not drive.
                if (clock.Elapsed.TotalSeconds > 30) throw new TimeoutException();
                Engine.Step();
                // The short sleep hands time to the server's threads between steps instead of
                // spinning.
                System.Threading.Thread.Sleep(1);
            }
        }

        static IEnumerator Then(IEnumerator routine, Action done)
        {
            // Yielding the routine runs it as a nested coroutine, so done is called only after the
            // routine has fully finished.
            yield return routine;
            done();
        }

        /// <summary>Starts the routine as a coroutine of the client and waits for its end; its result.</summary>
        JsonDic Run(Func<JsonDic, IEnumerator> routine)
        {
            // The routine writes its outcome into this dictionary; Run returns it unchecked, so
            // each test asserts the result it expects.
            JsonDic result = new JsonDic();
            bool done = false;
            client.StartCoroutine(Then(routine(result), () => done = true));
            Wait(() => done);
            return result;
        }

        /// <summary>One of GameServerClient's private friend routines (GameServerClient.IngameFriends.cs), with the result last.</summary>
        JsonDic Friend(string routine, params object[] args)
        {
            // Only non-public instance methods are looked up; a misspelt name gives null, and the
            // Invoke below then throws NullReferenceException.
            MethodInfo m = typeof(GameServerClient).GetMethod(routine, BindingFlags.Instance | BindingFlags.NonPublic);
            // The args are copied into a list and the result dictionary is appended, e.g.
            // Friend("InviteIngameFriend", Eunji, "android") calls the routine with (Eunji,
            // "android", r).
            return Run(r => (IEnumerator)m.Invoke(client, new List<object>(args) { r }.ToArray()));
        }

        /// <summary>The login chain's requests, each answer checked, as this account.</summary>
        void Login(string id, params string[] expected)
        {
            // The order matters: login_req comes first and the later loads follow it in sequence;
            // load_user_vip_req sits at index 6.
            Func<JsonDic, IEnumerator>[] steps =
            {
                r => client.login_req(id, "android", "RENRELIA_UID", 0, r), r => client.load_server_info_req(r, null, false, false), client.load_user_req, client.load_user_achievement_req, client.load_user_new_challenge_mode_req,
                client.load_user_ingame_friend_req, client.load_user_vip_req, client.load_user_sub_quest_req, client.load_user_pc_req, r => client.load_user_guardian_req(r, null), client.load_user_last_pc_req
            };
            for (int i = 0; i < steps.Length; i++)
            {
                string result = Run(steps[i]).GetString("result");
                // Expected results, when given, are matched by position; every other step must
                // return "ok", except index 6 (load_user_vip_req), which may also return "no
                // data".
                if (expected.Length > i) Assert.Equal(expected[i], result);
                else Assert.Contains(result, i == 6 ? new[] { "ok", "no data" } : new[] { "ok" });
            }
        }

        [Fact]
        public void SubQuestProgressLoadsItsCountsAndTheMissionsOfItsType()
        {
            Login(Areum);
            SubQuestMissionProgress progress = Me.GetSubQuestMission();
            // Login has already filled slot 1 with target 2001; clearing the slots then shows that
            // the private loop refills only the type it is given.
            Assert.Equal(2001, progress.slot[1].target_ref_id);
            progress.slot.Clear();
            MethodInfo loop = typeof(SubQuestMissionProgress).GetMethod("loop", BindingFlags.Instance | BindingFlags.NonPublic);
            bool done = false;
            // loop is private, so it is invoked by reflection with type 2 and then driven with
            // Then and Wait, the same way Run drives a routine.
            client.StartCoroutine(Then((IEnumerator)loop.Invoke(progress, new object[] { 2 }), () => done = true));
            Wait(() => done);
            // Only the type-2 slot comes back, with its reward marked received and the counters at
            // 1 cleared, 1 received and a sweep cost of 10.
            Assert.Equal(new short[] { 2 }, progress.slot.Keys);
            Assert.Equal((byte)1, progress.slot[2].recieved_reward);
            Assert.Equal(new[] { 1, 1, 10 }, new[] { progress.sub_quest_mission_cleared_count, progress.sub_quest_mission_recieved_count, progress.sub_quest_mission_sweep_cost });
            // The next midnight must lie after the session's server time.
            Assert.True(progress.sub_quest_mission_midnight > Me.server_time);
        }

        [Fact]
        public void ChallengeFinishWithANewGradeAddsEachRewardToItsOwnTotal()
        {
            Login(Areum);
            Run(r => client.StartChallengeStep1(1, r));
            // One turn entry is added to the battle record that the start created, before the
            // finish sends it.
            Me.GetBattleContext().battle_record.entries.Add(new JsonDic { ["turn"] = 1.0 });
            JsonDic r1 = Run(r => client.FinishChallengeBattleV1(12000, 2, r));
            Assert.True(r1.GetBool("grade_updated"));
            // The 1000 starting gold plus 140 and 200 gives 1340; cash (120), friendship points
            // (32) and the item count (14) each take their own reward, and the server keeps one
            // best record.
            Assert.Equal(1000 + 140 + 200, Me.GetGold());
            Assert.Equal(120, Me.cash);
            Assert.Equal(32, Me.friendship_point);
            Assert.Equal(14, Me.GetCurrentCharacter().items.Count);
            Assert.Single(Account(Areum).BestRecord);
        }

        [Fact]
        public void RechargeRefillsTheCountForCashOnceItIsUsed()
        {
            Login(Areum);
            GarriNex.SandBox.RefData.GetInstance().LoadAll();
            Run(r => client.EnterChallengeMap(Me.GetChallengeMode().GetMap(), r));
            // V1 refills the count to 5 and takes 10 cash (100 to 90); the later call through
            // RechargeChallengeCount is refused because the count is full, and the cash stays at
            // 90.
            Assert.Equal("ok", Run(client.RechargeChallengeCountV1).GetString("result"));
            Assert.Equal(5, Me.challenge_mode.GetInt("count"));
            Assert.Equal(90, Me.cash);
            Assert.Equal("challenge count is full", Run(client.RechargeChallengeCount).GetString("result"));
            Assert.Equal(90, Me.cash);
        }

        [Fact]
        public void WeeklyRewardFollowsTheRankOnce()
        {
            Login(Areum);
            JsonDic check = Run(client.CheckWeeklyReward);
            // The check only reports the amount, 30 cash for the rank; the cash changes on the
            // first GetWeeklyReward (100 to 130), and the repeat is refused without paying again.
            Assert.Equal(30, check.GetInt("reward_cash"));
            Assert.Equal("ok", Run(client.GetWeeklyReward).GetString("result"));
            Assert.Equal(130, Me.cash);
            Assert.Equal("already received", Run(client.GetWeeklyReward).GetString("result"));
            Assert.Equal(130, Me.cash);
        }

        [Fact]
        public void EventBattleStartSpendsEnergyAndRewardsAFriendInTheTeam()
        {
            Login(Areum);
            // With Bora, a friend, in the team, the start spends energy and rp and raises
            // friendship points to 25, while gold stays at 1000.
            JsonDic r1 = Run(r => client.StartEventBattle(12001, 1, Bora, "android", 1002, OfflineGameMode.Event, r));
            Assert.Equal("ok", r1.GetString("result"));
            Assert.Equal(15, Me.GetCurrentCharacter().energy);
            Assert.Equal(4, Me.GetCurrentCharacter().rp);
            Assert.Equal(25, Me.friendship_point);
            Assert.Equal(1000, Me.GetGold());
            Assert.Equal(OfflineGameMode.Event, Me.GetBattleContext().game_mode);
            // The answer also fills the field's monsters, two of them here.
            Assert.Equal(2, Me.field_monster_info.Count);
            // Chan is not a friend, so the same start is refused.
            Assert.Equal("not friend", Run(r => client.StartEventBattle(12001, 1, Chan, "android", 1, OfflineGameMode.Event, r)).GetString("result"));
        }

        [Fact]
        public void EventBattleFinishAppliesTheServersTotalsAndLevels()
        {
            Login(Areum);
            // Finishing before any start is refused.
            Assert.Equal("battle not started", Run(client.FinishEventBattle).GetString("result"));
            // Empty strings and zeros start the battle with no friend in the team.
            Run(r => client.StartEventBattle(12001, 0, "", "", 0, OfflineGameMode.Event, r));
            Assert.Equal("ok", Run(client.FinishEventBattle).GetString("result"));
            PlayerCharacter pc = Me.GetCurrentCharacter();
            Assert.Equal(1100, Me.GetGold());
            Assert.Equal(6, pc.GetLevel());
            // 4200 + 1200 - 5000 = 400 is the experience left once the level-up from 5 to 6 is
            // taken out.
            Assert.Equal(4200 + 1200 - 5000, pc.GetExp());
            Assert.Equal(3, pc.passive_skill_point);
            Assert.Equal(200, pc.hp);
            Assert.Equal(14, pc.items.Count);
            // The new item is the 14th, at index 13; JSON numbers arrive as double, hence 3001.0.
            Assert.Equal(3001.0, ((JsonDic)pc.items[13])["item_ref_id"]);
            // battle_result keeps typed values, a long for the gold and a short for the level, so
            // the expected values carry the same types.
            Assert.Equal(100L, Me.battle_result["gold_gained"]);
            Assert.Equal((short)6, Me.battle_result["level_after"]);
            // The finish also moves achievement 1's progress to 1.
            Assert.Equal(1, Me.achievements[1].GetInt("progress"));
        }

        [Fact]
        public void AQuickClearNeedsAnEarlierClear()
        {
            Login(Areum);
            GarriNex.SandBox.RefData.GetInstance().LoadAll();
            Run(r => client.enter_stage_req(1001101, 0, "", "", 0, r));
            Run(r => client.start_stage_battle_req(1001101, 0, "", "", 0, r));
            // Stage 1001101 was entered and started but never cleared, so the quick win is
            // refused.
            Assert.Equal("not cleared yet", Run(r => client.StageBattleWon(100, 1, r)).GetString("result"));
        }

        [Fact]
        public void ARaidEntryMakesTheRaidContextEvenWhenRefused()
        {
            Login(Areum);
            GarriNex.SandBox.RefData.GetInstance().LoadAll();
            // The server's pc is preset to 1 rp, with its last charge at the server's current
            // time, before the entry below.
            Account(Areum).Pcs[0]["rp"] = 1;
            Account(Areum).Pcs[0].LastRpCharged = server.State.Now;
            Assert.Equal("not enough rp", Run(r => client.enter_raid_req(OfflineGameMode.Raid, 0, "", "", 0, r)).GetString("result"));
            // The refused entry still leaves a raid context, only without a map.
            Assert.Null(Me.GetRaidContext().map);
            Account(Areum).Pcs[0]["rp"] = 5;
            Assert.Equal("ok", Run(r => client.enter_raid_req(OfflineGameMode.Raid, 0, "", "", 0, r)).GetString("result"));
            // The paid entry fills the context with map 1401011 and takes 2 rp (5 to 3).
            Assert.Equal((OfflineGameMode.Raid, 1401011, 3), (Me.GetRaidContext().game_mode, Me.GetRaidContext().map.ref_id, Me.GetCurrentCharacter().rp));
            Assert.Equal("ok", Run(r => client.start_raid_battle_req(OfflineGameMode.Raid, 0, "", "", 0, r)).GetString("result"));
            Run(r => client.enter_stage_req(1001101, 0, "", "", 0, r));
            // Entering an ordinary stage drops the raid context entirely.
            Assert.Null(Me.GetRaidContext());
        }

        [Fact]
        public void FriendListsLoadTheAccountsAndTheirData()
        {
            Login(Areum);
            Assert.Equal("ok", Friend("LoadIngameFriendList").GetString("result"));
            // Two friends load with none left unloaded, and their first characters go into
            // friend_store (Bora's at level 7).
            Assert.Equal(2, Me.GetFriendLists().GetFriends().accounts.Count);
            Assert.Empty(Me.GetFriendLists().GetFriends().unloaded_accounts);
            Assert.Equal(7, client.friend_store.GetFirstCharacter(Bora + ":android").GetLevel());

            Friend("LoadIngameFriendOnce", Bora, "android");
            // The single-friend load brings Bora's two guardians; Eunji is not a friend and is
            // refused.
            Assert.Equal(2, client.friend_store.guardians[Bora + ":android"].Count);
            Assert.Equal("not friend", Friend("LoadIngameFriendOnce", Eunji, "android").GetString("result"));

            Friend("LoadIngameFriendInvitationList");
            // The invitation list holds Chan alone and also sets dormancy_invitations.
            Assert.Equal(Chan, Me.GetFriendLists().GetInvitations().accounts[0].Key);
            Assert.Equal(1, Me.GetFriendLists().invitation_count);
            Assert.NotNull(Me.dormancy_invitations);
            Friend("LoadIngameFriendInvitationListOnce");
            Assert.Equal(4, client.friend_store.GetFirstCharacter(Chan + ":android").GetLevel());
        }

        [Fact]
        public void RecommendationsKeepTheListTheyLoaded()
        {
            Login(Areum);
            Friend("GetRecommendFriendList");
            // Eunji is the only recommendation; the second routine puts Eunji's character into
            // friend_store without changing the list.
            Assert.Equal(Eunji, Me.GetFriendLists().GetRecommended().accounts[0].Key);
            Assert.Single(Me.GetFriendLists().GetRecommended().accounts);
            Assert.Empty(Me.GetFriendLists().GetRecommended().unloaded_accounts);
            Friend("GetRecommendFriendListOnce");
            Assert.Single(Me.GetFriendLists().GetRecommended().accounts);
            Assert.Equal(10, client.friend_store.GetFirstCharacter(Eunji + ":android").GetLevel());
        }

        [Fact]
        public void InvitingMovesARecommendationToTheSentList()
        {
            Login(Areum);
            Friend("GetRecommendFriendList");
            // Inviting moves Eunji from recommended to sent and records the invitation on Eunji's
            // server account; a second invitation, and one to Bora who is already a friend, are
            // refused.
            Assert.Equal("ok", Friend("InviteIngameFriend", Eunji, "android").GetString("result"));
            Assert.Equal(Eunji, Me.GetFriendLists().GetSentInvitations().accounts[0].Key);
            Assert.Empty(Me.GetFriendLists().GetRecommended().accounts);
            Assert.Contains(Areum + ":android", Account(Eunji).InvitationsReceived);
            Assert.Equal("already invited", Friend("InviteIngameFriend", Eunji, "android").GetString("result"));
            Assert.Equal("already friend", Friend("InviteIngameFriend", Bora, "android").GetString("result"));
        }

        [Fact]
        public void AcceptingAnInvitationMakesFriendsOnBothSides()
        {
            Login(Areum);
            Friend("LoadIngameFriendInvitationList");
            // Accepting empties the invitation list and adds each side to the other's friends; the
            // invitation is then gone, so a second accept is refused.
            Assert.Equal("ok", Friend("AcceptIngameFriendInvitation", Chan, "android").GetString("result"));
            Assert.Empty(Me.GetFriendLists().GetInvitations().accounts);
            Assert.Contains(new KeyValuePair<string, string>(Chan, "android"), Me.GetFriendLists().GetFriends().accounts);
            Assert.Contains(Areum + ":android", Account(Chan).Friends);
            Assert.Equal("no such invitation", Friend("AcceptIngameFriendInvitation", Chan, "android").GetString("result"));
        }

        [Fact]
        public void RejectingAndDeletingDropTheAccount()
        {
            Login(Areum);
            Friend("LoadIngameFriendList");
            Friend("LoadIngameFriendInvitationList");
            // Rejecting also clears Chan's sent invitation on the server; deleting Dami leaves one
            // friend and removes Areum from Dami's friends, and a repeat delete is refused.
            Assert.Equal("ok", Friend("RejectIngameFriendInvitation", Chan, "android").GetString("result"));
            Assert.Empty(Me.GetFriendLists().GetInvitations().accounts);
            Assert.Empty(Account(Chan).InvitationsSent);
            Assert.Equal("ok", Friend("DeleteIngameFriend", Dami, "android").GetString("result"));
            Assert.Single(Me.GetFriendLists().GetFriends().accounts);
            Assert.DoesNotContain(Areum + ":android", Account(Dami).Friends);
            Assert.Equal("not friend", Friend("DeleteIngameFriend", Dami, "android").GetString("result"));
        }

        [Fact]
        public void SendingEnergyStartsACoolTimeThatCashResets()
        {
            Login(Areum);
            Friend("LoadIngameFriendList");
            // Sending marks Bora's character unsendable with a send time, raises Bora's server
            // energy to 11, Areum's friendship points to 30 and achievement 3 to 1; a second send
            // during the cool time is refused.
            Assert.Equal("ok", Friend("SendEnergyToIngameFriend", Bora, "android").GetString("result"));
            PlayerCharacter bora = client.friend_store.GetFirstCharacter(Bora + ":android");
            Assert.False(bora.energy_sendable);
            Assert.NotEqual(default(DateTime), bora.last_energy_sent_time);
            Assert.Equal(11, Account(Bora).Pcs[0]["energy"]);
            Assert.Equal(30, Account(Areum).FriendshipPoint);
            Assert.Equal(1, Me.achievements[3].GetInt("progress"));
            Assert.Equal("cool time", Friend("SendEnergyToIngameFriend", Bora, "android").GetString("result"));

            // Paying 5 cash (100 to 95) resets the cool time and keeps the friend's record in
            // friend_cool_times, so the send works again; Dami has no cool time to reset.
            Assert.Equal("ok", Run(r => client.reset_ingame_friend_cool_time_req(Bora, "android", r)).GetString("result"));
            Assert.Equal(95, Me.cash);
            Assert.Equal(1002.0, Me.friend_cool_times[Bora + ":android"]["friend_user_uid"]);
            Assert.Equal("ok", Friend("SendEnergyToIngameFriend", Bora, "android").GetString("result"));
            Assert.Equal("no cool time", Run(r => client.reset_ingame_friend_cool_time_req(Dami, "android", r)).GetString("result"));
        }

        [Fact]
        public void FriendSlotsExtendForCashUpToTheLimit()
        {
            Login(Areum);
            // The first extension's result is not checked; two extensions leave 60 of the 100 cash
            // and 30 slots, and the next one hits the limit without charging.
            Run(client.extend_slot_of_user_ingame_friend_req);
            Assert.Equal("ok", Run(client.extend_slot_of_user_ingame_friend_req).GetString("result"));
            Assert.Equal(30, Me.GetFriendLists().max_friend_count);
            Assert.Equal(60, Me.cash);
            Assert.Equal("max friend slot", Run(client.extend_slot_of_user_ingame_friend_req).GetString("result"));
            Assert.Equal(60, Me.cash);
        }

        [Fact]
        public void FriendInfoRequestsFillTheFriendStore()
        {
            Login(Areum);
            // A preset result shows that an empty id list ends the routine without writing result;
            // Run could not show this, since its dictionary starts empty.
            JsonDic untouched = new JsonDic { ["result"] = "before" };
            bool done = false;
            client.StartCoroutine(Then(client.load_existing_friend_info_once_req(new List<string>(), 0, untouched), () => done = true));
            Wait(() => done);
            Assert.Equal("before", untouched.GetString("result"));

            // Each load fills one part of friend_store: Eunji's level, then Bora's equipment
            // slots, chosen skills, guardian leader and last maps; asking for pc 9 is refused with
            // "no such pc".
            Run(r => client.load_existing_friend_info_once_req(new List<string> { Bora + ":android", Eunji + ":android" }, 1, r));
            Assert.Equal(10, client.friend_store.GetFirstCharacter(Eunji + ":android").GetLevel());
            Run(r => client.load_friend_info_equip_req(Bora, "android", 2, r));
            Assert.Single(client.friend_store.GetFirstCharacter(Bora + ":android").equip_slots);
            Run(r => client.load_friend_info_skill_active_req(Bora, "android", 2, r));
            Assert.Single(client.friend_store.GetFirstCharacter(Bora + ":android").skill_selected);
            Run(r => client.load_friend_info_guardian_leader_req(Bora, "android", r));
            Assert.Single(client.friend_store.guardians[Bora + ":android"]);
            Run(r => client.get_last_stage_info_of_ingame_friend_req(Bora, "android", r));
            Assert.Equal(12002, client.friend_store.GetFirstCharacter(Bora + ":android").last_map_ref_id_normal);
            Assert.Equal(13001, client.friend_store.GetFirstCharacter(Bora + ":android").last_map_ref_id_train);
            Assert.Equal("no such pc", Run(r => client.load_friend_info_equip_req(Bora, "android", 9, r)).GetString("result"));
        }

        [Fact]
        public void DormancyInvitationPaysOnceTheFriendCameBack()
        {
            Login(Areum);
            // Bora is not dormant; Dami is, and the send reward is refused until Dami accepts.
            Assert.Equal("not dormant", Run(r => client.invite_dormancy_friend_req(Bora, "android", r)).GetString("result"));
            Assert.Equal("ok", Run(r => client.invite_dormancy_friend_req(Dami, "android", r)).GetString("result"));
            Assert.Equal("not accepted", Run(r => client.get_dormancy_friend_invitation_event_send_reward_req(Dami, "android", r)).GetString("result"));

            // Logging in as Dami switches the one client session to Dami's account; accepting
            // works only once.
            Login(Dami);
            Assert.Equal("ok", Run(client.accept_dormancy_friend_invitation_event_req).GetString("result"));
            Assert.Equal("no invitation", Run(client.accept_dormancy_friend_invitation_event_req).GetString("result"));

            // Back as Areum, the reloaded list shows the acceptance, and the reward pays 30 cash
            // (100 to 130) once.
            Login(Areum);
            Run(client.load_dormancy_friend_invitation_list_req);
            Assert.True(((JsonDic)Me.dormancy_invitations[0]).GetBool("accepted"));
            Assert.Equal("ok", Run(r => client.get_dormancy_friend_invitation_event_send_reward_req(Dami, "android", r)).GetString("result"));
            Assert.Equal(130, Me.cash);
            Assert.Equal("already received", Run(r => client.get_dormancy_friend_invitation_event_send_reward_req(Dami, "android", r)).GetString("result"));
        }

        [Fact]
        public void FriendInvitationEventIsAcceptedOnce()
        {
            Login(Areum);
            // Accepting through Bora counts one on Bora's account; a second acceptance, even
            // through Chan, is refused.
            Assert.Equal("ok", Run(r => client.accept_friend_invitation_event_req(Bora, "android", r)).GetString("result"));
            Assert.Equal(1, Account(Bora).EventInviteCount);
            Assert.Equal("already accepted", Run(r => client.accept_friend_invitation_event_req(Chan, "android", r)).GetString("result"));
        }

        [Fact]
        public void ATransportFailureReachesResult()
        {
            Login(Areum);
            // With the server disposed before the request, the transport fails; the routine must
            // still write a result, and it must not be "ok".
            server.Dispose();
            JsonDic r1 = Run(client.CheckWeeklyReward);
            Assert.False(string.IsNullOrEmpty(r1.GetString("result")));
            Assert.NotEqual("ok", r1.GetString("result"));
        }
    }
}
