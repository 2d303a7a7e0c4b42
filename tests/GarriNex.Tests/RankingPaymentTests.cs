using System;
using System.Collections.Generic;
using System.Linq;
using RenreliaPlugin;
using Xunit;
using Period = RENRELIARanking.RENRELIARankingPeriod;
using Scope = RENRELIARanking.RENRELIARankingScope;

namespace GarriNex.Tests
{
    /// <summary>Rankings, achievements, payment, item delivery and member data through the SDK.</summary>
    public class RankingPaymentTests :
        RENRELIARanking.RENRELIALoadRankingsCB, RENRELIARanking.RENRELIALoadRankingCB, RENRELIARanking.RENRELIAReportRankingCB,
        RENRELIARanking.RENRELIAQueryScoresCB, RENRELIARanking.RENRELIAQueryScoresByScopeCB, RENRELIARanking.RENRELIAQueryScoresAroundMemberNoCB,
        RENRELIAAchievement.RENRELIALoadAchievementsCB, RENRELIAAchievement.RENRELIALoadAchievedInfoCB, RENRELIAAchievement.RENRELIAReportAchievementCB,
        RENRELIAPayment.RENRELIAPurchaseCB, RENRELIAPayment.RENRELIAProductInfosCB, RENRELIAPayment.RENRELIAGoogleProductInfoCB,
        RENRELIAItemDelivery.RENRELIARequestItemDeliveryCB, RENRELIAMemberDataStorage.RENRELIASaveMemberDataCB,
        RENRELIAMemberDataStorage.RENRELIALoadMemberDataCB, RENRELIAMemberDataStorage.RENRELIARemoveMemberDataCB
    {
        const int Game = 5337;
        const long Areum = 4100000101, Bora = 4100000102, Chan = 4100000103;

        RENRELIAResult result;
        List<RENRELIARanking> rankings;
        RENRELIARanking ranking;
        int repFactor;
        Period repPeriod;
        RENRELIAScore myScore;
        List<RENRELIAScore> scores;
        List<RENRELIAAchievement> achievements;
        int[] totals;
        List<RENRELIAPaymentProductInfo> products;
        List<GoogleProductInfo> googleProducts;
        long transactionId;
        List<RENRELIAItemDelivery.RENRELIAItemInfo> items;
        string receipt;
        Dictionary<string, string> data;

        public void OnRankingsLoad(List<RENRELIARanking> r, int factor, Period period, RENRELIAResult res) { rankings = r; repFactor = factor; repPeriod = period; result = res; }
        public void OnRankingLoad(RENRELIARanking r, RENRELIAResult res) { ranking = r; result = res; }
        public void OnRankingReport(RENRELIAResult res) { result = res; }
        public void OnScoresReceive(List<RENRELIAScore> s, RENRELIAResult res) { scores = s; result = res; }
        public void OnScoresReceive(RENRELIAScore mine, List<RENRELIAScore> s, RENRELIAResult res) { myScore = mine; scores = s; result = res; }
        public void OnAchievementsLoad(List<RENRELIAAchievement> a, int score, int count, int achievedScore, int achievedCount, RENRELIAResult res)
        {
            achievements = a;
            totals = new[] { score, count, achievedScore, achievedCount };
            result = res;
        }
        public void OnAchievedInfoLoad(int achievedScore, int achievedCount, RENRELIAResult res) { totals = new[] { achievedScore, achievedCount }; result = res; }
        public void OnAchievementReport(RENRELIAResult res) { result = res; }
        public void OnPurchase(RENRELIAResult res) { result = res; }
        public void onProductInfos(List<RENRELIAPaymentProductInfo> p, RENRELIAResult res) { products = p; result = res; }
        public void onProductInfos(List<GoogleProductInfo> p) { googleProducts = p; result = new RENRELIAResult("", 0, 0, ""); }
        public void OnRequestItemDelivery(RENRELIAResult res, long tx, List<RENRELIAItemDelivery.RENRELIAItemInfo> i, string r) { result = res; transactionId = tx; items = i; receipt = r; }
        public void OnMemberDataSave(RENRELIAResult res) { result = res; }
        public void OnMemberDataLoad(Dictionary<string, string> d, RENRELIAResult res) { data = d; result = res; }
        public void OnMemberDataRemove(RENRELIAResult res) { result = res; }

        public RankingPaymentTests() { Sdk.Boot(); }

        /// <summary>Makes the call and waits for its answer.</summary>
        RENRELIAResult Call(Action call)
        {
            result = null;
            call();
            Sdk.Wait(() => result != null);
            return result;
        }

        static RENRELIARanking.RENRELIARankingKey Key(int factor, Period period) { return RENRELIARanking.RENRELIARankingKey.getRankingKey(factor, period); }

        [Fact]
        public void RankingsLoadWithTheirPeriodsAndResetDates()
        {
            Sdk.Login();
            // The stand-in's clock at noon of its day, far from the day's turn.
            Platform.S.ServerClockOffset = DateTime.UtcNow.Date.AddHours(12) - DateTime.UtcNow;
            DateTime today = Platform.S.ServerNow.Date;
            Assert.True(Call(() => RENRELIARanking.LoadRankings(Game, this)).IsSuccess());
            Assert.Equal(new[] { 1, 2 }, rankings.Select(r => r.GetFactor()));
            Assert.Equal((1, Period.RENRELIA_RANKINGPERIOD_DAILY), (repFactor, repPeriod));
            RENRELIARanking stage = rankings[0];
            Assert.Equal(("Stage score", "pt"), (stage.GetName(), stage.GetUnit()));
            Assert.Equal(new[] { Period.RENRELIA_RANKINGPERIOD_DAILY, Period.RENRELIA_RANKINGPERIOD_WEEKLY, Period.RENRELIA_RANKINGPERIOD_TOTAL }, stage.GetPeriods());
            Assert.Equal(today.AddDays(1), stage.GetResetDate(Period.RENRELIA_RANKINGPERIOD_DAILY));
            Assert.Equal(default(DateTime), stage.GetResetDate(Period.RENRELIA_RANKINGPERIOD_TOTAL));

            Assert.True(Call(() => RENRELIARanking.LoadRanking(Game, 2, this)).IsSuccess());
            Assert.Equal(new DateTime(today.Year, today.Month, 1).AddMonths(1), ranking.GetResetDate(Period.RENRELIA_RANKINGPERIOD_MONTHLY));
            Assert.Equal(default(DateTime), ranking.GetResetDate(Period.RENRELIA_RANKINGPERIOD_DAILY));

            Assert.Equal(4099, Call(() => RENRELIARanking.LoadRanking(Game, 9, this)).GetCode());
            Assert.Null(ranking);
            Assert.False(Call(() => RENRELIARanking.LoadRankings(1234, this)).IsSuccess());
            Assert.Empty(rankings);
        }

        [Fact]
        public void ReportedScoresAreRankedPerPeriod()
        {
            long me = Sdk.Login();
            Call(() => RENRELIARanking.LoadRanking(Game, 1, this));
            RENRELIARanking stage = ranking;
            Assert.True(Call(() => RENRELIARanking.ReportRankingScore(15500.75, 1, null, this)).IsSuccess());

            Assert.True(Call(() => stage.QueryScoresByScope(Scope.RENRELIA_RANKINGSCOPE_ALL, Period.RENRELIA_RANKINGPERIOD_DAILY, 1, 10, this)).IsSuccess());
            Assert.Equal(new[] { Bora, me, Areum }, scores.Select(s => s.GetMemberNo()));
            Assert.Equal(new[] { 1, 2, 3 }, scores.Select(s => s.GetGrade()));
            Assert.Equal(new[] { 2, 0, -1 }, scores.Select(s => s.GetChangeGrade()));
            Assert.Equal((me, 15500.75, 2), (myScore.GetMemberNo(), myScore.GetScore(), myScore.GetGrade()));

            Call(() => stage.QueryPreviousScoresByScope(Scope.RENRELIA_RANKINGSCOPE_ALL, Period.RENRELIA_RANKINGPERIOD_DAILY, 2, 5, this));
            Assert.Equal(new[] { Areum, Bora }, scores.Select(s => s.GetMemberNo()));
            Assert.Null(myScore);

            Call(() => stage.QueryScoresAroundMemberNo(Areum, Period.RENRELIA_RANKINGPERIOD_TOTAL, 1, 5, this));
            Assert.Equal(new[] { me, Areum }, scores.Select(s => s.GetMemberNo()));
            Assert.Equal(new[] { 3, 4 }, scores.Select(s => s.GetGrade()));

            Call(() => stage.QueryScoresByScopeInMembers(new List<long> { Areum, Chan }, Period.RENRELIA_RANKINGPERIOD_DAILY, 1, 10, this));
            Assert.Equal(new[] { (me, 1), (Areum, 2) }, scores.Select(s => (s.GetMemberNo(), s.GetGrade())));

            var keys = new List<RENRELIARanking.RENRELIARankingKey> { Key(1, Period.RENRELIA_RANKINGPERIOD_DAILY), Key(1, Period.RENRELIA_RANKINGPERIOD_TOTAL), Key(2, Period.RENRELIA_RANKINGPERIOD_WEEKLY) };
            Assert.True(Call(() => RENRELIARanking.QueryScores(Areum, Game, keys, this)).IsSuccess());
            Assert.Equal(new[] { (15200.0, 3), (15200.0, 4), (0.0, 0) }, scores.Select(s => (s.GetScore(), s.GetGrade())));
        }

        [Fact]
        public void ScoreRequestsThePlatformRefusesFail()
        {
            Assert.Equal(1, Call(() => RENRELIARanking.ReportRankingScore(10, 1, "", this)).GetCode());
            long me = Sdk.Login();
            Call(() => RENRELIARanking.LoadRanking(Game, 1, this));
            RENRELIARanking stage = ranking;
            // Friend scope is only warned about by the SDK; the platform can't see Amigo's mates.
            Assert.False(Call(() => stage.QueryScoresByScope(Scope.RENRELIA_RANKINGSCOPE_FRIEND, Period.RENRELIA_RANKINGPERIOD_DAILY, 1, 10, this)).IsSuccess());
            Assert.False(Call(() => stage.QueryScoresByScope(Scope.RENRELIA_RANKINGSCOPE_ALL, Period.RENRELIA_RANKINGPERIOD_DAILY, 0, 10, this)).IsSuccess());
            Assert.False(Call(() => stage.QueryScoresAroundMemberNo(me, Period.RENRELIA_RANKINGPERIOD_MONTHLY, 1, 1, this)).IsSuccess());
            Assert.False(Call(() => RENRELIARanking.ReportRankingScore(10, 7, "", this)).IsSuccess());
            Assert.DoesNotContain(Platform.S.ScoreReports, r => r.MemberNo == me);
            Assert.Throws<NullReferenceException>(() => RENRELIARanking.QueryScores(me, Game, null, this));
        }

        [Fact]
        public void AchievementsCountTotalsAndReportsAddToThem()
        {
            long me = Sdk.Login();
            Assert.True(Call(() => RENRELIAAchievement.LoadAchievements(Game, me, this)).IsSuccess());
            Assert.Equal(new[] { "first_clear", "arena_10", "gold_100k" }, achievements.Select(a => a.GetAchievementID()));
            Assert.Equal(new[] { 90, 3, 0, 0 }, totals);
            Assert.DoesNotContain(achievements, a => a.IsAchieved());

            Assert.True(Call(() => RENRELIAAchievement.ReportAchievement("arena_10", this)).IsSuccess());
            Call(() => RENRELIAAchievement.LoadAchievedInfo(Game, me, this));
            Assert.Equal(new[] { 30, 1 }, totals);

            Call(() => RENRELIAAchievement.LoadAchievements(Game, Areum, this));
            Assert.Equal(new[] { 90, 3, 40, 2 }, totals);
            Assert.Equal(new[] { true, true, false }, achievements.Select(a => a.IsAchieved()));

            Assert.Equal(4099, Call(() => RENRELIAAchievement.ReportAchievement("no_such", this)).GetCode());
            Assert.False(Call(() => RENRELIAAchievement.LoadAchievedInfo(Game, 4100000999, this)).IsSuccess());
        }

        [Fact]
        public void PurchaseAnswersUnpaidAndGrantsNothing()
        {
            bool taken = true;
            Assert.Equal(1, Call(() => taken = RENRELIAPayment.Purchase("garrinex.crystal.100", this)).GetCode());
            Assert.False(taken);
            long me = Sdk.Login();

            RENRELIAResult unpaid = Call(() => taken = RENRELIAPayment.Purchase("garrinex.crystal.100", this));
            Assert.True(taken);
            Assert.False(unpaid.IsSuccess());
            Assert.False(Call(() => RENRELIAPayment.Purchase("garrinex.starter", Areum, this)).IsSuccess());
            Assert.Equal(4099, Call(() => taken = RENRELIAPayment.Purchase("garrinex.launch.2023", this)).GetCode());
            Assert.False(taken);
            Assert.False(Call(() => RENRELIAPayment.Redeem(new List<string> { "garrinex.crystal.100" }, r => result = r)).IsSuccess());
            Assert.False(RENRELIAPayment.IsReceivedRedeemBroadcast());

            Assert.True(Call(() => RENRELIAItemDelivery.RequestItemDelivery(this)).IsSuccess());
            Assert.Equal((0L, 0, ""), (transactionId, items.Count, receipt));
            Assert.True(RENRELIAPayment.ClosePaymentService());
            Assert.False(RENRELIAPayment.ClosePaymentService());
        }

        [Fact]
        public void ProductListParsesTheItemsOfEachProduct()
        {
            Sdk.Login();
            Assert.True(Call(() => RENRELIAPayment.LoadProductInfos(this)).IsSuccess());
            Assert.Equal(new[] { "garrinex.crystal.100", "garrinex.starter", "garrinex.set_potion", "garrinex.set_enchant" }, products.Select(p => p.GetProductID()));
            RENRELIAPaymentProductInfo starter = products[1];
            Assert.Equal((5500.0, "₩", "20240101000000", (string)null), (starter.GetPrice(), starter.GetCurrency(), starter.GetValidStartDate(), starter.GetValidEndDate()));
            List<RENRELIAPaymentItemInfo> list = starter.GetItemInfoList();
            Assert.Equal(new[] { ("crystal", 300), ("hero_ticket", 2) }, list.Select(i => (i.GetItemID(), i.GetItemQuantity())));
            RENRELIAPaymentItemInfo ticket = list[1];
            Assert.Equal(RENRELIAPaymentItemInfo.RENRELIAItemProvideType.RENRELIA_ITEMPROVIDETYPE_ITEM, ticket.GetItemProvideType());
            Assert.Equal(RENRELIAPaymentItemInfo.RENRELIAItemUseType.RENRELIA_ITEMUSETYPE_ONCE, ticket.GetItemUseType());
            Assert.Equal(("Hero ticket", "Summons 1 hero, worth $3", "rank ≥ B"), (ticket.GetItemName(), ticket.GetItemDescription(), ticket.GetItemInfomation()));
            starter.Dispose();

            Call(() => RENRELIAPayment.LoadGoogleIabProductInfos(new List<string> { "garrinex.starter", "garrinex.unknown" }, this));
            GoogleProductInfo g = Assert.Single(googleProducts);
            Assert.Equal(("garrinex.starter", "inapp", "₩5,500", "KRW", "5500000000"), (g.mProductId, g.mType, g.mPrice, g.mCurrencyCode, g.mPriceAmountMicro));
        }

        [Fact]
        public void ItemDeliveryHandsOverPaidItemsUntilFinished()
        {
            long me = Sdk.Login();
            Platform.S.PurchasesSucceed = true;
            Assert.True(Call(() => RENRELIAPayment.Purchase("garrinex.starter", this)).IsSuccess());

            Assert.True(Call(() => RENRELIAItemDelivery.RequestItemDelivery(this)).IsSuccess());
            long first = transactionId;
            Assert.Equal(new[] { ("crystal", 300), ("hero_ticket", 2) }, items.Select(i => (i.GetItemId(), i.GetQuantity())));
            Assert.All(items, i => Assert.Equal(("garrinex.starter", me), (i.GetStoreId(), i.GetSentMemberNo())));
            Assert.Contains("\"transactionId\":" + first, receipt);
            long crystals = items[0].GetItemSequence(), tickets = items[1].GetItemSequence();

            Assert.False(RENRELIAItemDelivery.FinishItemDelivery(first, new List<long> { crystals, 999 }));
            Assert.True(RENRELIAItemDelivery.FinishItemDelivery(first, new List<long> { crystals }));
            Call(() => RENRELIAItemDelivery.RequestItemDelivery(this));
            Assert.NotEqual(first, transactionId);
            Assert.Equal(new[] { tickets }, items.Select(i => i.GetItemSequence()));
            Assert.True(RENRELIAItemDelivery.FinishItemDelivery(transactionId, new List<long> { tickets }));
            Assert.False(RENRELIAItemDelivery.FinishItemDelivery(transactionId, new List<long> { tickets }));

            Call(() => RENRELIAItemDelivery.RequestItemDelivery(this));
            Assert.Equal((0L, 0), (transactionId, items.Count));
        }

        [Fact]
        public void MemberDataSavesLoadsAndRemovesPerMember()
        {
            Sdk.Login();
            Assert.True(Call(() => RENRELIAMemberDataStorage.SaveMemberData(new Dictionary<string, string> { { "deck", "3,7,9" }, { "lang", "ko" } }, this)).IsSuccess());
            Assert.True(Call(() => RENRELIAMemberDataStorage.LoadMemberData(new List<string> { "deck", "lang", "missing" }, this)).IsSuccess());
            Assert.Equal(new Dictionary<string, string> { { "deck", "3,7,9" }, { "lang", "ko" } }, data);

            Assert.True(Call(() => RENRELIAMemberDataStorage.RemoveMemberData(new List<string> { "lang", "missing" }, this)).IsSuccess());
            Call(() => RENRELIAMemberDataStorage.LoadMemberData(new List<string> { "deck", "lang" }, this));
            Assert.Equal(new Dictionary<string, string> { { "deck", "3,7,9" } }, data);

            Platform.S.MemberDataStore[Areum] = new Dictionary<string, string> { { "deck", "1,2" } };
            Assert.True(Call(() => RENRELIAMemberDataStorage.LoadMemberDataFromMemberNo(Areum, new List<string> { "deck" }, this)).IsSuccess());
            Assert.Equal(new Dictionary<string, string> { { "deck", "1,2" } }, data);

            Assert.False(Call(() => RENRELIAMemberDataStorage.LoadMemberDataFromMemberNo(4100000999, new List<string> { "deck" }, this)).IsSuccess());
            Assert.Equal(4099, Call(() => RENRELIAMemberDataStorage.LoadMemberData(new List<string>(), this)).GetCode());
        }
    }
}
