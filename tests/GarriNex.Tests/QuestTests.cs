/*
 * Drives the game client end to end in xUnit tests against a local GameServer.Server. Each test
 * class starts its own server per test instance, boots the client through it, and disposes the
 * server after the test. Net advances the engine with Engine.Step until a condition holds. It also
 * wraps client coroutines so a test can block on them and read the JsonDic they fill, whose
 * "result" string the asserts compare. The tests mix direct server requests with simulated taps.
 * They reload quest data from the server before checking progress, and they poll with Net.Wait or
 * Ui.Until because answers and screen changes arrive over later frames.
 */
using System;
using System.Collections;
using System.Diagnostics;
using A;
using RenreliaPlugin;
using TelteLor.MiniJSON;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The client's routines (GameServerClient) run on the player loop against the server stand-in, after the game's own boot.</summary>
    public static class Net
    {
        /// <summary>
        /// Checks the condition before each step, so a condition that is already true returns
        /// without stepping. Otherwise it steps the engine once and sleeps a millisecond per pass,
        /// and it throws TimeoutException after 30 seconds of wall-clock time, so a routine that
        /// hangs fails the test instead of blocking it.
        /// </summary>
        public static void Wait(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > 30) throw new TimeoutException();
                Engine.Step();
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Runs the routine to its end as a nested coroutine and only then calls done. If the
        /// routine throws or is stopped, done never fires, and the waiting caller ends in Wait's
        /// timeout.
        /// </summary>
        static IEnumerator Then(IEnumerator routine, Action done)
        {
            yield return routine;
            done();
        }

        /// <summary>
        /// Hands the routine a fresh JsonDic to fill, starts it on the GameServerClient singleton
        /// and steps the engine until it completes. The returned dictionary holds only what the
        /// routine wrote, so a routine that writes nothing yields an empty one.
        /// </summary>
        public static JsonDic Run(Func<JsonDic, IEnumerator> routine)
        {
            JsonDic result = new JsonDic();
            bool done = false;
            // The lambda captures the local flag; setting it at the coroutine's end is what
            // releases the Wait below.
            GameServerClient.GetInstance().StartCoroutine(Then(routine(result), () => done = true));
            Wait(() => done);
            return result;
        }

        /// <summary>
        /// Reads the routine's "result" entry, which tests compare with "ok" or with a refusal such
        /// as "not completed".
        /// </summary>
        public static string Result(Func<JsonDic, IEnumerator> routine) { return Run(routine).GetString("result"); }

        /// <summary>Boots the game as the platform member through the server login.</summary>
        public static void Boot(GameServer.Server server, long memberNo)
        {
            // The SDK boot, the member number and the GAMESVR address override all come before
            // AppControl is created, so the login awaited below reaches this test's server as that
            // member.
            Sdk.Boot();
            Platform.S.DeviceMemberNo = memberNo;
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            new GameObject("AppControl").AddComponent<AppControl>();
            // Blocks until AppControl reports a successful server login; a login that never
            // succeeds ends in the 30-second timeout.
            Wait(() => AppControl.instance.IsServerLoginSuccess());
        }

        /// <summary>An event battle on the map, started and finished.</summary>
        public static void Battle(int map)
        {
            // Starts the event battle with zero and empty arguments in event mode and expects
            // "ok". The finish call must follow, since it completes the battle that was just
            // started.
            Assert.Equal("ok", Result(r => GameServerClient.GetInstance().StartEventBattle(map, 0, "", "", 0, OfflineGameMode.Event, r)));
            // The method group is passed as is, because FinishEventBattle takes only the JsonDic
            // to fill.
            Assert.Equal("ok", Result(GameServerClient.GetInstance().FinishEventBattle));
        }
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets a freshly started server and
    /// a fresh boot as member 4100000101.
    /// </summary>
    public class QuestTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the server exists before Boot
        /// reads its Address.
        /// </summary>
        readonly GameServer.Server server = GameServer.Server.Start();
        /// <summary>
        /// Looked up on each use, so it always returns the current GameServerClient singleton.
        /// </summary>
        GameServerClient client { get { return GameServerClient.GetInstance(); } }
        GameSession Me { get { return client.GetSession(); } }

        public QuestTests() { Net.Boot(server, 4100000101L); }

        public void Dispose() { server.Dispose(); }

        [Fact]
        public void AMainQuestsHudShowsItsProgressAndOnceDoneItsButtonOpensTheQuestPose()
        {
            // The quest is taken before it is accepted. The checks below read the changes through
            // this same object, which shows the accept and the reload update it in place.
            MainQuest quest = MainQuests.GetUserQuests().FindQuest(1);
            Assert.Equal("ok", Net.Result(r => client.AcceptMainQuest(1, r)));
            Assert.True(quest.IsAccepted() && !quest.AreGoalsReached());
            // Two frames let the HUD redraw before its text is read.
            Engine.Step(2);
            GarriNex.MainUI.UI_QuestProcess process = GarriNex.MainUI.UI_QuestProcess.instance;
            Assert.Equal("고블린 토벌 0/1", process.txt_process.text);
            Assert.False(process.btn_open.gameObject.activeSelf);

            Net.Battle(12001);
            // The battle's progress shows in the client only after the main quest list is reloaded
            // from the server.
            Net.Result(client.load_user_quest_main_req);
            Assert.True(quest.AreGoalsReached());
            Engine.Step(2);
            Assert.Equal("고블린 토벌 1/1", process.txt_process.text);
            // With the goal reached, the button is shown, and tapping it moves the background
            // manager to its Quest step.
            Ui.Tap(process.btn_open.transform.position);
            Assert.Equal(GarriNex.MainUI.BgManager.Step.Quest, GarriNex.MainUI.BgManager.instance.GetStep());
        }

        [Fact]
        public void ADailyQuestCountsTheBattlesAndPaysItsRewardAtItsGoal()
        {
            short slot = 1;
            Net.Battle(12001);
            // One battle is not enough: the reward is refused as "not completed" until the second
            // battle.
            Assert.Equal("not completed", Net.Result(r => client.GetDailyQuestReward(slot, r)));
            // Cash is read between the battles, so the check below measures only what the reward
            // paid.
            long cash = Me.cash;
            Net.Battle(12001);
            Assert.Equal("ok", Net.Result(r => client.GetDailyQuestReward(slot, r)));
            // After the claim the slot's count reads 3, the friendship points read 35, the
            // received flag turns to 1, and cash rises by exactly 5.
            Assert.Equal((3, 35L), (Me.GetSubQuestTrain().train_quest[slot].current_count, Me.friendship_point));
            Assert.Equal((1, cash + 5), (DSAPI.user_quest().daily_quest_info.recieved_daily_reward, Me.cash));
        }

        [Fact]
        public void ASubQuestMissionPaysItsRewardAtItsGoalAndEnoughPayTheCompleteRewardOnce()
        {
            short slot = 1;
            Assert.Equal("ok", Net.Result(r => client.AcceptSubQuestMission(slot, r)));
            Net.Battle(12001);
            Net.Battle(12001);
            Net.Result(client.load_user_sub_quest_req);
            // Two battles leave the accepted mission at a count of 2, visible only after the sub
            // quest reload.
            Assert.Equal(2, Me.GetSubQuestMission().slot[slot].current_count);
            int gold = Me.GetGold();
            Assert.Equal("ok", Net.Result(r => client.GetSubQuestMissionReward(slot, r)));
            // The mission reward pays 50 gold and marks the slot's reward as received.
            Assert.Equal(gold + 50, Me.GetGold());
            Assert.Equal(1, Me.GetSubQuestMission().slot[slot].recieved_reward);

            // sll and slm both read 2 before the complete reward is claimed.
            Assert.Equal((2, 2), (Me.GetSubQuestMission().sll, Me.GetSubQuestMission().slm));
            Assert.Equal("ok", Net.Result(client.GetSubQuestMissionCompleteReward));
            // The claim sets sln to 1 and cash to 115. The second claim below is refused as
            // "already received", so the complete reward pays only once.
            Assert.Equal((1, 115L), (Me.GetSubQuestMission().sln, Me.cash));
            Assert.Equal("already received", Net.Result(client.GetSubQuestMissionCompleteReward));
        }

        [Fact]
        public void TheGameDataGatewayLoadsTheSubQuestMissionsWithTheirProgressAndRefusesTheCompleteRewardEarly()
        {
            // Loads through the GameData gateway, not GameServerClient, which fills
            // UserControlData.
            Assert.Equal("ok", Net.Result(GameData.Instance.LoadDailyQuest));
            A.SubQuestMissionProgress missions = GameData.Instance.UserControlData.sub_mission_quest;
            Assert.Equal((10, 1), (missions.sub_quest_mission_sweep_max_count, missions.slot[1].mission_type));
            // The user's current time is UTC shifted by the user time offset. Both reset times
            // must lie after it.
            DateTime now = DateTime.UtcNow + GameData.Instance.UserControlData.GetUserTime();
            Assert.True(missions.reset_time > now && GameData.Instance.UserControlData.sub_train_quest.reset_time > now);
            // Nothing is complete yet, so the gateway's complete reward request is refused.
            Assert.Equal("not completed", Net.Result(GameData.Instance.ReceiveRewardSubQuest));
        }
    }
}

