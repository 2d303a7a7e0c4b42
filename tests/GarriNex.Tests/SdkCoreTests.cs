using System.Collections.Generic;
using EVDANO.Renrelia;
using GarriNex;
using RenreliaPlugin;
using UnityEngine;
using Xunit;

namespace GarriNex.Tests
{
    public class SdkCoreTests : RENRELIACore.RENRELIAAfterLoginListener, RENRELIACore.RENRELIABeforeLogoutListener, RENRELIACore.RENRELIALogoutCB,
        RENRELIACore.RENRELIAAfterMappingToAccountListener, RENRELIACore.RENRELIARequestMappingToAccountCB, RENRELIACore.RENRELIAReMappingAndMemberNoCB,
        RENRELIAServiceProperties.RENRELIALoadServicePropertiesCB
    {
        readonly List<string> events = new List<string>();
        RENRELIAResult answer;
        long prevMemberNo = -1;

        public void OnAfterLogin() { events.Add("afterLogin:" + RENRELIACore.GetInstance().GetMemberNo()); }
        public void OnBeforeLogout() { events.Add("beforeLogout"); }
        public void OnAfterMappingToAccount() { events.Add("afterMapping"); }
        public void OnLogout(RENRELIAResult result) { answer = result; }
        public void OnIdpIDMap(RENRELIAResult result) { answer = result; }
        public void OnIdpIDMap(RENRELIAResult result, long prev) { answer = result; prevMemberNo = prev; }
        public void OnServicePropertiesLoad(RENRELIAResult result) { answer = result; }

        public SdkCoreTests() { Sdk.Boot(); }

        RENRELIAResult Answer()
        {
            Sdk.Wait(() => answer != null);
            RENRELIAResult r = answer;
            answer = null;
            return r;
        }

        [Fact]
        public void InitHandsTheControllerSettingsToThePlatform()
        {
            Assert.Equal(5337, Platform.S.GameNo);
            Assert.Equal("RENRELIAUnityPlugin", Platform.S.ObjectName);
            Assert.Equal(RENRELIALaunchingZoneType.REAL_KR, RENRELIAConfiguration.LaunchingZone);
            Assert.Equal(RENRELIALogLevelType.LOW, RENRELIAConfiguration.LogLevel);
            Assert.True(RENRELIAControl.IsRealLaunchingZone());

            RENRELIAConfiguration.SetConfigurationInfo("RENRELIA_ENFORCED_DEVICE_LOGIN", "true");
            Assert.Equal("true", RENRELIAConfiguration.GetConfigurationInfo("RENRELIA_ENFORCED_DEVICE_LOGIN"));
            Assert.True(RENRELIACore.CreateInstance(0, "", ""));
            Assert.Equal(5337, Platform.S.GameNo);
        }

        [Fact]
        public void LoginWritesTheStateAndFiresListenersThenLogoutClearsIt()
        {
            RENRELIACore core = RENRELIACore.GetInstance();
            core.AddAfterLoginListener(this);
            core.AddBeforeLogoutListener(this);
            try
            {
                core.Logout(this);
                Engine.Step(3);
                Assert.Null(answer);

                long memberNo = Sdk.Login();
                Assert.True(RENRELIACore.IsLoggedIn);
                Assert.Equal(Platform.S.LoggedIn.MemberNo, memberNo);
                Assert.Equal(RENRELIACore.RENRELIALoginType.GUEST, core.GetLoginType());
                Assert.Equal(RENRELIACore.RENRELIAState.RENRELIA_STATE_ONLINE, core.GetState());
                Assert.Equal(new[] { "afterLogin:" + memberNo }, events);
                Assert.Equal(memberNo, Sdk.Login());

                core.Logout(this);
                Assert.True(Answer().IsSuccess());
                Assert.False(RENRELIACore.IsLoggedIn);
                Assert.Contains("beforeLogout", events);
            }
            finally
            {
                core.RemoveAfterLoginListener(this);
                core.RemoveBeforeLogoutListener(this);
            }
        }

        [Fact]
        public void MappingMovesTheMemberToTheAccountAndOverwriteTakesItFromAnother()
        {
            RENRELIACore core = RENRELIACore.GetInstance();
            core.AddAfterMappingToAccountListener(this);
            try
            {
                long first = Sdk.Login();
                core.RequestMappingToAccount(RENRELIACore.RENRELIAMappingType.GOOGLE, this);
                Assert.True(Answer().IsSuccess());
                Assert.Equal(RENRELIACore.RENRELIALoginType.GOOGLE, core.GetLoginType());
                Assert.Contains("afterMapping", events);

                core.ResetAccount(null);
                long second = Sdk.Login();
                Assert.NotEqual(first, second);
                core.RequestMappingToAccount(RENRELIACore.RENRELIAMappingType.GOOGLE, this);
                Assert.Equal(1, Answer().GetCode());

                core.RequestMappingToAccount(RENRELIACore.RENRELIAMappingType.GOOGLE, true, this);
                Assert.True(Answer().IsSuccess());
                Assert.Equal(first, prevMemberNo);
            }
            finally
            {
                core.RemoveAfterMappingToAccountListener(this);
            }
        }

        [Fact]
        public void ServicePropertiesComeAfterLoginAndPointAtThisMachine()
        {
            RENRELIACore core = RENRELIACore.GetInstance();
            Assert.Null(core.GetServiceProperties());
            Sdk.Login();
            RENRELIAServiceProperties props = core.GetServiceProperties();
            props.LoadServiceProperties(this);
            Assert.True(Answer().IsSuccess());
            Assert.Equal("127.0.0.1:18080", props.GetServerAddress(RENRELIAServiceProperties.RENRELIAServerName.RENRELIA_SERVERNAME_GAMESVR));
            Assert.StartsWith("http://127.0.0.1", props.GetWebURL(RENRELIAServiceProperties.RENRELIAWebName.RENRELIA_WEBNAME_FAQ_URL));
            Assert.Equal(RENRELIAServiceProperties.RENRELIALaunchingState.RENRELIA_LAUNCHINGSTATE_OK, props.GetLaunchingState());
        }

        [Fact]
        public void BootLogsInToThePlatform()
        {
            new GameObject("AppControl").AddComponent<AppControl>();
            Sdk.Wait(() => AppControl.instance.IsPlatformLoginSuccess());
            Assert.Equal(Platform.S.LoggedIn.MemberNo, RENRELIACore.GetInstance().GetMemberNo());
        }
    }
}
