/*
 * Exercises the RenreliaPlugin SDK's ranking, payment, item delivery and member data calls in
 * xUnit tests, passing the test class itself as every callback. Each callback stores its
 * arguments, including result, in fields. Call clears result, makes the call and waits through
 * Sdk.Wait until a callback has set result, after which the test reads the stored fields. xUnit
 * gives each test a fresh instance whose constructor only boots the SDK, so each test logs in
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreliaPlugin;
using Xunit;
using Period = RENRELIARanking.RENRELIARankingPeriod;
using Scope = RENRELIARanking.RENRELIARankingScope;

namespace GarriNex.Tests
{
    /// <summary>Rankings, the product list, item delivery and member data through the SDK: what the SDK itself reads and sends.</summary>
    public class RankingPaymentTests :
        RENRELIARanking.RENRELIALoadRankingsCB, RENRELIARanking.RENRELIALoadRankingCB, RENRELIARanking.RENRELIAReportRankingCB,
        RENRELIARanking.RENRELIAQueryScoresCB, RENRELIARanking.RENRELIAQueryScoresByScopeCB, RENRELIAPayment.RENRELIAPurchaseCB, RENRELIAPayment.RENRELIAProductInfosCB,
        RENRELIAItemDelivery.RENRELIARequestItemDeliveryCB, RENRELIAMemberDataStorage.RENRELIASaveMemberDataCB, RENRELIAMemberDataStorage.RENRELIALoadMemberDataCB
    {
        const int Game = 5337;
        const long Areum = 4100000101;

        /// <summary>
        /// Null while a call is pending; any callback that sets it ends Call's wait.
        /// </summary>
        RENRELIAResult result;
        List<RENRELIARanking> rankings;
        RENRELIARanking ranking;
        int repFactor;
        Period repPeriod;
        RENRELIAScore myScore;
        List<RENRELIAScore> scores;
        List<RENRELIAPaymentProductInfo> products;
        long transactionId;
        List<RENRELIAItemDelivery.RENRELIAItemInfo> items;
        string receipt;
        Dictionary<string, string> data;

        public void OnRankingsLoad(List<RENRELIARanking> r, int factor, Period period, RENRELIAResult res) { rankings = r; repFactor = factor; repPeriod = period; result = res; }
        public void OnRankingLoad(RENRELIARanking r, RENRELIAResult res) { ranking = r; result = res; }
        public void OnRankingReport(RENRELIAResult res) { result = res; }
        public void OnScoresReceive(List<RENRELIAScore> s, RENRELIAResult res) { scores = s; result = res; }
        /// <summary>
        /// The scope query's overload also delivers the caller's own score, kept in myScore.
        /// </summary>
        public void OnScoresReceive(RENRELIAScore mine, List<RENRELIAScore> s, RENRELIAResult res) { myScore = mine; scores = s; result = res; }
        public void OnPurchase(RENRELIAResult res) { result = res; }
        public void onProductInfos(List<RENRELIAPaymentProductInfo> p, RENRELIAResult res) { products = p; result = res; }
        public void OnRequestItemDelivery(RENRELIAResult res, long tx, List<RENRELIAItemDelivery.RENRELIAItemInfo> i, string r) { result = res; transactionId = tx; items = i; receipt = r; }
        public void OnMemberDataSave(RENRELIAResult res) { result = res; }
        public void OnMemberDataLoad(Dictionary<string, string> d, RENRELIAResult res) { data = d; result = res; }

        public RankingPaymentTests() { Sdk.Boot(); }

        /// <summary>Makes the call and waits for its answer.</summary>
        RENRELIAResult Call(Action call)
        {
            // Cleared first, so a result left over from an earlier call cannot end the wait early.
            result = null;
            call();
            Sdk.Wait(() => result != null);
            return result;
        }

        /// <summary>
        /// Builds the key for one factor and period, as used by the multi-key score query.
        /// </summary>
        static RENRELIARanking.RENRELIARankingKey Key(int factor, Period period) { return RENRELIARanking.RENRELIARankingKey.getRankingKey(factor, period); }

        [Fact]
        public void RankingsLoadWithTheirPeriodsAndResetDates()
        {
            Sdk.Login();
            // The stand-in's clock at noon of its day, far from the day's turn.
            Platform.S.ServerClockOffset = DateTime.UtcNow.Date.AddHours(12) - DateTime.UtcNow;
            // The date is read from the server clock after the offset is applied, so the reset
            // date checks use the server's day.
            DateTime today = Platform.S.ServerNow.Date;
            Assert.True(Call(() => RENRELIARanking.LoadRankings(Game, this)).IsSuccess());
            // Two rankings load, with factors 1 and 2, and factor 1 daily is returned as the
            // representative pair.
            Assert.Equal(new[] { 1, 2 }, rankings.Select(r => r.GetFactor()));
            Assert.Equal((1, Period.RENRELIA_RANKINGPERIOD_DAILY), (repFactor, repPeriod));
            RENRELIARanking stage = rankings[0];
            Assert.Equal(("Stage score", "pt"), (stage.GetName(), stage.GetUnit()));
            Assert.Equal(new[] { Period.RENRELIA_RANKINGPERIOD_DAILY, Period.RENRELIA_RANKINGPERIOD_WEEKLY, Period.RENRELIA_RANKINGPERIOD_TOTAL }, stage.GetPeriods());
            // The daily ranking resets at the next midnight of the server day. The total ranking
            // has no reset date, so it reads as default(DateTime).
            Assert.Equal(today.AddDays(1), stage.GetResetDate(Period.RENRELIA_RANKINGPERIOD_DAILY));
            Assert.Equal(default(DateTime), stage.GetResetDate(Period.RENRELIA_RANKINGPERIOD_TOTAL));
        }

        [Fact]
        public void AReportedScoreIsReadBackByScopeAndByRankingKeys()
        {
            long me = Sdk.Login();
            Call(() => RENRELIARanking.LoadRanking(Game, 1, this));
            RENRELIARanking stage = ranking;
            // Reports 15500.75 to factor 1 with a null extra argument.
            Assert.True(Call(() => RENRELIARanking.ReportRankingScore(15500.75, 1, null, this)).IsSuccess());

            Assert.True(Call(() => stage.QueryScoresByScope(Scope.RENRELIA_RANKINGSCOPE_ALL, Period.RENRELIA_RANKINGPERIOD_DAILY, 1, 10, this)).IsSuccess());
            // The caller's own entry carries its member number, the reported score and grade 2.
            Assert.Equal((me, 15500.75, 2), (myScore.GetMemberNo(), myScore.GetScore(), myScore.GetGrade()));

            var keys = new List<RENRELIARanking.RENRELIARankingKey> { Key(1, Period.RENRELIA_RANKINGPERIOD_DAILY), Key(1, Period.RENRELIA_RANKINGPERIOD_TOTAL), Key(2, Period.RENRELIA_RANKINGPERIOD_WEEKLY) };
            Assert.True(Call(() => RENRELIARanking.QueryScores(Areum, Game, keys, this)).IsSuccess());
            // One score comes back per key, in key order: 15200 at grades 3 and 4, and a key with
            // no score gives 0 with grade 0.
            Assert.Equal(new[] { (15200.0, 3), (15200.0, 4), (0.0, 0) }, scores.Select(s => (s.GetScore(), s.GetGrade())));
        }

        [Fact]
        public void ProductListParsesTheItemsOfEachProduct()
        {
            Sdk.Login();
            Assert.True(Call(() => RENRELIAPayment.LoadProductInfos(this)).IsSuccess());
            Assert.Equal(new[] { "garrinex.crystal.100", "garrinex.starter", "garrinex.set_potion", "garrinex.set_enchant", "shop_cash_l" }, products.Select(p => p.GetProductID()));
            RENRELIAPaymentProductInfo starter = products[1];
            List<RENRELIAPaymentItemInfo> list = starter.GetItemInfoList();
            // The starter product lists 300 crystal and 2 hero_ticket, in that order.
            Assert.Equal(new[] { ("crystal", 300), ("hero_ticket", 2) }, list.Select(i => (i.GetItemID(), i.GetItemQuantity())));
            RENRELIAPaymentItemInfo ticket = list[1];
            Assert.Equal(RENRELIAPaymentItemInfo.RENRELIAItemProvideType.RENRELIA_ITEMPROVIDETYPE_ITEM, ticket.GetItemProvideType());
            Assert.Equal(RENRELIAPaymentItemInfo.RENRELIAItemUseType.RENRELIA_ITEMUSETYPE_ONCE, ticket.GetItemUseType());
            Assert.Equal(("Hero ticket", "Summons 1 hero, worth $3", "rank ≥ B"), (ticket.GetItemName(), ticket.GetItemDescription(), ticket.GetItemInfomation()));
        }

        [Fact]
        public void ItemDeliveryHandsOverPaidItemsUntilFinished()
        {
            Sdk.Login();
            // Purchases are set to succeed, so the starter purchase leaves paid items waiting for
            // delivery.
            Platform.S.PurchasesSucceed = true;
            Assert.True(Call(() => RENRELIAPayment.Purchase("garrinex.starter", this)).IsSuccess());

            Assert.True(Call(() => RENRELIAItemDelivery.RequestItemDelivery(this)).IsSuccess());
            long first = transactionId;
            Assert.Equal(new[] { ("crystal", 300), ("hero_ticket", 2) }, items.Select(i => (i.GetItemId(), i.GetQuantity())));
            long crystals = items[0].GetItemSequence(), tickets = items[1].GetItemSequence();
            // Only the crystal sequence is finished, so the next delivery request returns only the
            // tickets' sequence.
            Assert.True(RENRELIAItemDelivery.FinishItemDelivery(first, new List<long> { crystals }));
            Call(() => RENRELIAItemDelivery.RequestItemDelivery(this));
            Assert.Equal(new[] { tickets }, items.Select(i => i.GetItemSequence()));
        }

        [Fact]
        public void MemberDataIsSavedAndLoadedBack()
        {
            Sdk.Login();
            Assert.True(Call(() => RENRELIAMemberDataStorage.SaveMemberData(new Dictionary<string, string> { { "deck", "3,7,9" }, { "lang", "ko" } }, this)).IsSuccess());
            Assert.True(Call(() => RENRELIAMemberDataStorage.LoadMemberData(new List<string> { "deck", "lang", "missing" }, this)).IsSuccess());
            // The "missing" key was never saved, so it is absent from the loaded dictionary, which
            // holds exactly the two saved pairs.
            Assert.Equal(new Dictionary<string, string> { { "deck", "3,7,9" }, { "lang", "ko" } }, data);
        }
    }
}