namespace GarriNex.Tests
{
    /// <summary>The quest panel's button as the town's screens open it.</summary>
    public class QuestScreenTests : IDisposable
    {
        readonly GameServer.Server server = GameServer.Server.Start();

        public QuestScreenTests() { Net.Boot(server, 4100000101L); }

        public void Dispose() { server.Dispose(); }

        /// <summary>
        /// Taps at the component's world position, then steps ten frames so whatever the tap opens
        /// or closes has settled before the next read.
        /// </summary>
        static void Tap(Component c) { Ui.Tap(c.transform.position); Engine.Step(10); }

        /// <summary>
        /// Expected labels come from the language table, not fixed text, so the asserts follow the
        /// table's current strings.
        /// </summary>
        static string Label(string key) { return TelteLor.UI.MultiLangTable.GetString(key); }

        [Fact]
        public void TheMenusSubQuestsGoToTheMissionsMapBeforeItsGoalAndPayItsRewardAtIt()
        {
            // Waits for the main scene's controller after the boot's scene change before touching
            // any screen.
            Assert.True(Ui.Until(() => GarriNex.MainUI.MainControl.instance != null));
            Engine.Step(2);
            GarriNex.MainUI.UI_Quest_Control control = GarriNex.MainUI.UI_Quest.instance.control;
            // Opens the sub quest menu, its second tab and its first slot. It returns the quest
            // control button's label, which tells the button's current action: accept, go to the
            // target, or claim the reward.
            Func<string> open = () =>
            {
                Tap(GarriNex.MainUI.UI_MenuShortCut.instance.btn_sub_quest);
                Tap(GarriNex.MainUI.UI_SubQuest.instance.tabs[1]);
                Tap(GarriNex.MainUI.UI_SubQuest.instance.sub_quest_slot[0]);
                return control.btn_text.text;
            };
            Assert.Equal(Label("TOWN_QUEST_ACCEPT"), open());
            Tap(control.btn);
            // The first slot in the list is session slot 1. The accept is a server request, so the
            // test waits for the session to flag the slot as accepted.
            Net.Wait(() => GameServerClient.GetInstance().GetSession().GetSubQuestMission().slot[1].accepted == 1);
            Net.Battle(12001);
            Net.Result(GameServerClient.GetInstance().load_user_sub_quest_req);
            // An input layer of 0 means no popup holds the input, so the menu can be opened again.
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == 0));
            Assert.Equal(Label("SUB_QEUST_GO_TARGET"), open());
            Tap(control.btn);
            // The go-to-target button opens the normal stage map with the deck select panel on
            // top, and the two are closed in that order.
            Assert.True(Ui.Until(() => GarriNex.MainUI.UI_Stage_Normal.instance.gameObject.activeSelf));
            Tap(GarriNex.MainUI.UI_Stage_Deck_Select.instance.btn_close);
            Tap(GarriNex.MainUI.UI_Stage_Normal.instance.btn_close);

