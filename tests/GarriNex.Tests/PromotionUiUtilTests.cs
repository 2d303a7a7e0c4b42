using System;
using System.Collections.Generic;
using System.Linq;
using EVDANO.Renrelia;
using RenreliaPlugin;
using UnityEngine;
using Xunit;
using PromoType = HSPCGP.RENRELIAPromotionType;
using Shape = HSPCGP.RENRELIAShapeType;
using PromoState = HSPCGP.RENRELIAPromotionState;
using UiAction = RENRELIAUiUri.RENRELIAUiUriAction;
using UiKey = RENRELIAUiUri.RENRELIAUiUriParameterKey;

namespace GarriNex.Tests
{
    /// <summary>Promotions, the platform's views, its web client, the device utilities and the Bip reports.</summary>
    public class PromotionUiUtilTests : HSPCGP.RENRELIACheckPromotionCB, HSPCGP.RENRELIACheckPromotionMapCB, HSPCGP.RENRELIASendCustomDataCB,
        RENRELIAUiLauncher.RENRELIAUiEventListener, RENRELIAWebClient.RENRELIAWebClientCB,
        RENRELIAUtil.RENRELIACheckCrackedDeviceCB, RENRELIAUtil.RENRELIACheckCheatingCB, RENRELIAUtil.RENRELIAAlertViewWithAgeRequirementCB,
        RENRELIAUtil.RENRELIAJogaWebViewCB, RENRELIAUtil.RENRELIAAlertViewWithToastTermsCB, RENRELIAUtil.RENRELIAAddressBookInfoCB,
        RENRELIABip.RENRELIAReportConnectedInfoCB, RENRELIABip.RENRELIAReportInflowStepCB, RENRELIABip.RENRELIAReportGameMetaInfoCB
    {
        RENRELIAResult result;
        object answer;
        readonly List<string> uiEvents = new List<string>();

        public PromotionUiUtilTests() { Sdk.Boot(); }

        public void OnCheckPromotion(PromoState promotionState, RENRELIAResult r) { Answer(promotionState, r); }
        public void OnCheckPromotion(Dictionary<int, int> promotionStateMap, RENRELIAResult r) { Answer(promotionStateMap, r); }
        public void OnSendCustomData(RENRELIAResult r) { Answer(null, r); }
        public void OnShow() { uiEvents.Add("show"); }
        public void OnHide() { uiEvents.Add("hide"); }
        public void OnClose() { uiEvents.Add("close"); }
        public void OnResult(string javaScript, RENRELIAResult r) { Answer(javaScript, r); }
        public void OnCrackedDeviceCheck(bool isCracked, RENRELIAResult r) { Answer(isCracked, r); }
        public void OnCheatingCheck(bool isCheated, RENRELIAResult r) { Answer(isCheated, r); }
        public void OnCheckResult(RENRELIAUtil.RENRELIAAgeRequirement ageRequirement) { Answer(ageRequirement, null); }
        public void onResult(RENRELIAUtil.RENRELIAJogaResult resultStatus) { Answer(resultStatus, null); }
        public void onCheckResult(bool isAgree) { Answer(isAgree, null); }
        public void onReceive(List<RENRELIAAddressBookPersonalInfo> infos, RENRELIAResult r) { Answer(infos, r); }
        public void OnConnectedInfoReport(RENRELIAResult r) { Answer(null, r); }
        public void OnInflowStepReport(RENRELIAResult r) { Answer(null, r); }
        public void OnGameMetaInfoReport(RENRELIAResult r) { Answer(null, r); }

        bool answered;
        void Answer(object a, RENRELIAResult r) { answer = a; result = r; answered = true; }

        /// <summary>Makes the call and runs the player loop until its answer came.</summary>
        T Ask<T>(System.Action call)
        {
            answered = false;
            call();
            Sdk.Wait(() => answered);
            return (T)answer;
        }

        void Ask(System.Action call) { Ask<object>(call); }

        [Fact]
        public void PromotionsOfferAndRewardUntilLaunchedAndCompleted()
        {
            Sdk.Login();
            Assert.Null(HSPCGP.GetPromotionInfo());
            Assert.Null(HSPCGP.GetPromotionInfo(Shape.NORMAL));

            Assert.Equal(PromoState.RENRELIA_CGP_PROMOTION_REWARD_EXISTS, Ask<PromoState>(() => Assert.True(HSPCGP.CheckPromotion((HSPCGP.RENRELIACheckPromotionCB)this))));
            Assert.True(result.IsSuccess());
            using (HSPCGP.RENRELIAPromotionInfo info = HSPCGP.GetPromotionInfo())
            {
                Assert.Equal(7001, info.GetPromotionId());
                Assert.Equal("Try Garri Run!", info.GetBubbleText());
                Assert.Equal(100, info.GetRewardValue(true));
                Assert.EndsWith("/7001/reward-land.png", info.GetPromotionBannerLandUrl(true));
            }
            Assert.Empty(HSPCGP.GetPromotionInfo(Shape.ENDING));

            HSPCGP.RENRELIAPromotionItem reward = HSPCGP.GetPromotionInfo(Shape.FREECHARGE).Single();
            Assert.Equal((int)PromoType.REWARD, reward.GetPromotionType());
            Assert.Equal(("GOLD", 3000), (reward.GetRewardCode(), reward.GetRewardValue()));
            Assert.True(HSPCGP.CompletePromotion(reward));
            Assert.False(HSPCGP.CompletePromotion(reward));
            reward.Dispose();
            Assert.Equal(PromoState.RENRELIA_CGP_PROMOTION_EXISTS, Ask<PromoState>(() => HSPCGP.CheckPromotion((HSPCGP.RENRELIACheckPromotionCB)this)));

            HSPCGP.RENRELIAPromotionItem offer = HSPCGP.GetPromotionInfo(Shape.NORMAL).Single();
            Assert.Equal((int)PromoType.PROMOTION, offer.GetPromotionType());
            Assert.False(HSPCGP.CompletePromotion(true));
            Assert.True(HSPCGP.LaunchPromotion(offer));
            Assert.Equal(offer.GetEventUrl(), Application.openedUrls.Last());

            List<HSPCGP.RENRELIAPromotionItem> items = HSPCGP.GetPromotionInfo(Shape.NORMAL);
            Assert.Equal(new[] { PromoType.PROMOTION, PromoType.INSTALL_REWARD }, items.Select(i => (PromoType)i.GetPromotionType()));
            Assert.Equal(100, items[1].GetRewardValue());
            Assert.Equal(PromoState.RENRELIA_CGP_PROMOTION_REWARD_EXISTS, Ask<PromoState>(() => HSPCGP.CheckPromotion((HSPCGP.RENRELIACheckPromotionCB)this)));
            Assert.True(HSPCGP.CompletePromotion(true));

            Assert.Equal(PromoState.RENRELIA_CGP_NONE, Ask<PromoState>(() => HSPCGP.CheckPromotion((HSPCGP.RENRELIACheckPromotionCB)this)));
            Assert.Null(HSPCGP.GetPromotionInfo());
            Assert.False(HSPCGP.LaunchPromotion());
            Assert.Throws<NullReferenceException>(() => HSPCGP.LaunchPromotion(null));
        }

        [Fact]
        public void PromotionMapCustomDataAndListNeedASignedInMember()
        {
            Assert.Equal(PromoState.RENRELIA_CGP_NONE, Ask<PromoState>(() => Assert.False(HSPCGP.CheckPromotion((HSPCGP.RENRELIACheckPromotionCB)this))));
            Assert.False(result.IsSuccess());
            Assert.False(HSPCGP.LaunchPromotionListInWeb());
            Ask(() => HSPCGP.SendCustomData("banner_view", 1, this));
            Assert.False(result.IsSuccess());

            long me = Sdk.Login();
            Dictionary<int, int> states = Ask<Dictionary<int, int>>(() => HSPCGP.CheckPromotion((HSPCGP.RENRELIACheckPromotionMapCB)this));
            Assert.Equal(new Dictionary<int, int> { { 7001, 1 }, { 7002, 2 } }, states);
            Assert.True(HSPCGP.LaunchPromotionListInWeb());
            Assert.EndsWith("memberNo=" + me, Application.openedUrls.Last());

            Ask(() => HSPCGP.SendCustomData("banner_view", 2, this));
            Ask(() => HSPCGP.SendCustomData("banner_view", 3, this));
            Assert.True(result.IsSuccess());
            Assert.Equal(5, Platform.S.LoggedIn.PromotionCustomData["banner_view"]);
            Ask(() => HSPCGP.SendCustomData("", 1, this));
            Assert.Equal(3, result.GetCode());
        }

        [Fact]
        public void UiViewsStackAndFireTheUiListeners()
        {
            Assert.Null(RENRELIAUiFactory.GetUiUri(UiAction.SUPPORTS_FAQ));
            RENRELIAUiLauncher launcher = RENRELIAUiLauncher.GetInstance();
            Assert.False(launcher.Launch(null));

            long me = Sdk.Login();
            launcher.AddUiEventListener(this);
            try
            {
                RENRELIAUiUri faq = RENRELIAUiFactory.GetUiUri(UiAction.SUPPORTS_FAQ);
                Assert.Equal("http://127.0.0.1:18000/faq", faq.GetParameter(UiKey.WEB_URL));
                Assert.False(faq.ContainsParameter(UiKey.TITLE));
                faq.SetParameter(UiKey.TITLE, "FAQ");
                Assert.True(faq.ContainsParameter(UiKey.TITLE));
                Assert.True(launcher.Launch(faq));

                RENRELIAUiUri mine = RENRELIAUiFactory.GetUiUri(UiAction.PROFILE_MYPROFILE);
                Assert.Equal(me.ToString(), mine.GetParameter(UiKey.MEMBER_NO));
                Assert.True(launcher.Launch(mine));
                Engine.Step();
                Assert.Equal(new[] { "show", "hide", "show" }, uiEvents);
                Assert.True(launcher.IsShow());
                using (RENRELIAUiUri current = launcher.GetCurrentView()) Assert.Equal(UiAction.PROFILE_MYPROFILE, current.GetAction());

                launcher.CloseAllView();
                Engine.Step();
                Assert.Equal(new[] { "show", "hide", "show", "close", "close" }, uiEvents);
                Assert.False(launcher.IsShow());
                Assert.Null(launcher.GetCurrentView().GetAction());

                launcher.RemoveUiEventListener(this);
                launcher.RemoveUiEventListener(this);
                Assert.True(launcher.Launch(faq));
                Engine.Step();
                Assert.Equal(5, uiEvents.Count);
            }
            finally { launcher.RemoveUiEventListener(this); }
        }

        [Fact]
        public void UiLaunchRefusesUnknownViewsMembersAndPages()
        {
            Sdk.Login();
            RENRELIAUiLauncher launcher = RENRELIAUiLauncher.GetInstance();
            Assert.False(launcher.Launch(RENRELIAUiFactory.GetUiUri("no.such.view")));
            RENRELIAUiUri web = RENRELIAUiFactory.GetUiUri(UiAction.WEBVIEW);
            Assert.False(launcher.Launch(web));
            RENRELIAUiUri user = RENRELIAUiFactory.GetUiUri(UiAction.PROFILE_USERPROFILE);
            Assert.False(launcher.Launch(user));
            user.SetParameter(UiKey.MEMBER_NO, "4199999999");
            Assert.False(launcher.Launch(user));
            user.SetParameter(UiKey.MEMBER_NO, "4100000102");
            Assert.True(launcher.Launch(user));
            using (RENRELIAUiUri current = launcher.GetCurrentView()) Assert.Equal("4100000102", current.GetParameter(UiKey.MEMBER_NO));
            user.Dispose();
            Assert.False(launcher.Launch(user));
        }

        [Fact]
        public void WebClientAnswersThePagesWithJavascript()
        {
            Assert.True(RENRELIAWebClient.IsSupportedURI("renrelia://memberinfo?callback=cb"));
            Assert.False(RENRELIAWebClient.IsSupportedURI("renrelia://format-disk"));
            Assert.False(RENRELIAWebClient.IsSupportedURI("http://127.0.0.1:18000/faq"));

            Ask(() => RENRELIAWebClient.Process("renrelia://memberinfo?callback=cb", this));
            Assert.Equal(1, result.GetCode());
            long me = Sdk.Login();
            Assert.Equal("cb({\"memberNo\":" + me + ",\"nickname\":\"\",\"gameNo\":5337});", Ask<string>(() => RENRELIAWebClient.Process("renrelia://memberinfo?callback=cb", this)));

            Assert.Equal("show(true);", Ask<string>(() => RENRELIAWebClient.Process("renrelia://launchui?action=supports.notice&_title=Notice&callback=show", this)));
            using (RENRELIAUiUri notice = RENRELIAUiLauncher.GetInstance().GetCurrentView()) Assert.Equal("Notice", notice.GetParameter(UiKey.TITLE));
            Assert.Equal("renrelia.onResult(true);", Ask<string>(() => RENRELIAWebClient.Process("renrelia://closeui", this)));
            Assert.False(RENRELIAUiLauncher.GetInstance().IsShow());

            Assert.Equal("", Ask<string>(() => RENRELIAWebClient.Process("http://127.0.0.1:18000/faq", this)));
            Assert.Equal(3, result.GetCode());
        }

        [Fact]
        public void UtilitiesAnswerFromTheDevice()
        {
            Assert.Equal(RENRELIAUtil.RENRELIAUnitySdkVersion, RENRELIAUtil.RENRELIANativeSdkVersion);
            Assert.Equal(("ko", "KR", "SK Telecom", "45005"), (RENRELIAUtil.GetSystemLanguageCode(), RENRELIAUtil.GetCountryCode(), RENRELIAUtil.GetCarrierName(), RENRELIAUtil.GetCarrierCode()));
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, RENRELIAUtil.GetUniqueDeviceID());

            Assert.False(Ask<bool>(() => RENRELIAUtil.CheckCrackedDevice(this)));
            Assert.False(Ask<bool>(() => RENRELIAUtil.CheckCheating(this)));
            Platform.S.DevicePackages.Add("cn.mc.sq");
            Assert.True(Ask<bool>(() => RENRELIAUtil.CheckCheating(this)));
            Assert.False(Ask<bool>(() => RENRELIAUtil.CheckCrackedDevice(this)));
            Platform.S.DevicePackages.Add("com.topjohnwu.magisk");
            Assert.True(Ask<bool>(() => RENRELIAUtil.CheckCrackedDevice(this)));
            Assert.True(result.IsSuccess());
        }

