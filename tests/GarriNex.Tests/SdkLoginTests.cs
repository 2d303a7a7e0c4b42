using System.Collections.Generic;
using EVDANO.Renrelia;
using RenreliaPlugin;
using Xunit;

namespace GarriNex.Tests
{
    public class SdkLoginTests : RENRELIACore.RENRELIAAfterLoginListener, RENRELIACore.RENRELIABeforeLogoutListener, RENRELIACore.RENRELIALogoutCB
    {
        readonly List<string> events = new List<string>();
        RENRELIAResult logout;

        public void OnAfterLogin() { events.Add("afterLogin:" + RENRELIACore.GetInstance().GetMemberNo()); }
        public void OnBeforeLogout() { events.Add("beforeLogout"); }
        public void OnLogout(RENRELIAResult result) { logout = result; }

        public SdkLoginTests() { Sdk.Boot(); }

        [Fact]
        public void LoginWritesTheStateAndFiresListenersThenLogoutClearsIt()
        {
            RENRELIACore core = RENRELIACore.GetInstance();
            core.AddAfterLoginListener(this);
            core.AddBeforeLogoutListener(this);
            try
            {
                long memberNo = Sdk.Login();
                Assert.True(RENRELIACore.IsLoggedIn);
                Assert.Equal(Platform.S.LoggedIn.MemberNo, memberNo);
                Assert.Equal(RENRELIACore.RENRELIALoginType.GUEST, core.GetLoginType());
                Assert.Equal(RENRELIACore.RENRELIAState.RENRELIA_STATE_ONLINE, core.GetState());
                Assert.Equal(new[] { "afterLogin:" + memberNo }, events);

                Assert.Equal(memberNo, Sdk.Login());

                core.Logout(this);
                Sdk.Wait(() => logout != null);
                Assert.True(logout.IsSuccess());
                Assert.False(RENRELIACore.IsLoggedIn);
                Assert.Contains("beforeLogout", events);
            }
            finally
            {
                core.RemoveAfterLoginListener(this);
                core.RemoveBeforeLogoutListener(this);
            }
        }
    }
}
