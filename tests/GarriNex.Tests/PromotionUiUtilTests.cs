/*
 * Checks what the SDK reads and sends for promotions, the views before login, the terms dialog and
 * Bip reports. The test class registers itself as the callback for all three asynchronous APIs.
 * Each callback funnels into Answer, which stores the value and raises a flag. Ask clears that
 * flag, makes the call, pumps Sdk.Wait until the flag is set, then casts the stored value.
 * Platform.S decides the user's choice in the dialog and records the reports sent.
 */
using System.Collections.Generic;
using System.Linq;
using RenreliaPlugin;
using Xunit;
using Shape = HSPCGP.RENRELIAShapeType;
using PromoState = HSPCGP.RENRELIAPromotionState;

namespace GarriNex.Tests
{
    /// <summary>Promotions, the platform's views, the terms dialog and the Bip reports: what the SDK itself reads and sends.</summary>
    public class PromotionUiUtilTests : HSPCGP.RENRELIACheckPromotionCB, RENRELIAUtil.RENRELIAAlertViewWithToastTermsCB, RENRELIABip.RENRELIAReportGameMetaInfoCB
    {
        /// <summary>
        /// The last value a callback handed to Answer: a promotion state, the agreement bool, or
        /// null from the report callback.
        /// </summary>
        object answer;

        /// <summary>
        /// xUnit builds a new instance for every test, so the SDK is booted afresh before each one.
        /// </summary>
        public PromotionUiUtilTests() { Sdk.Boot(); }

        public void OnCheckPromotion(PromoState promotionState, RENRELIAResult r) { Answer(promotionState, r); }
        public void onCheckResult(bool isAgree) { Answer(isAgree, null); }
        public void OnGameMetaInfoReport(RENRELIAResult r) { Answer(null, r); }

        /// <summary>
        /// Set only by Answer. Ask clears it before each call, so an answer left from an earlier
        /// Ask cannot end the wait.
        /// </summary>
        bool answered;
        void Answer(object a, RENRELIAResult r) { answer = a; answered = true; }

        /// <summary>Makes the call and runs the player loop until its answer came.</summary>
        T Ask<T>(System.Action call)
        {
            // Cleared before the call, not after, because an answer that arrives while call runs
            // would otherwise be wiped out and the wait would never end.
            answered = false;
            call();
            Sdk.Wait(() => answered);
            // An answer of the wrong type makes the cast throw, so a mixed-up callback fails the
            // test.
            return (T)answer;
        }

        /// <summary>
        /// Used for callbacks whose value the test does not read, such as the report callback's
        /// null.
        /// </summary>
        void Ask(System.Action call) { Ask<object>(call); }

        [Fact]
        public void PromotionsAreNoneUntilCheckedThenReadFromTheirShapesList()
        {
            Sdk.Login();
            // Before CheckPromotion has answered, both lookups give null.
            Assert.Null(HSPCGP.GetPromotionInfo());
            Assert.Null(HSPCGP.GetPromotionInfo(Shape.NORMAL));
            Assert.Equal(PromoState.RENRELIA_CGP_PROMOTION_REWARD_EXISTS, Ask<PromoState>(() => Assert.True(HSPCGP.CheckPromotion((HSPCGP.RENRELIACheckPromotionCB)this))));
            using (HSPCGP.RENRELIAPromotionInfo info = HSPCGP.GetPromotionInfo()) Assert.Equal(7001, info.GetPromotionId());
            // After the check, a shape without promotions gives an empty list rather than null.
            Assert.Empty(HSPCGP.GetPromotionInfo(Shape.ENDING));
            HSPCGP.RENRELIAPromotionItem reward = HSPCGP.GetPromotionInfo(Shape.FREECHARGE).Single();
            Assert.Equal(("GOLD", 3000), (reward.GetRewardCode(), reward.GetRewardValue()));
        }

        [Fact]
        public void NoViewIsMadeBeforeTheLoginAndNoneLaunched()
        {
            Assert.Null(RENRELIAUiFactory.GetUiUri(RENRELIAUiUri.RENRELIAUiUriAction.SUPPORTS_FAQ));
            Assert.False(RENRELIAUiLauncher.GetInstance().Launch(null));
        }

        [Fact]
        public void TheTermsDialogAnswersTheUsersChoice()
        {
            Sdk.Login();
            Platform.S.UserAgrees = false;
            // The same dialog is run with both choices, which shows that the callback's bool
            // follows UserAgrees.
            Assert.False(Ask<bool>(() => RENRELIAUtil.AlertViewWithToastTerms(this)));
            Platform.S.UserAgrees = true;
            Assert.True(Ask<bool>(() => RENRELIAUtil.AlertViewWithToastTerms(this)));
        }

        [Fact]
        public void ABipReportCarriesItsData()
        {
            long me = Sdk.Login();
            Ask(() => RENRELIABip.ReportGameMetaInfo("stage", new Dictionary<string, string> { { "stage", "3" }, { "score", "1200" } }, this));
            // Single also asserts that exactly one report was recorded.
            BipReport report = Platform.S.BipReports.Single();
            Assert.Equal(("gameMetaInfo", me, "1200"), (report.Kind, report.MemberNo, report.Data["score"]));
        }
    }
}