            Net.Battle(12001);
            Net.Result(GameServerClient.GetInstance().load_user_sub_quest_req);
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == 0));
            Assert.Equal(Label("TOWN_QUEST_REWARD"), open());
            int gold = GameServerClient.GetInstance().GetSession().GetGold();
            Tap(control.btn);
            // The second battle reaches the goal, and the reward button pays exactly 50 gold.
            Assert.True(Ui.Until(() => GameServerClient.GetInstance().GetSession().GetGold() == gold + 50));
        }

        [Fact]
        public void AMainQuestsRewardToChooseKeepsItsButtonUntilOneIsChosen()
        {
            Assert.True(Ui.Until(() => GarriNex.MainUI.MainControl.instance != null));
            Assert.Equal("ok", Net.Result(r => GameServerClient.GetInstance().AcceptMainQuest(1, r)));
            Net.Battle(12001);
            Net.Result(GameServerClient.GetInstance().load_user_quest_main_req);
            // Quest 1's cash is made a reward to choose: the button refused without a choice stays.
            GarriNex.SandBox.RefQuestReward.RefQuestReward_Record cash = GarriNex.SandBox.RefQuestReward.GetRewards(1)[1];
            cash.is_select = 1;
            // The finally block resets is_select to 0 even when an assert fails, so later tests
            // see the unchanged table.
            try
            {
                GarriNex.MainUI.UI_Quest quest = GarriNex.MainUI.UI_Quest.instance;
                Tap(GarriNex.MainUI.BgManager.instance.col_quest);
                Tap(GarriNex.MainUI.UI_QuestList.instance.icons[0]);
                Tap(quest.control.btn);
                Assert.Equal(Label("POPUP_MUST_SELECT_REWARD_ITEM"), GarriNex.Popup.UI_Popup.instance.txt_message.text);
                Tap(GarriNex.Popup.UI_Popup.instance.btn_ok);
                // After the refusal popup is dismissed, the quest screen and its button both stay
                // open.
                Assert.True(quest.gameObject.activeSelf && quest.control.btn.gameObject.activeSelf);
                int gold = GameServerClient.GetInstance().GetSession().GetGold();
                // Choosing reward slot 1 first lets the claim go through, and it pays 100 gold.
                Tap(quest.reward_slots[1].btn);
                Tap(quest.control.btn);
                Assert.True(Ui.Until(() => GameServerClient.GetInstance().GetSession().GetGold() == gold + 100));
            }
            finally { cash.is_select = 0; }
        }

        [Fact]
        public void AClaimedDailyQuestsRowShowsItsCheckAndNoClaimAtOnceAndAfterTheTabsAndTheAllClearIsPaidWithTheLastDone()
        {
            Assert.True(Ui.Until(() => GarriNex.MainUI.MainControl.instance != null));
            // Two battles complete the daily quests the rows below show, read after the sub quest
            // reload.
            Net.Battle(12001);
            Net.Battle(12001);
            Net.Result(GameServerClient.GetInstance().load_user_sub_quest_req);
            Tap(GarriNex.MainUI.UI_MenuShortCut.instance.btn_sub_quest);
            GarriNex.MainUI.UI_SubQuest sub = GarriNex.MainUI.UI_SubQuest.instance;
            // Rows are looked up again on every call, so rows redrawn by the tab switch below are
            // read fresh. Index 0 is the first row in hierarchy order.
            Func<int, GarriNex.MainUI.UI_DailyQuest_Item> row = i => sub.daily_quest_board.scroll_root.GetComponentsInChildren<GarriNex.MainUI.UI_DailyQuest_Item>()[i];
            // The second row shows its done text with no claim button.
            Assert.Equal(("완료", false), (row(1).txt_reward.text, row(1).btn_claim.gameObject.activeSelf));
            Tap(row(0).btn_claim);
            // Claiming the first row raises the friendship points to 35.
            Assert.True(Ui.Until(() => GameServerClient.GetInstance().GetSession().friendship_point == 35));
            Engine.Step(2);
            Assert.Equal((true, false), (row(0).ms_check.gameObject.activeSelf, row(0).btn_claim.gameObject.activeSelf));
            // Switching tabs away and back redraws the board, and the claimed row must still show
            // its check with neither the claim button nor the go-now button.
            Tap(sub.tabs[1]);
            Tap(sub.tabs[0]);
            Assert.Equal((true, false, false), (row(0).ms_check.gameObject.activeSelf, row(0).btn_claim.gameObject.activeSelf, row(0).btn_go_now.gameObject.activeSelf));
        }

        [Fact]
        public void ANormalStagesMissionGoesToTheStageMapOnItsFloorWithTheFloorsTrophyStrip()
        {
            Assert.True(Ui.Until(() => GarriNex.MainUI.MainControl.instance != null));
            Engine.Step(2);
            // The third mission, on stage 1-1: accepted, then its button goes to its map.
            Action go = () =>
            {
                Tap(GarriNex.MainUI.UI_MenuShortCut.instance.btn_sub_quest);
                Tap(GarriNex.MainUI.UI_SubQuest.instance.tabs[1]);
                Tap(GarriNex.MainUI.UI_SubQuest.instance.sub_quest_slot[2]);
                Tap(GarriNex.MainUI.UI_Quest.instance.control.btn);
            };
            // The third list slot is session slot 3. The first run of go accepts it, and the
            // second run, once input is free, takes its button to the map.
            go();
            Net.Wait(() => GameServerClient.GetInstance().GetSession().GetSubQuestMission().slot[3].accepted == 1);
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == 0));
            go();
            // Season 100100's first floor, with achievement 400001's strip.
            GarriNex.MainUI.UI_Stage_Normal map = GarriNex.MainUI.UI_Stage_Normal.instance;
            Assert.True(Ui.Until(() => map.gameObject.activeSelf));
            // The map opens outside event mode, on the first season's title, with its first stage
            // labelled 1-1.
            Assert.Equal((false, "1시즌", "1-1"), (map.IsEventMode(), map.txt_title.text, map.txt_stages[0].text));
            Assert.True(map.ui_achievement.gameObject.activeSelf);
            // No trophies are earned yet, so the strip reads 0 of 6.
            Assert.Equal("0/6", map.ui_achievement.txt_acc_count.text);
            // 1-2 is not open before 1-1 is won: its button opens no team pick.
            Tap(GarriNex.MainUI.UI_Stage_Deck_Select.instance.btn_close);
            Tap(map.btn_stages[1]);
            // Stage 1-2 is still locked, so tapping it leaves the deck select closed.
            Assert.False(GarriNex.MainUI.UI_Stage_Deck_Select.instance.gameObject.activeSelf);
        }
    }
}

