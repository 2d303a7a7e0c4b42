/*
 * Checks the game's calls into outside SDKs after Sdk.Boot. It covers tracking events from app
 * start and stage clears, Google Play Games achievement steps from stage progress, crash reports
 * with custom fields for handled and uncaught exceptions, a web view sample, and two SDK sample
 * screens driven by injected GUI presses. Tests read what the SDK side recorded, such as
 * AdXTracking.Events, GooglePlayGames.Achievements, the LogNCrash logs, WebView.Views and the
 * platform's UiViews. Only the login test starts a game server, and it disposes it in a using
 * block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarriNex.SandBox;
using OutsideSdks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Crash = Toast.LogNCrash.LogNCrash;
using WebView = OutsideSdks.CustomWebView;

namespace GarriNex.Tests
{
    /// <summary>The outside SDKs' callers on their stand-ins: ad tracking, Google games, crash reports, the web view.</summary>
    public class OutsideSdkTests
    {
        /// <summary>
        /// Achievement id whose steps the stage tests read; used as given.
        /// </summary>
        const string Stage10 = "CgkI1o3rvNIWEAIQGQ";

        public OutsideSdkTests() { Sdk.Boot(); }

        static List<Dictionary<string, string>> CrashLogs { get { return OutsideSdks.LogNCrash.S.Logs; } }

        [Fact]
        public void TheBootReportsTheAppOpenAndStageClearsPassTheFilter()
        {
            // Clears earlier tracking records so Assert.Single sees only this AppControl's app
            // open.
            AdXTracking.Reset();
            new GameObject("AppControl").AddComponent<AppControl>();
            AdXTracking.Report open = Assert.Single(AdXTracking.AppOpens);
            Assert.Equal("YOUR_ADX_APP_KEY", open.AppKey);

            ADX_Control.instance.WriteEvent_HeroSelect();
            ADX_Control.instance.WriteEvent_StageClear(new RefMap.RefMap_Record { ref_id = 1001103, season_id = 100100, floor = 1, stage = 3, map_type = 2 });
            ADX_Control.instance.WriteEvent_StageClear(new RefMap.RefMap_Record { ref_id = 1001203, season_id = 100100, floor = 2, stage = 3, map_type = 2 });
            ADX_Control.instance.WriteEvent_StageClear(new RefMap.RefMap_Record { ref_id = 1002210, season_id = 100200, floor = 2, stage = 10, map_type = 2 });
            // Stage clears are named StageClear_{floor}_{stage}. The records for 1-3 and 2-10
            // pass, while floor 2 stage 3 (1001203) is filtered out.
            Assert.Equal(new[] { "Launch", "HeroSelect", "StageClear_1_3", "StageClear_2_10" }, AdXTracking.Events.Select(r => r.Event));
            // A stage clear's data is its ref_id.
            Assert.Equal("1001103", AdXTracking.Events[2].Data);
        }

        [Fact]
        public void TheFurthestStageClearedReachesTheStageAchievements()
        {
            // Reference data must be loaded for the stage and conquer lookups below.
            GarriNex.SandBox.RefData.GetInstance().LoadAll();
            // The second normal stage won (a trophy), the first not: the furthest cleared counts.
            A.GameServerClient.GetInstance().GetSession().GetStageProgress().SetTrophyCount(1001102, 1);
            // A trophy on 1001102 makes 2 the furthest stage, and conquer step 1 follows from it.
            Assert.Equal(2, GarriNex.GameLogic.UserInfoManager.GetInstance().GetUserInfo().GetStageInfo().GetMaxStageNo());
            Assert.Equal(1, GarriNex.GameLogic.ConquerManager.Instance.GetConquerStep(100100, 1));
            A.GameServerClient.GetInstance().StartCoroutine(GoogleGame_Achievements._Process_Achievements());
            // The achievements coroutine needs frames to finish; 200 are stepped before its steps
            // are read.
            Engine.Step(200);
            Assert.Equal(2, GooglePlayGames.Achievements[Stage10].CurrentSteps);
        }

        [Fact]
        public void TheLoginLoadsTheStagesWonWhichReachTheStageAchievementsAndOpenTheNextMap()
        {
            using (GameServer.Server server = GameServer.Server.Start())
            {
                // The seed's 4100000105 has won stages 1-1 and 1-2.
                Net.Boot(server, 4100000105L);
                Engine.Step(200);
                Assert.Equal(2, GooglePlayGames.Achievements[Stage10].CurrentSteps);
                Assert.True(A.GameServerClient.GetInstance().GetSession().GetStageProgress().IsMapOpen(1001201));
            }
        }

        [Fact]
        public void AHandledExceptionReachesTheCrashReporterWithTheCustomFieldsOfTheTime()
        {
            // Initialized before the field is added. The first failing call carries UserUid 1001;
            // the second, after removal, does not, giving exactly two logs.
            Crash.Initialize();
            Crash.AddCustomField("UserUid", "1001");
            // A device without Google Play games: the achievement call fails and is reported.
            AndroidJava.Unregister("com.google.android.gms.games.Games");
            GoogleGameServices.Achievement_SetSteps(Stage10, 5);
            Crash.RemoveCustomField("UserUid");
            GoogleGameServices.Achievement_SetSteps(Stage10, 5);

            Assert.Equal(2, CrashLogs.Count);
            Assert.Equal("ERROR", CrashLogs[0]["logLevel"]);
            Assert.Equal("UnityEngine.AndroidJavaException", CrashLogs[0]["ExceptionType"]);
            Assert.Contains("java.lang.ClassNotFoundException: com.google.android.gms.games.Games", CrashLogs[0]["body"]);
            // Custom fields and the device model are copied into each log entry.
            Assert.Equal("1001", CrashLogs[0]["UserUid"]);
            Assert.Equal(SystemInfo.deviceModel, CrashLogs[0]["DeviceModel"]);
            Assert.False(CrashLogs[1].ContainsKey("UserUid"));
        }

        class Thrower : MonoBehaviour
        {
            /// <summary>
            /// Throws on every frame, so three steps throw three times, yet one log is expected.
            /// </summary>
            void Update() { throw new InvalidOperationException("thrown every frame"); }
        }

        [Fact]
        public void AnUncaughtExceptionIsReportedOnceForTheSameMessageAndTrace()
        {
            Crash.Initialize();
            new GameObject("Thrower").AddComponent<Thrower>();
            Engine.Step(3);

            // Only this object's exception counts: work left over from other tests may log too.
            Dictionary<string, string> log = Assert.Single(CrashLogs, l => l["ExceptionType"] == "InvalidOperationException");
            Assert.Equal("FATAL", log["logLevel"]);
        }

        [Fact]
        public void TheSampleWebViewLoadsTheSetPageAndClosesOnItsMessage()
        {
            // The sample's pages as the start serves them.
            SampleWebView.sample_root = new Uri(Path.Combine(AppContext.BaseDirectory, "Resources", "web_sample")).AbsoluteUri;
            GameObject go = new GameObject("WebView");
            go.AddComponent<global::CustomWebView>();
            SampleWebView sample = go.AddComponent<SampleWebView>();
            sample.text = go.AddComponent<Text>();
            // One frame so the components' start code runs before the click.
            Engine.Step();

            sample.OnUrlClicked();
            WebView view = WebView.Views.Single();
            // The URL is the set root plus FirstSample.html, with margins 80, 80, 120, 60.
            Assert.Equal(SampleWebView.sample_root + "/FirstSample.html", view.Url);
            Assert.Equal(new[] { 80, 80, 120, 60 }, view.Margins);

            // A touch on the page's link sends its message.
            Assert.True(WebView.Touch("Send"));
            Engine.Step();
            Assert.Equal("Hello from the first sample", sample.text.text);
            // The page's message is shown in the text and closes the view.
            Assert.True(view.Destroyed);
        }

        /// <summary>A touch on the GUI control of that text, seen by the next OnGUI; frames as the start gives a tap.</summary>
        static void Press(string text)
        {
            Assert.True(GUI.InjectPress(text));
            // Frames for the press to be seen and handled before the next check.
            Engine.Step(3);
        }

        [Fact]
        public void TheCrashReporterSamplesButtonSendsTheHandledException()
        {
            new GameObject("SampleScript").AddComponent<Toast.LogNCrash.SampleScript>();
            Engine.Step();
            // The sample's button divides by zero and reports it as a handled ERROR.
            Press("Handled error");

            Dictionary<string, string> log = Assert.Single(CrashLogs);
            Assert.Equal(("ERROR", "System.DivideByZeroException"), (log["logLevel"], log["ExceptionType"]));
        }

        [Fact]
        public void ThePlatformSampleLogsInAndLaunchesTheChosenView()
        {
            GameObject go = new GameObject("RENRELIAUiExample");
            go.AddComponent<RENRELIAExample>();
            go.AddComponent<RENRELIAUiExample>();
            Engine.Step();
            Press("Login");
            // Login answers later, so the presses wait until the last GUI line reports it.
            Sdk.Wait(() => GUI.Controls.Last().text.StartsWith("Logged in"));
            Press("UI example");
            Press("FAQ");
            Press("Launch UI view");

            // Only one UI view was launched, the FAQ one.
            Assert.Equal("supports.faq", RenreliaPlugin.Platform.S.UiViews.Single().Action);
            Assert.Equal("UI view [supports.faq] is launched.", GUI.Controls.Last().text);
        }
    }
}