        [Fact]
        public void AgeAndTermsDialogsTakeTheUsersAnswer()
        {
            Sdk.Login();
            Assert.Equal(RENRELIAUtil.RENRELIAAgeRequirement.RENRELIA_ADULT, Ask<RENRELIAUtil.RENRELIAAgeRequirement>(() => RENRELIAUtil.AlertViewWithAgeRequirement(this)));
            Platform.S.UserAge = 12;
            Assert.Equal(RENRELIAUtil.RENRELIAAgeRequirement.RENRELIA_KID_NOT_PERMITTED_BY_PARENTS, Ask<RENRELIAUtil.RENRELIAAgeRequirement>(() => RENRELIAUtil.AlertViewWithAgeRequirement(this)));

            Assert.Equal(RENRELIAUtil.RENRELIAJogaResult.RENRELIA_JOGA_AGREE, Ask<RENRELIAUtil.RENRELIAJogaResult>(() => RENRELIAUtil.JogaWebView(this)));
            Platform.S.UserAgrees = false;
            Assert.Equal(RENRELIAUtil.RENRELIAJogaResult.RENRELIA_JOGA_ALREADY_AGREED, Ask<RENRELIAUtil.RENRELIAJogaResult>(() => RENRELIAUtil.JogaWebView(this)));
            Assert.False(Ask<bool>(() => RENRELIAUtil.AlertViewWithToastTerms(this)));

            Assert.True(RENRELIAUiLauncher.GetInstance().Launch(RENRELIAUiFactory.GetUiUri(UiAction.PROFILE_MYPROFILE_AGREEMENT_USECONTACTS)));
            Assert.Empty(Ask<List<RENRELIAAddressBookPersonalInfo>>(() => RENRELIAUtil.QueryAddressBookInfos(this)));
            Assert.Equal(3, result.GetCode());
            Platform.S.LoggedIn.ContactsAgreed = true;
            List<RENRELIAAddressBookPersonalInfo> contacts = Ask<List<RENRELIAAddressBookPersonalInfo>>(() => RENRELIAUtil.QueryAddressBookInfos(this));
            Assert.Equal(Platform.S.DeviceContacts[0].Value, contacts[0].GetPhoneNo());
        }