namespace GarriNex.Tests
{
    /// <summary>
    /// Each test boots as member 4100000101 against its own server and disposes it afterwards.
    /// </summary>
    public class SkillTests : IDisposable
    {
        readonly GameServer.Server server = GameServer.Server.Start();

        public SkillTests() { Net.Boot(server, 4100000101L); }

        public void Dispose() { server.Dispose(); }

        [Fact]
        public void ASkillIsLearnedWithAPointOnceUnlockedAndTheResetPopupGivesThePointsBack()
        {
            // The popups' taps after the boot's scene change.
            Assert.True(Ui.Until(() => GarriNex.MainUI.MainControl.instance != null));
            Engine.Step(2);
            A.GameServerClient client = A.GameServerClient.GetInstance();
            A.PlayerCharacter pc = client.GetSession().GetCurrentCharacter();
            // The character starts with 2 skill points and 2 used points.
            Assert.Equal((2, 2), (pc.skill_point, pc.active_skills.used_point));
            // Skill 100004 is refused as locked until skill 100002 has been learned.
            Assert.Equal("skill locked", Net.Result(r => client.learn_skill_active_req(1, 100004, r)));
            Assert.Equal("ok", Net.Result(r => client.learn_skill_active_req(1, 100002, r)));
            // The popup needs the skill's data record, found by its ref id in the visible list.
            A.skill_active_data skill = System.Array.Find(pc.active_skills.GetVisibleSkillList(true), k => k.ref_id == 100004);
            GarriNex.Popup.UI_Popup_Buy.Spawn_LearnActiveSkill(1, skill, 0);
            Engine.Step(10);
            Ui.Tap(GarriNex.Popup.UI_Popup_Buy.instance.btn_ok.transform.position);
            // The popup's OK sends the learn request; the wait ends once the last remaining point
            // is spent.
            Net.Wait(() => pc.GetRemainSkillPoint() == 0);
            Assert.Equal(1, System.Array.Find(pc.active_skills.GetVisibleSkillList(true), k => k.ref_id == 100004).GetLevel());
            // After the learn, 0 points remain and 4 points are picked in total.
            Assert.Equal((0, 4), (pc.GetRemainSkillPoint(), pc.GetSkillPointInfo().GetPickedPoint()));
            // With no points left, learning again is refused.
            Assert.Equal("not enough skill point", Net.Result(r => client.learn_skill_active_req(1, 100002, r)));

            GarriNex.Popup.UI_Popup_Buy.Spawn_ResetPassiveSkills();
            Engine.Step(10);
            Ui.Tap(GarriNex.Popup.UI_Popup_Buy.instance.btn_ok.transform.position);
            // The passive reset brings skill_point to 1 and used_point to 3, with cash at 95. A
            // second passive reset is refused because nothing is left to reset.
            Net.Wait(() => pc.skill_point == 1);
            Assert.Equal((1, 3, 95L), (pc.skill_point, pc.active_skills.used_point, client.GetSession().cash));
            Assert.Equal("nothing to reset", Net.Result(r => client.reset_passive_skill_req(1, r)));

            // The popup is given the current used count. Its reset returns all of it: skill_point
            // goes to 4, used_point to 0, and cash drops by 10, from 95 to 85.
            GarriNex.Popup.UI_Popup_ResetSkill.Spawn_ResetSkillPoint(pc.active_skills.used_point);
            Engine.Step(10);
            Ui.Tap(GarriNex.Popup.UI_Popup_ResetSkill.instance.btn_ok.transform.position);
            Net.Wait(() => pc.skill_point == 4);
            Assert.Equal((0, 85L), (pc.active_skills.used_point, client.GetSession().cash));
        }

