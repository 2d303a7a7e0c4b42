using EVDANO.Renrelia;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarriNex.Tests
{
    public class SdkBootTests
    {
        public SdkBootTests() { Engine.Reset(); }

        [Fact]
        public void ControllerAwakePassesInspectorSettingsOn()
        {
            GameObject go = new GameObject("RENRELIAUnityPlugin");
            go.SetActive(false);
            RENRELIAUnityPluginController c = go.AddComponent<RENRELIAUnityPluginController>();
            c.gameNo = 5337;
            c.gameId = "GARRINEX";
            c.gameVersion = "2.1.0";
            c.launchingZone = RENRELIALaunchingZoneType.REAL_KR;
            c.logLevel = LogLevelType.DEBUG;
            c.useUiForMaintenance = false;
            go.SetActive(true);

            Assert.Same(c, RENRELIAUnityPluginController.Instance);
            Assert.Equal("RENRELIAUnityPlugin", RENRELIAUnityPlugin.ObjectName);
            Assert.Equal(5337, RENRELIAUnityPlugin.GameNo);
            Assert.Equal("GARRINEX", RENRELIAUnityPlugin.GameId);
            Assert.Equal("2.1.0", RENRELIAUnityPlugin.GameVersion);
            Assert.Equal(RENRELIALaunchingZoneType.REAL_KR, RENRELIAUnityPlugin.LaunchingZone);
            Assert.Equal(LogLevelType.DEBUG, RENRELIAUnityPlugin.LogLevel);
            Assert.False(RENRELIAUnityPlugin.UseUiForMaintenance);
            Assert.True(RENRELIAUnityPlugin.UseUiForVersionCheck);
            Assert.NotNull(go.GetComponent<RENRELIACallbackManager>());
        }

        [Fact]
        public void CallbackHandlesAreStoredFoundAndReleased()
        {
            object first = new object(), second = new object();
            int h1 = RENRELIACallbackHandler.RegisterCallback(first);
            int h2 = RENRELIACallbackHandler.RegisterCallback(second);

            Assert.Equal(h1 + 1, h2);
            Assert.Same(first, RENRELIACallbackHandler.GetCallback(h1));
            Assert.Equal(-1, RENRELIACallbackHandler.RegisterCallback(null));
            Assert.Null(RENRELIACallbackHandler.GetCallback(-1));

            RENRELIACallbackHandler.UnregisterCallback(h1);
            RENRELIACallbackHandler.UnregisterCallback(h1);
            Assert.Null(RENRELIACallbackHandler.GetCallback(h1));
            Assert.Same(second, RENRELIACallbackHandler.GetCallback(h2));
        }
    }
}
