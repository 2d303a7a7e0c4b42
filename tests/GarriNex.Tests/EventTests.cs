using System;
using GarriNex.Field;
using GarriNex.MainUI;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The event menu on the stage map and its dungeons, with the server's schedules.</summary>
    public class EventTests : IDisposable
    {
        readonly GameServer.Server server;

        public EventTests() { server = GameServer.Server.Start(); }

        public void Dispose() { server.Dispose(); }

        static void Tap(Component c) { Ui.Tap(c.transform.position); Engine.Step(20); }

        /// <summary>The stage map's event tab, then the shard dungeons' entry (the second: the day-of-week dungeon is first).</summary>
        static UI_Stage_Event_MenuV2_Item OpenShardDungeons()
        {
            UI_Stage_Normal.instance.Show(false);
            Tap(UI_Stage_Normal.instance.tabs[1]);
            Assert.True(Ui.Until(() => UI_Stage_Normal.instance.IsEventMode()));
            UI_Stage_Event_MenuV2_Item shard = UI_Stage_Normal.instance.ui_event_v2.menui_item_soruces[1];
            Assert.Equal(UI_Stage_Event_Menu_Item.EventStageType.FLOOR_SCHEDULES_DUNGEON, shard.StageType);
            Tap(shard.btn_select);
            return shard;
        }

        [Fact]
        public void TheShardDungeonsMenuShowsTheOpenOnesMapsAndItsEntriesLeft()
        {
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            UI_Stage_Event_MenuV2_Item shard = OpenShardDungeons();
            // Of the two shard dungeons the one open now is shown; the other opens in 2030.
            Assert.True(UI_Stage_Normal.instance.btn_stages[0].gameObject.activeSelf);
            Assert.False(UI_Stage_Normal.instance.btn_stages[1].gameObject.activeSelf);
            Assert.Equal("3/3", shard.notice_count.text);
            // The schedule lists the shard dungeon not open yet, with its countdown.
            Tap(UI_Stage_Normal.instance.ui_event_v2.btn_show_schedule);
            UI_ShardDungeonSchedule_Item next = Assert.Single(UI_ShardDungeonSchedule.instance.scroll_root.GetComponentsInChildren<UI_ShardDungeonSchedule_Item>());
            Assert.NotEqual("", next.txt_remain_time.text);
            // Its reward, a guardian's piece: the users who summoned that guardian.
            Tap(next.btn_slots[0]);
            Assert.True(UI_OtherUserInfo.instance.gameObject.activeSelf);
            UI_OtherUserInfo.instance.Hide();
            Engine.Step(30);
            Tap(UI_ShardDungeonSchedule.instance.btn_close);
            Assert.True(UI_Stage_Normal.instance.ui_event_v2.gameObject.activeSelf);
        }

        [Fact]
        public void WithNoShardDungeonOpenTheFirstIsShownLocked()
        {
            // Past both windows (the second closes on 2030-01-08).
            server.State.ClockOffset = new DateTime(2030, 1, 10) - DateTime.UtcNow;
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            OpenShardDungeons();
            Assert.True(UI_Stage_Normal.instance.btn_stages[0].gameObject.activeSelf);
            Assert.NotEqual("", UI_Stage_Normal.instance.txt_lock_reason.text);
            Tap(UI_Stage_Normal.instance.btn_stages[0]);
            Assert.False(UI_Stage_Deck_Select.instance.gameObject.activeSelf);
        }

        [Fact]
        public void AShardDungeonIsEnteredFromItsMenuAndTakesOneOfTheDaysEntries()
        {
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            OpenShardDungeons();
            Tap(UI_Stage_Normal.instance.btn_stages[0]);
            Tap(UI_Stage_Deck_Select.instance.btn_start);
            Assert.True(Ui.Until(() => FieldControl.instance != null && FieldControl.instance.GetRefMap() != null));
            Assert.Equal(2301011, FieldControl.instance.GetRefMap().ref_id);
            Assert.Equal(2, GameManager.instance.GetUserData().GetStageRestraints().GetConstraint(41).remain_count);
        }

        [Fact]
        public void TheFloorsAchievementStripTakesTheDueStepsRewardOnceItsTrophiesReachItsGoal()
        {
            server.State.Accounts["4100000101:android"].Trophies[1001101] = 4;
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            A.GameSession me = A.GameServerClient.GetInstance().GetSession();
            int gold = me.GetGold();
            long cash = me.cash;
            UI_Stage_Normal.instance.Show(false);
            UI_Stage_Achievement strip = UI_Stage_Normal.instance.ui_achievement;
            Assert.Equal("4/6", strip.txt_acc_count.text);
            // The first step (2 trophies, reward type 10) is due: its tap pays its gold and the strip moves on.
            Tap(strip.slots[0].btn);
            Assert.True(Ui.Until(() => me.method_71().method_8(400001).sec_int_1 == 2));
            Assert.Equal((gold + 500, cash), (me.GetGold(), me.cash));
            Assert.True(Ui.Until(() => strip.slots[0].complete_check.gameObject.activeSelf));
            // The second (4 trophies, type 30) pays its cash.
            Tap(strip.slots[1].btn);
            Assert.True(Ui.Until(() => me.method_71().method_8(400001).sec_int_1 == 3));
            Assert.Equal((gold + 500, cash + 20), (me.GetGold(), me.cash));
            // The last wants 6 trophies: the server refuses it, the step stays.
            A.GameServerClient.GetInstance().StartCoroutine(UI_Stage_Normal.instance._RewardAchievementProcess(SandBox.RefAchievement.GetInstance().GetRefData(400001, 3)));
            Assert.True(Ui.Until(() => Popup.UI_Popup.instance != null && Popup.UI_Popup.instance.gameObject.activeInHierarchy));
            Assert.Equal(3, me.method_71().method_8(400001).sec_int_1);
        }

        [Fact]
        public void AStepNotDueOnTheStripOpensTheAchievementScreenOnIt()
        {
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            UI_Stage_Normal.instance.Show(false);
            Tap(UI_Stage_Normal.instance.ui_achievement.slots[1].btn);
            Assert.True(UI_Achievement.instance.gameObject.activeSelf);
            // No trophies yet: the count against the first step's goal, the three steps listed.
            Assert.Equal("0/2", UI_Achievement.instance.txt_progress.text);
            Assert.True(UI_Achievement.instance.txt_steps[2].gameObject.activeSelf);
        }

        [Fact]
        public void TheGarriNexRewardsShowTheLevelStepsRewardsAndLeadToTheirAchievement()
        {
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            Popup.UI_Popup_GarriNexReward popup = Popup.UI_Popup_GarriNexReward.instance;
            popup.Show(true);
            // Steps 1 and 3 of achievement 3000080: a guardian piece, two summon stones; none taken.
            Assert.Equal(new[] { "x1", "x2" }, Array.ConvertAll(popup.txt_reward_count, t => t.text));
            Assert.False(popup.reward_check[0].gameObject.activeSelf);
            Tap(popup.btn_achievement);
            Assert.True(UI_Achievement.instance.gameObject.activeSelf);
            Assert.Equal("0/10", UI_Achievement.instance.txt_progress.text);
        }

        [Fact]
        public void TheGarriNexRewardsAskedForWhileFadingOutShowOnceTheFadeEnds()
        {
            Net.Boot(server, 4100000101L);
            Assert.True(Ui.Until(() => MainControl.instance != null));
            Popup.UI_Popup_GarriNexReward popup = Popup.UI_Popup_GarriNexReward.instance;
            popup.Show(false);
            Engine.Step(20);
            // Closed, and asked for again before the fade-out ends: it opens again, not a wait on a hidden popup.
            popup.Hide();
            A.GameServerClient.GetInstance().StartCoroutine(popup.Show_n_Waiting(false));
            Assert.True(Ui.Until(() => popup.IsFadingIn(), 5000));
            Tap(popup.btn_ok);
            Assert.False(popup.gameObject.activeSelf);
        }
    }
}