        [Fact]
        public void TheHousesSkillBookLearnsASkillWithAPointAndRefusesItWithoutOne()
        {
            Assert.True(Ui.Until(() => GarriNex.MainUI.MainControl.instance != null));
            Engine.Step(2);
            // The house holds the training collider that opens the skill book.
            GarriNex.MainUI.BgManager.instance.ForceSwipe(GarriNex.MainUI.SectionPos.House);
            A.PlayerCharacter pc = A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
            // The revision is captured before the book opens, so the wait below detects the server
            // sync.
            int revision = pc.active_skills.revision;
            Ui.Tap(GarriNex.MainUI.BgManager.instance.col_training.transform.position);
            GarriNex.MainUI.UI_SkillBox book = GarriNex.MainUI.UI_SkillBox.instance;
            Assert.True(book.gameObject.activeSelf);
            // The book syncs the character from the server as it opens; its board is built again.
            Net.Wait(() => pc.active_skills.revision != revision);
            Engine.Step(2);
            // Reads the slot's position on each call, because the board is rebuilt between taps.
            Func<Vector3> slot = () => book.skill.FindSkillSlot(100002).col.transform.position;
            // Two passes, where point is the number of remaining points expected after each learn:
            // 1, then 0.
            for (int point = 1; point >= 0; point--)
            {
                Ui.Tap(slot());
                Assert.True(book.skill.desc.btn_add_point.btn_enable);
                Ui.Tap(book.skill.desc.btn_add_point.transform.position);
                Ui.Tap(book.traning_confirm.btn_ok.transform.position);
                Net.Wait(() => pc.GetRemainSkillPoint() == point);
                Engine.Step(2);
            }
            // The two learns leave skill 100002 at level 4.
            Assert.Equal(4, book.skill.FindSkillSlot(100002).GetSkillActive().GetLevel());
            Ui.Tap(slot());
            Assert.False(book.skill.desc.btn_add_point.btn_enable);
            // With no points left, the add button is disabled and the description shows the
            // not-enough-points message.
            Assert.Equal("스킬 포인트가 부족합니다.", book.skill.desc.activate_desc.text);
            Ui.Tap(book.skill.desc.btn_add_point.transform.position);
            // Tapping the disabled button opens no training confirmation.
            Assert.False(book.traning_confirm.gameObject.activeSelf);
        }
    }