        [Fact]
        public void UserAuthIsValidOnceTheProvidersPageFinished()
        {
            RENRELIAResult checkResult = null;
            string url = null;
            bool valid = false;
            Action<RENRELIAResult, string, bool> check = (r, u, v) => { checkResult = r; url = u; valid = v; answered = true; };

            Sdk.Login();
            Ask(() => RENRELIAUtil.CheckDrametorUserAuthValid(check));
            Assert.Equal(3, checkResult.GetCode());

            Sdk.LoginCB login = new Sdk.LoginCB();
            RENRELIACore.GetInstance().Login(RENRELIACore.HSPOAuthProviderType.DRAMETOR, login);
            Sdk.Wait(() => login.result != null);
            Ask(() => RENRELIAUtil.CheckDrametorUserAuthValid(check));
            Assert.True(checkResult.IsSuccess());
            Assert.False(valid);
            Assert.Equal(RENRELIAUtil.GetDrametorUserAuthValidUrl(), url);
            Assert.NotEqual(RENRELIAUtil.GetToastUserAuthValidUrl(RENRELIAUtil.RENRELIAToastAuthType.REAUTH_TYPE), RENRELIAUtil.GetToastUserAuthValidUrl(RENRELIAUtil.RENRELIAToastAuthType.PAYMENT_TYPE));

            Assert.Equal("done(true);", Ask<string>(() => RENRELIAWebClient.Process("renrelia://userauth?type=drametor&callback=done", this)));
            Ask(() => RENRELIAUtil.CheckDrametorUserAuthValid(check));
            Assert.True(valid);
            Assert.Equal("", url);
            Assert.Equal(RENRELIAUtil.RENRELIAAgeRequirement.RENRELIA_ALREADY_AUTHENTICATED_AS_ADULT, Ask<RENRELIAUtil.RENRELIAAgeRequirement>(() => RENRELIAUtil.AlertViewWithAgeRequirement(this)));
        }

