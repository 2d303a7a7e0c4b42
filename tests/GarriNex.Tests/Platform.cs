using System;
using EVDANO.Renrelia;
using RenreliaPlugin;
using UnityEngine;

namespace GarriNex.Tests
{
    /// <summary>The boot scene's SDK part on a fresh engine and platform, as the game starts it.</summary>
    public static class Sdk
    {
        /// <summary>Fresh engine, platform and outside SDK state, the plugin controllers in the scene, the SDK made.</summary>
        public static void Boot()
        {
            Engine.Reset();
            TelteLor.InputModule.layer = 0;
            Platform.Install();
            CoreImpl core = CoreImpl.Instance;
            core.IsLoggedIn = false;
            core.MemberNo = 0;
            core.Ticket = null;
            // A fresh process: the SDK is made anew, and no PvP settings are given yet.
            typeof(RENRELIACore).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            typeof(DS.GameConfig).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            GameObject go = new GameObject("RENRELIAUnityPlugin");
            go.SetActive(false);
            RENRELIAUnityPluginController c = go.AddComponent<RENRELIAUnityPluginController>();
            c.gameNo = 5337;
            c.gameId = "GARRINEX";
            c.launchingZone = RENRELIALaunchingZoneType.REAL_KR;
            go.SetActive(true);
            RENRELIACore.CreateInstance();
            // The outside SDKs, and the analytics plugin's controller, which starts its SDK.
            OutsideSdks.Sdks.Install();
            new GameObject("GameAnalyticsUnityPlugin").AddComponent<Toast.Analytics.GameAnalyticsUnityPluginController>();
        }

        static readonly AssetServer.Server assets = AssetServer.Server.Start();

        /// <summary>The pictures on the asset server stand-in, as the start points them: the members' (the platform's MFS) and the game server's notices'.</summary>
        public static void ServeAssets(GameServer.Server server)
        {
            Platform.S.ServerAddressOverrides["MFS"] = server.State.AssetAddress = assets.Address;
        }

        /// <summary>
        /// The game started on the booted platform as the member (the seed's first, Areum, by default),
        /// through the server's login, until the town's control has started.
        /// </summary>
        public static void StartTown(GameServer.Server server, long memberNo = 4100000101L)
        {
            Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
            Platform.S.DeviceMemberNo = memberNo;
            new GameObject("AppControl").AddComponent<AppControl>();
            Xunit.Assert.True(Ui.Until(() => MainUI.MainControl.instance != null && AppControl.instance.IsServerLoginSuccess()));
            Engine.Step(2);
        }

        /// <summary>Signs in (auto login as the device's member) and waits for the answer.</summary>
        public static long Login()
        {
            LoginCB cb = new LoginCB();
            RENRELIACore.GetInstance().Login(false, cb);
            Wait(() => cb.result != null);
            return RENRELIACore.GetInstance().GetMemberNo();
        }

        /// <summary>
        /// Runs the player loop until the condition holds, giving work on other threads (downloads,
        /// servers) up to ten seconds; fails the test if it never holds.
        /// </summary>
        public static void Wait(Func<bool> condition)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (!Engine.RunUntil(condition, 60))
            {
                if (clock.ElapsedMilliseconds > 30000) throw new TimeoutException("no answer");
                System.Threading.Thread.Sleep(2);
            }
        }

        public class LoginCB : RENRELIACore.RENRELIALoginCB
        {
            public RENRELIAResult result;
            public bool playable;
            public void OnLogin(RENRELIAResult result, bool isPlayable) { this.result = result; playable = isPlayable; }
        }
    }
}