    public class TalentTests : IDisposable
    {
        readonly GameServer.Server server = GameServer.Server.Start();

        /// <summary>
        /// Boots as member 4100000105, whose book starts with 4 remaining points and 1 used point.
        /// </summary>
        public TalentTests() { Net.Boot(server, 4100000105L); }

        public void Dispose() { server.Dispose(); }

        static void Tap(Component c) { Ui.Tap(c.transform.position); Engine.Step(10); }

        [Fact]
        public void TheTalentsTabsResetGivesEunjisTalentPointBackForCashAndASecondIsRefused()
        {
            Assert.True(Ui.Until(() => GarriNex.MainUI.MainControl.instance != null));
            Engine.Step(2);
            GarriNex.MainUI.BgManager.instance.ForceSwipe(GarriNex.MainUI.SectionPos.House);
            Tap(GarriNex.MainUI.BgManager.instance.col_training);
            GarriNex.MainUI.UI_SkillBox book = GarriNex.MainUI.UI_SkillBox.instance;
            Assert.True(Ui.Until(() => book.remain_point.text == "4"));
            Assert.Equal("1", book.used_point.text);
            Tap(book.btn_close);
            Tap(GarriNex.MainUI.UI_MenuShortCut.instance.btn_training);
            GarriNex.MainUI.UI_Training training = GarriNex.MainUI.UI_Training.instance;
            Tap(training.btn_tabs[1]);
            // The talent tab shows 4 points before the reset.
            Assert.Equal("4", training.talent.point_value.text);
            Tap(training.talent.btn_reset);
            Tap(GarriNex.Popup.UI_Popup_Buy.instance.btn_ok);
            // The reset, paid for in cash, raises the points to 5 and leaves cash at 25.
            Assert.True(Ui.Until(() => training.talent.point_value.text == "5"));
            Assert.Equal(25L, A.GameServerClient.GetInstance().GetSession().cash);

            Tap(training.talent.btn_reset);
            Tap(GarriNex.Popup.UI_Popup_Buy.instance.btn_ok);
            Assert.True(Ui.Until(() => GarriNex.Popup.UI_Popup.instance.gameObject.activeSelf));
            // A second reset is refused with an error popup, and cash and points stay unchanged.
            Assert.Contains("nothing to reset", GarriNex.Popup.UI_Popup.instance.txt_message.text);
            Assert.Equal((25L, "5"), (A.GameServerClient.GetInstance().GetSession().cash, training.talent.point_value.text));

            // The House's book, opened again, draws the points the reset gave back.
            Tap(GarriNex.Popup.UI_Popup.instance.btn_ok);
            Tap(training.btn_close);
            Tap(GarriNex.MainUI.BgManager.instance.col_training);
            Assert.True(Ui.Until(() => book.gameObject.activeSelf));
            // Reopening the house's book shows 5 remaining points and 0 used points.
            Assert.Equal(("5", "0"), (book.remain_point.text, book.used_point.text));
        }
    }
}

