/*
 * Checks the Pub's rules by booting the client against a game server started for each test. The
 * constructor logs in before any test runs, and the tests rely on that login. Each test then reads
 * the logged-in state: the event schedules loaded through Run, the tutorial steps' unlock texts,
 * and the PvP presentation. Run drives a routine as a coroutine, uses Then to flag its end, and
 * requires an "ok" result.
 */
using System;
using System.Collections;
using GarriNex.SandBox;
using RenreliaPlugin;
using TelteLor.MiniJSON;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    /// <summary>The Pub's rules on the server stand-in: the day-of-week schedule, the steps' open levels, the PvP presentation.</summary>
    public class RivalTests : IDisposable
    {
        readonly GameServer.Server server;

        public RivalTests()
        {
            Sdk.Boot();
            server = GameServer.Server.Start();
            // Set before AppControl exists, so the login that AppControl starts reaches this
            // server as this member.
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            Platform.S.DeviceMemberNo = 4100000101L;
            new GameObject("AppControl").AddComponent<AppControl>();
            Assert.True(Ui.Until(() => AppControl.instance.IsServerLoginSuccess()));
        }

        public void Dispose() { server.Dispose(); }

        static IEnumerator Then(IEnumerator routine, Action done) { yield return routine; done(); }

        static void Run(Func<JsonDic, IEnumerator> routine)
        {
            JsonDic result = new JsonDic();
            bool done = false;
            // Then sets done only after the routine has run to its end; if the routine never ends,
            // the Until assert fails before the result is read.
            HanoiPhase.instance.StartCoroutine(Then(routine(result), () => done = true));
            Assert.True(Ui.Until(() => done));
            Assert.Equal("ok", result.GetString("result"));
        }

        [Fact]
        public void ADayOfWeekScheduleOpensOnOneOfItsDaysForADay()
        {
            Run(EventManager.GetInstance().LoadEventSchedules);
            EventScheduleInfo day = EventManager.GetInstance().GetEventsByType(51)[0];
            // DayOfWeek casts Sunday to 0, so the listed days must use that numbering.
            Assert.Contains((int)day.GetOpenTime().DayOfWeek, day.day_of_week.days);
            Assert.Equal(day.GetOpenTime().AddDays(1), day.event_schedule.close_time);
        }

        [Fact]
        public void ThePubsStepsOpenAtTheirLevelsAndTellTheLevelUntilThen()
        {
            Assert.Equal(5, A.GameServerClient.GetInstance().GetSession().GetCurrentCharacter().GetLevel());
            Assert.True(GD_TUTORIAL_STATE.instance.IsCompleted_Part2_Dungeon(GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.RIVAL_BUCKETS));
            // An empty condition text means the step is already unlocked.
            Assert.Equal("", MainUI.UI_Tutorial.GetUnlockStageCondition(GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.RIVAL_BUCKETS));
            Assert.False(GD_TUTORIAL_STATE.instance.IsCompleted_Part2_Dungeon(GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.STAGE_PVP));
            // The character is at level 5, below STAGE_PVP's open level of 8, so the condition is
            // the open-level text formatted with 8.
            Assert.Equal(TelteLor.UI.MultiLangTable.GetString("CONTENTS_OPEN_LEVEL", 8), MainUI.UI_Tutorial.GetUnlockStageCondition(GD_TUTORIAL_STATE.TUTORIAL_STEP_PART2_DUNGEON.STAGE_PVP));
        }

        [Fact]
        public void ThePvpPresentationShowsTheCharactersNameAndLevelForAWhile()
        {
            Field.UI_PvP_Present present = Field.UI_PvP_Present.instance;
            present.Show();
            Assert.Equal("Areum", present.txt_name.text);
            Assert.Equal(TelteLor.UI.MultiLangTable.GetString("PVP_PRESENT_LEVEL", 5), present.txt_level.text);
            // No test code hides the panel, so this wait passes only once the panel deactivates
            // itself.
            Assert.True(Ui.Until(() => !present.gameObject.activeSelf));
        }
    }
}
