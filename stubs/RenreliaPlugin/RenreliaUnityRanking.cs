// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityRanking
// (the game's leaderboards, the scores reported to them and the score objects handed out).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace RenreliaPlugin
{
    public partial class State
    {
        public readonly List<RenreliaUnityRanking.Ranking> RankingDefs = RenreliaUnityRanking.SeedRankings();
        /// <summary>Every score ever reported; boards are computed from it per period.</summary>
        public readonly List<RenreliaUnityRanking.Report> ScoreReports = RenreliaUnityRanking.SeedScores();
    }

    public class RenreliaUnityRanking
    {
        const int DAILY = 0, WEEKLY = 1, MONTHLY = 2, TOTAL = 3, SCOPE_FRIEND = 1;
        const int NOT_LOGGED_IN = 1, INVALID = 4099;
        static State S { get { return Platform.S; } }

        /// <summary>A leaderboard: factor, name, unit and the periods (RENRELIARankingPeriod) it is kept for.</summary>
        public class Ranking
        {
            public int Factor;
            public string Name, Unit;
            public int[] Periods;
            public bool Representative;
        }

        public class Report
        {
            public int Factor;
            public long MemberNo;
            public double Score;
            public string ExtraData;
            public DateTime Time;
        }

        /// <summary>A member's place on a board: best score in the period, grade (1 is first), change since the period before.</summary>
        public class Score
        {
            public long MemberNo;
            public double Value;
            public int Grade, ChangeGrade;
            public string ExtraData;
        }

        public static List<Ranking> SeedRankings()
        {
            return Platform.Seed("Rankings.json").GetProperty("rankings")
                .Deserialize<List<Ranking>>(new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true });
        }

        /// <summary>Seeded scores were reported at midnight, daysAgo days before today.</summary>
        public static List<Report> SeedScores()
        {
            List<Report> scores = new List<Report>();
            foreach (JsonElement e in Platform.Seed("Rankings.json").GetProperty("scores").EnumerateArray())
                scores.Add(new Report
                {
                    Factor = e.GetProperty("factor").GetInt32(),
                    MemberNo = e.GetProperty("memberNo").GetInt64(),
                    Score = e.GetProperty("score").GetDouble(),
                    ExtraData = e.GetProperty("extraData").GetString(),
                    Time = DateTime.UtcNow.Date.AddDays(-e.GetProperty("daysAgo").GetInt32())
                });
            return scores;
        }

        // A ranking object's getters.
        public int renreliaGetRankingFactor(int rankingNum) { return Obj<Ranking>(rankingNum).Factor; }
        public string renreliaGetRankingName(int rankingNum) { return Obj<Ranking>(rankingNum).Name; }
        public string renreliaGetRankingUnit(int rankingNum) { return Obj<Ranking>(rankingNum).Unit; }
        public string renreliaGetRankingPeriods(int rankingNum) { return new Msg().List(Obj<Ranking>(rankingNum).Periods, (m, p) => m.Int(p)).ToString(); }

        /// <summary>When the period's board starts over; none for the total board or a period the ranking lacks.</summary>
        public string renreliaGetRankingResetDate(int rankingNum, int rankingPeriod)
        {
            if (rankingPeriod == TOTAL || !Obj<Ranking>(rankingNum).Periods.Contains(rankingPeriod)) return null;
            Window(rankingPeriod, false, out DateTime from, out DateTime to);
            return to.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        // A score object's getters.
        public double renreliaGetRankingScore(int scoreNum) { return Obj<Score>(scoreNum).Value; }
        public int renreliaGetRankingGrade(int scoreNum) { return Obj<Score>(scoreNum).Grade; }
        public int renreliaGetChangeRankingGrade(int scoreNum) { return Obj<Score>(scoreNum).ChangeGrade; }
        public long renreliaGetRankingMemberNo(int scoreNum) { return Obj<Score>(scoreNum).MemberNo; }
        public string renreliaGetRankingExtraData(int scoreNum) { return Obj<Score>(scoreNum).ExtraData; }

        static T Obj<T>(int handle) where T : class
        {
            return S.Get<T>(handle) ?? throw new AndroidJavaException("java.lang.NullPointerException: no " + typeof(T).Name.ToLowerInvariant() + " object " + handle);
        }

        public void renreliaLoadRankings(int gameNo, int handle)
        {
            string error = Refuse(gameNo, out int code);
            Ranking rep = S.RankingDefs.Find(r => r.Representative) ?? S.RankingDefs[0];
            Msg m = error != null ? new Msg().Int(0).Int(0).Int(0)
                : new Msg().List(S.RankingDefs, (x, r) => x.Int(S.Keep(r))).Int(rep.Factor).Int(rep.Periods[0]);
            Platform.Callback("RENRELIALoadRankingsCB", "OnRankingsLoad", handle, m.Result(code, error));
        }

        public void renreliaLoadRanking(int gameNo, int factor, int handle)
        {
            string error = Refuse(gameNo, out int code);
            Ranking r = S.RankingDefs.Find(x => x.Factor == factor);
            if (error == null && r == null) { code = INVALID; error = "Unknown ranking factor " + factor; }
            Platform.Callback("RENRELIALoadRankingCB", "OnRankingLoad", handle, new Msg().Int(error == null ? S.Keep(r) : -1).Result(code, error));
        }

        /// <summary>A member's score and grade on each asked board, in the keys' order; grade 0 where the member has no score.</summary>
        public void renreliaLoadRankingScores(long memberNo, int gameNo, int[] rankingFactors, int[] rankingPeriods, int count, int handle)
        {
            string error = Refuse(gameNo, out int code);
            List<Score> scores = new List<Score>();
            if (error == null && S.FindMember(memberNo) == null) { code = INVALID; error = "Unknown member " + memberNo; }
            if (error == null && (count != rankingFactors.Length || count != rankingPeriods.Length)) { code = INVALID; error = "Key count mismatch"; }
            for (int i = 0; i < count && error == null; i++)
            {
                error = Board(Find(rankingFactors[i]), rankingPeriods[i], false, null, out List<Score> board, out code);
                scores.Add(board.Find(s => s.MemberNo == memberNo) ?? new Score { MemberNo = memberNo, ExtraData = "" });
            }
            Platform.Callback("RENRELIAQueryScoresCB", "OnScoresReceive", handle,
                new Msg().List(error == null ? scores : new List<Score>(), (m, s) => m.Int(S.Keep(s))).Result(code, error));
        }

        /// <summary>Key is the game number (the SDK always sends 5337); the signed-in member's score goes on every period's board.</summary>
        public void renreliaReportRankingScore(int key, double score, int factor, string extraData, int handle)
        {
            string error = Refuse(key, out int code);
            if (error == null && Find(factor) == null) { code = INVALID; error = "Unknown ranking factor " + factor; }
            if (error == null)
                S.ScoreReports.Add(new Report { Factor = factor, MemberNo = S.LoggedIn.MemberNo, Score = score, ExtraData = extraData ?? "", Time = S.ServerNow });
            Platform.Callback("RENRELIAReportRankingCB", "OnRankingReport", handle, new Msg().Result(code, error));
        }

        public void renreliaLoadRankingScoresByScope(int rankingNum, int scope, int period, int index, int count, int handle) { ByScope(rankingNum, scope, period, index, count, false, handle); }
        public void renreliaLoadPrevRankingScoresByScope(int rankingNum, int scope, int period, int index, int count, int handle) { ByScope(rankingNum, scope, period, index, count, true, handle); }

        /// <summary>Scores from the index-th place (1 is first) on; friends are kept by the Amigo service, which the ranking service can't see.</summary>
        void ByScope(int rankingNum, int scope, int period, int index, int count, bool previous, int handle)
        {
            string error = scope == SCOPE_FRIEND ? "Friend scores can't be loaded with Amigo" : null;
            int code = error == null ? 0 : INVALID;
            Page(rankingNum, period, index, count, previous, null, error, code, handle);
        }

        public void renreliaLoadRankingScoresInMembers(int rankingNum, long[] memberNos, int period, int index, int count, int handle)
        {
            Page(rankingNum, period, index, count, false, memberNos, null, 0, handle);
        }

        public void renreliaLoadPrevRankingScoresInMembers(int rankingNum, long[] memberNos, int period, int index, int count, int handle)
        {
            Page(rankingNum, period, index, count, true, memberNos, null, 0, handle);
        }

        /// <summary>A page of a board, with the signed-in member's own place; a board of given members ranks them and the signed-in member among themselves.</summary>
        void Page(int rankingNum, int period, int index, int count, bool previous, long[] members, string error, int code, int handle)
        {
            List<Score> board = new List<Score>();
            if (error == null && (index < 1 || count < 1)) { code = INVALID; error = "Index and count start at 1"; }
            if (error == null) error = Board(S.Get<Ranking>(rankingNum), period, previous, members, out board, out code);
            Score mine = error == null ? board.Find(s => s.MemberNo == S.LoggedIn.MemberNo) : null;
            List<Score> page = error == null ? board.Skip(index - 1).Take(count).ToList() : new List<Score>();
            Platform.Callback("RENRELIAQueryScoresByScopeCB", "OnScoresReceive", handle,
                new Msg().Int(mine == null ? -1 : S.Keep(mine)).List(page, (m, s) => m.Int(S.Keep(s))).Result(code, error));
        }

        public void renreliaLoadRankingScoresAroundMemberNo(int rankingNum, long memberNo, int period, int upCount, int downCount, int handle) { Around(rankingNum, memberNo, period, upCount, downCount, false, handle); }
        public void renreliaLoadPrevRankingScoresAroundMemberNo(int rankingNum, long memberNo, int period, int upCount, int downCount, int handle) { Around(rankingNum, memberNo, period, upCount, downCount, true, handle); }

        /// <summary>The member's place with upCount places above and downCount below; empty when the member has no score.</summary>
        void Around(int rankingNum, long memberNo, int period, int upCount, int downCount, bool previous, int handle)
        {
            string error = upCount < 0 || downCount < 0 ? "Up and down counts can't be negative" : null;
            int code = error == null ? 0 : INVALID;
            List<Score> board = new List<Score>();
            if (error == null) error = Board(S.Get<Ranking>(rankingNum), period, previous, null, out board, out code);
            int at = board.FindIndex(s => s.MemberNo == memberNo);
            List<Score> around = at < 0 ? new List<Score>() : board.Skip(Math.Max(0, at - upCount)).Take(at - Math.Max(0, at - upCount) + 1 + downCount).ToList();
            Platform.Callback("RENRELIAQueryScoresAroundMemberNoCB", "OnScoresReceive", handle, new Msg().List(around, (m, s) => m.Int(S.Keep(s))).Result(code, error));
        }

        static Ranking Find(int factor) { return S.RankingDefs.Find(r => r.Factor == factor); }

        /// <summary>Why the platform refuses a request for the game, or null.</summary>
        static string Refuse(int gameNo, out int code)
        {
            code = S.LoggedIn == null ? NOT_LOGGED_IN : gameNo != S.GameNo ? INVALID : 0;
            return code == NOT_LOGGED_IN ? "Not logged in" : code == INVALID ? "Unknown game " + gameNo : null;
        }

        /// <summary>
        /// The board of a ranking for a period (or the period before): each member's best score
        /// reported in it, highest first; equal scores share a grade. Null, or why it can't be made.
        /// </summary>
        static string Board(Ranking r, int period, bool previous, ICollection<long> members, out List<Score> board, out int code)
        {
            board = new List<Score>();
            code = INVALID;
            if (S.LoggedIn == null) { code = NOT_LOGGED_IN; return "Not logged in"; }
            if (r == null) return "Unknown ranking";
            if (!r.Periods.Contains(period)) return "The ranking has no period " + period;
            code = 0;
            if (members != null) members = new HashSet<long>(members) { S.LoggedIn.MemberNo };
            Window(period, previous, out DateTime from, out DateTime to);
            Dictionary<long, Report> best = new Dictionary<long, Report>();
            foreach (Report s in S.ScoreReports)
                if (s.Factor == r.Factor && s.Time >= from && s.Time < to && (members == null || members.Contains(s.MemberNo))
                    && (!best.TryGetValue(s.MemberNo, out Report b) || s.Score > b.Score))
                    best[s.MemberNo] = s;
            Dictionary<long, int> before = null;
            if (!previous && period != TOTAL)
            {
                Board(r, period, true, members, out List<Score> prev, out int ignored);
                before = prev.ToDictionary(s => s.MemberNo, s => s.Grade);
            }
            foreach (Report s in best.Values.OrderByDescending(x => x.Score).ThenBy(x => x.Time))
            {
                int grade = 1 + best.Values.Count(o => o.Score > s.Score);
                int was = before != null && before.TryGetValue(s.MemberNo, out int g) ? g : grade;
                board.Add(new Score { MemberNo = s.MemberNo, Value = s.Score, Grade = grade, ChangeGrade = was - grade, ExtraData = s.ExtraData });
            }
            return null;
        }

        /// <summary>The time span of a period's board in server time; the total board never starts over and has no period before.</summary>
        static void Window(int period, bool previous, out DateTime from, out DateTime to)
        {
            DateTime day = S.ServerNow.Date;
            Func<DateTime, int, DateTime> step;
            switch (period)
            {
                case DAILY: from = day; step = (d, n) => d.AddDays(n); break;
                case WEEKLY: from = day.AddDays(-(((int)day.DayOfWeek + 6) % 7)); step = (d, n) => d.AddDays(7 * n); break;
                case MONTHLY: from = new DateTime(day.Year, day.Month, 1); step = (d, n) => d.AddMonths(n); break;
                default:
                    from = DateTime.MinValue;
                    to = previous ? DateTime.MinValue : DateTime.MaxValue;
                    return;
            }
            if (previous) from = step(from, -1);
            to = step(from, 1);
        }
    }
}