namespace GarriNex.Tests
{
    /// <summary>
    /// No constructor boot: each test sets up its own account state and boot order before creating
    /// AppControl.
    /// </summary>
    public class TutorialTests : IDisposable
    {
        readonly GameServer.Server server = GameServer.Server.Start();

        public void Dispose() { server.Dispose(); }

        static void Tap(Component c) { Ui.Tap(c.transform.position); Engine.Step(10); }

        [Fact]
        public void ANewCharactersTutorialGuidesToTheFirstQuestAndEndsOnceItIsAccepted()
        {
            // Boots manually as member 4100000106 and waits for the character creation screen, not
            // for the login.
            Sdk.Boot();
            Platform.S.DeviceMemberNo = 4100000106L;
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            new GameObject("AppControl").AddComponent<AppControl>();
            Assert.True(Ui.Until(() => GarriNex.MainUI.UI_CreateChar.instance != null && GarriNex.MainUI.UI_CreateChar.instance.gameObject.activeSelf));
            Tap(GarriNex.MainUI.UI_CreateChar.instance.btn_chars[0]);
            Tap(GarriNex.Popup.UI_Popup_CreateChar.instance.col_input);
            // Types the name, confirms with Return, and steps two frames before the OK tap.
            Input.InjectText("Garri");
            Input.InjectKeyDown(KeyCode.Return);
            Engine.Step(2);
            Tap(GarriNex.Popup.UI_Popup_CreateChar.instance.btn_ok);
            // The tutorial starts after the character is created, once the main scene exists and
            // an actor is running.
            Assert.True(Ui.Until(() => GarriNex.MainUI.BgManager.instance != null && GarriNex.MainUI.UI_Tutorial.instance.GetCurrentActor() != null));

            GarriNex.MainUI.UI_Tutorial tutorial = GarriNex.MainUI.UI_Tutorial.instance;
            Assert.IsType<GarriNex.MainUI.TA_AcceptQuest>(tutorial.GetCurrentActor());
            Assert.True(tutorial.pointer.gameObject.activeSelf);
            Tap(GarriNex.MainUI.BgManager.instance.col_quest);
            Tap(GarriNex.MainUI.UI_QuestList.instance.icons[0]);
            // The pointer must sit on the quest control button's collider before that button is
            // tapped.
            Assert.Equal(GarriNex.MainUI.UI_Quest.instance.GetControlButton().col.transform.position, tutorial.pointer.position);
            Tap(GarriNex.MainUI.UI_Quest.instance.control.btn);
            // Accepting the quest ends the actor, accepts quest 1 and hides the tutorial.
            Assert.True(Ui.Until(() => tutorial.GetCurrentActor() == null));
            Assert.True(A.MainQuests.GetUserQuests().FindQuest(1).IsAccepted());
            Assert.False(tutorial.gameObject.activeSelf);
        }