        [Fact]
        public void BipReportsAreKeptInOrder()
        {
            Ask(() => RENRELIABip.ReportInflowStep(1, this));
            Assert.True(result.IsSuccess());
            Ask(() => RENRELIABip.ReportConnectedInfo(this));
            Assert.Equal(1, result.GetCode());

            long me = Sdk.Login();
            Ask(() => RENRELIABip.ReportConnectedInfo(this));
            Ask(() => RENRELIABip.ReportGameMetaInfo("stage", new Dictionary<string, string> { { "stage", "3" }, { "score", "1200" } }, this));
            Assert.True(result.IsSuccess());
            RENRELIABip.ReportGameLogData("battle", new Dictionary<string, string> { { "boss", "golem" } });
            RENRELIABip.ReportNeloLog(RENRELIABip.RENRELIANeloLogLevel.RENRELIA_NELOLOGLEVEL_ERROR, "asset missing");
            RENRELIABip.ReportNeloStabilityIndex(RENRELIABip.RENRELIANeloLogLevel.RENRELIA_NELOLOGLEVEL_FATAL, "S01", "E42");

            List<BipReport> reports = Platform.S.BipReports;
            Assert.Equal(new[] { "inflowStep", "connectedInfo", "gameMetaInfo", "gameLogData", "neloLog", "neloStabilityIndex" }, reports.Select(r => r.Kind));
            Assert.Equal(new long[] { 0, me, me, me, me, me }, reports.Select(r => r.MemberNo));
            Assert.Equal("1200", reports[2].Data["score"]);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, reports[1].Data["deviceId"]);
            Assert.Equal(("ERROR", "asset missing"), (reports[4].Type, reports[4].Data["message"]));

            Ask(() => RENRELIABip.ReportInflowStep(0, this));
            Assert.Equal(3, result.GetCode());
            Assert.Throws<NullReferenceException>(() => RENRELIABip.ReportGameMetaInfo("stage", null, this));
            Assert.Equal(6, reports.Count);
        }
    }
}