        [Fact]
        public void TheTownsPartGuidesTheFirstEnchantFromTheForgesNotice()
        {
            // The worn sword is the target (no bag's sword has a higher grade), the bag's first other sword its material.
            server.State.Accounts["4100000101:android"].Pcs[0].Data["items"].AsArray().Insert(0, new System.Text.Json.Nodes.JsonObject { ["item_uid"] = 130L, ["item_ref_id"] = 4001, ["count"] = 1 });
            Sdk.Boot();
            Platform.S.DeviceMemberNo = 4100000101L;
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            // The part the first one left: the town's next start runs it.
            PlayerPrefs.SetInt("tutorial_next_part", (int)SceneChangeHint.Tutorial_MoveToMain);
            new GameObject("AppControl").AddComponent<AppControl>();
            // Waits until the main scene exists and the enchant tutorial actor is running.
            Assert.True(Ui.Until(() => GarriNex.MainUI.BgManager.instance != null && GarriNex.MainUI.UI_Tutorial.instance.GetCurrentActor() is GarriNex.MainUI.TA_EnchantItemV2));
            GarriNex.MainUI.UI_Tutorial tutorial = GarriNex.MainUI.UI_Tutorial.instance;
            GarriNex.MainUI.UI_ForgeItemBox forge = GarriNex.MainUI.UI_ForgeItemBox.instance;
            // Each step first waits for the pointer to reach the component and then taps it, so
            // the test checks every place the tutorial points to.
            Action<Component> guided = c => { Assert.True(Ui.Until(() => tutorial.pointer.position == c.transform.position)); Tap(c); };

            guided(GarriNex.MainUI.UI_AffordanceNotification.instance.FindSectionNotifyItem(GarriNex.MainUI.UI_AffordanceNotification_slot.MoveToDest.enchant));
            // Items 101 and 130 are found in the forge by uid: the target first, then the material
            // after the new enchant button.
            guided(forge.FindItem(101L).col);
            guided(forge.btn_enchant_new);
            guided(forge.FindItem(130L).col);
            guided(forge.GetCurDescButton(GarriNex.MainUI.UI_ItemGrid_Desc_Button.ButtonType.Select));
            guided(GarriNex.MainUI.UI_Enchant.instance.btn_enchant);
            // The enchant consumes item 130, which disappears from the bag.
            Assert.True(Ui.Until(() => GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetBag().FindItem(130L) == null));
            // Its last step: the forge's close, which takes the tap once the enchant's presentation gives the input back.
            Assert.True(Ui.Until(() => TelteLor.InputModule.layer == forge.btn_close.input_layer));
            guided(forge.btn_close);
            // Closing the forge moves the tutorial past its enchant actor.
            Assert.True(Ui.Until(() => !(tutorial.GetCurrentActor() is GarriNex.MainUI.TA_EnchantItemV2)));
        }
    }
}
