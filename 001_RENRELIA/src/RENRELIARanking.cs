/*
 * Wraps one native ranking, picked by the number given to the constructor, and adds static calls
 * that load rankings, query scores across rankings and report a score. A request that produces
 * results registers its callback with RENRELIACallbackHandler. Only the returned integer handle is
 * passed to a static method of the Java class "RenreliaUnityRanking", together with the arguments
 * and with enum values cast to int. Instance methods reuse the manager made in the constructor and
 * released by Dispose. Static methods open a new manager for each call. Plain getters return their
 * value directly rather than through a callback.
 */
using System;
using System.Collections.Generic;
using EVDANO.Renrelia;

public class RENRELIARanking : IDisposable
{
	/// <summary>
	/// These members are sent to native code as the ints 0 to 3 in this order (DAILY is 0, TOTAL is
	/// 3). Reordering or inserting members therefore changes the numbers sent and how GetPeriods
	/// reads numbers back.
	/// </summary>
	public enum RENRELIARankingPeriod
	{
		RENRELIA_RANKINGPERIOD_DAILY,
		RENRELIA_RANKINGPERIOD_WEEKLY,
		RENRELIA_RANKINGPERIOD_MONTHLY,
		RENRELIA_RANKINGPERIOD_TOTAL
	}

	/// <summary>
	/// Cast to int before it reaches the Java side (ALL is 0, FRIEND is 1), so the order of the
	/// members is part of each call's meaning.
	/// </summary>
	public enum RENRELIARankingScope
	{
		RENRELIA_RANKINGSCOPE_ALL,
		RENRELIA_RANKINGSCOPE_FRIEND
	}

	/// <summary>
	/// Pairs a ranking factor with a period for QueryScores. The fields can be set only inside this
	/// class, so a key built by getRankingKey cannot be changed from outside. A key made with the
	/// public constructor keeps the zero defaults: factor 0 and period DAILY.
	/// </summary>
	public class RENRELIARankingKey
	{
		private int factor;
		private RENRELIARankingPeriod period;

		public RENRELIARankingKey ()
		{
		}

		public int getFactor ()
		{
			return this.factor;
		}

		public RENRELIARankingPeriod getPeriod ()
		{
			return this.period;
		}

		public static RENRELIARankingKey getRankingKey (int factor, RENRELIARankingPeriod period)
		{
			return new RENRELIARankingKey () {
					factor = factor,
					period = period
				};
		}
	}

	public interface RENRELIALoadRankingsCB
	{
		void OnRankingsLoad (List<RENRELIARanking> rankings, int repFactor, RENRELIARankingPeriod repPeriod, RENRELIAResult result);
	}

	public interface RENRELIALoadRankingCB
	{
		void OnRankingLoad (RENRELIARanking ranking, RENRELIAResult result);
	}

	public interface RENRELIAQueryScoresCB
	{
		void OnScoresReceive (List<RENRELIAScore> scores, RENRELIAResult result);
	}

	public interface RENRELIAReportRankingCB
	{
		void OnRankingReport (RENRELIAResult result);
	}

	/// <summary>
	/// Unlike RENRELIAQueryScoresCB, this callback gets a single score (myScore) apart from the
	/// list. It is shared by QueryScoresByScope, QueryPreviousScoresByScope and the two InMembers
	/// queries.
	/// </summary>
	public interface RENRELIAQueryScoresByScopeCB
	{
		void OnScoresReceive (RENRELIAScore myScore, List<RENRELIAScore> scores, RENRELIAResult result);
	}

	public interface RENRELIAQueryScoresAroundMemberNoCB
	{
		void OnScoresReceive (List<RENRELIAScore> scores, RENRELIAResult result);
	}

	// variable
	private int rankingNum;

	/// <summary>
	/// Created once per instance and reused by every instance call until Dispose. Static methods
	/// cannot reach it and make their own.
	/// </summary>
	private RENRELIAAndroidManager androidClass;

	public RENRELIARanking (int rankingNum)
	{
		this.rankingNum = rankingNum;
		androidClass = new RENRELIAAndroidManager ("RenreliaUnityRanking");
	}

	// method
	public void Dispose ()
	{
		NativePluginManager.ReleaseObject (rankingNum);
		androidClass.Dispose ();
	}

	/// <summary>
	/// Returns the kind of value that LoadRanking, QueryScores and ReportRankingScore take as their
	/// factor argument.
	/// </summary>
	public int GetFactor ()
	{
		return renreliaGetRankingFactor (rankingNum);
	}

	public string GetName ()
	{
		return Util.GetSystemString (renreliaGetRankingName (rankingNum));
	}

	public List<RENRELIARankingPeriod> GetPeriods ()
	{
		// The Java side returns the periods as one encoded string, passed by ref to every read.
		// The first integer read is the count, and each later read is one period number. For
		// example, values 2, 0, 3 give [DAILY, TOTAL], and a count of 0 gives an empty list.
		string periods = Util.GetSystemString (renreliaGetRankingPeriods (rankingNum));
		List<RENRELIARankingPeriod> periodList = new List<RENRELIARankingPeriod> ();
		int size = 0;
		Util.StringBuilder.GetIntValue (ref periods, ref size);
		for (int i = 0; i < size; ++i) {
			int pNum = 0;
			Util.StringBuilder.GetIntValue (ref periods, ref pNum);
			// The cast does not check the value, so a number outside 0..3 becomes an unnamed
			// RENRELIARankingPeriod.
			periodList.Add ((RENRELIARankingPeriod)pNum);
		}
		return periodList;
	}

	public string GetUnit ()
	{
		return Util.GetSystemString (renreliaGetRankingUnit (rankingNum));
	}

	public System.DateTime GetResetDate (RENRELIARankingPeriod period)
	{
		// A null string returns new DateTime(), which equals DateTime.MinValue. A parsed date has
		// DateTimeKind.Unspecified, because no time zone is read.
		string date = Util.GetSystemString (renreliaGetRankingResetDate (rankingNum, (int)period));

		DateTime rdate = new DateTime ();
		if (date == null)
			return rdate;

		// The format must match exactly, for example "20240131235959". Any other shape throws
		// FormatException. The invariant culture keeps the Gregorian calendar.
		rdate = DateTime.ParseExact (date, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
		return rdate;
	}

	// method - static
	public static void LoadRankings (int gameNo, RENRELIALoadRankingsCB callback)
	{
		RENRELIALog.Debug ("Load rankings");
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);
		renreliaLoadRankings (gameNo, handle);
	}

	public static void LoadRanking (int gameNo, int factor, RENRELIALoadRankingCB callback)
	{
		RENRELIALog.Debug (string.Format ("Load ranking. Factor : {0}", factor));
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);
		renreliaLoadRanking (gameNo, factor, handle);
	}

	/// <summary>
	/// Flattens the keys into two parallel arrays, so rankingFactors[i] and rankingPeriods[i] come
	/// from the same key. For example, keys (10, WEEKLY) and (20, TOTAL) become [10, 20] and [1, 3]
	/// with count 2. An empty list sends zero-length arrays and count 0. A null list throws at
	/// rankingKeys.Count.
	/// </summary>
	public static void QueryScores (long memberNo, int gameNo, List<RENRELIARankingKey> rankingKeys, RENRELIAQueryScoresCB callback)
	{
		RENRELIALog.Debug (string.Format ("Query score. Member no : {0}", memberNo));
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);
		int[] rankingFactors = new int[rankingKeys.Count];
		int[] rankingPeriods = new int[rankingKeys.Count];
		int i = 0;
		foreach (RENRELIARankingKey key in rankingKeys) {
			rankingFactors [i] = key.getFactor ();
			rankingPeriods [i] = (int)key.getPeriod ();
			i++;
		}
		renreliaLoadRankingScores (memberNo, gameNo, rankingFactors, rankingPeriods, rankingPeriods.Length, handle);
	}

	public static void ReportRankingScore (double score, int factor, string extraData, RENRELIAReportRankingCB callback)
	{
		// A null extraData is replaced by string.Empty, so the Java side is never handed null for
		// it.
		if (extraData == null) {
			extraData = string.Empty;
		}
		RENRELIALog.Debug (string.Format ("Report ranking score. Score : {0}, Factor : {1}", score, factor));
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);
		// The first argument is a fixed constant sent as the key parameter of
		// renreliaReportRankingScore, whatever the caller passes.
		renreliaReportRankingScore (5337, score, factor, extraData, handle);
	}

	public void QueryScoresByScope (RENRELIARankingScope scope, RENRELIARankingPeriod period, int index, int count, RENRELIAQueryScoresByScopeCB callback)
	{
		RENRELIALog.Debug (string.Format ("Query score. Scope : {0}, Period : {1}, Index : {2}, Count : {3}", scope, period, index, count));
		// FRIEND scope only adds a warning to the log, and the request is still sent. Index and
		// count are passed without any range check.
		if (scope == RENRELIARankingScope.RENRELIA_RANKINGSCOPE_FRIEND) {
			RENRELIALog.Warn ("If you use RENRELIAAmigo, can't load friend scores.");
		}
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);
		renreliaLoadRankingScoresByScope (rankingNum, (int)scope, (int)period, index, count, handle);
	}

	/// <summary>
	/// Works like QueryScoresByScope but calls the previous-period Java method, with the same
	/// argument order.
	/// </summary>
	public void QueryPreviousScoresByScope (RENRELIARankingScope scope, RENRELIARankingPeriod period, int index, int count, RENRELIAQueryScoresByScopeCB callback)
	{
		RENRELIALog.Debug (string.Format ("Query prev score. Scope : {0}, Period : {1}, Index : {2}, Count : {3}", scope, period, index, count));
		if (scope == RENRELIARankingScope.RENRELIA_RANKINGSCOPE_FRIEND) {
			RENRELIALog.Warn ("If you use RENRELIAAmigo, can't load friend scores.");
		}
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);
		renreliaLoadPrevRankingScoresByScope (rankingNum, (int)scope, (int)period, index, count, handle);
	}

	/// <summary>
	/// The callback gets only a list, with no separate score as in the ByScope callbacks.
	/// </summary>
	public void QueryScoresAroundMemberNo (long memberNo, RENRELIARankingPeriod period, int upCount, int downCount, RENRELIAQueryScoresAroundMemberNoCB callback)
	{
		RENRELIALog.Debug (string.Format ("Query score. Member no : {0}, Period : {1}, Up : {2}, Down : {3}", memberNo, period, upCount, downCount));
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);
		renreliaLoadRankingScoresAroundMemberNo (rankingNum, memberNo, (int)period, upCount, downCount, handle);
	}

	public void QueryPreviousScoresAroundMemberNo (long memberNo, RENRELIARankingPeriod period, int upCount, int downCount, RENRELIAQueryScoresAroundMemberNoCB callback)
	{
		RENRELIALog.Debug (string.Format ("Query prev score. Member no : {0}, Period : {1}, Up : {2}, Down : {3}", memberNo, period, upCount, downCount));
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);
		renreliaLoadPrevRankingScoresAroundMemberNo (rankingNum, memberNo, (int)period, upCount, downCount, handle);
	}

	public void QueryScoresByScopeInMembers (List<long> memberNos, RENRELIARankingPeriod period, int index, int count, RENRELIAQueryScoresByScopeCB callback)
	{
		RENRELIALog.Debug (string.Format ("Query score in members. Period : {0}, Index : {1}, Count : {2}", period, index, count));
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);

		// The Java call takes an array, so the list is copied into a long[] in list order. An
		// empty list sends an empty array, and a null list throws at memberNos.Count.
		long[] nos = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos) {
			nos [i] = memberNo;
			++i;
		}
		renreliaLoadRankingScoresInMembers (rankingNum, nos, nos.Length, (int)period, index, count, handle);
	}

	public void QueryPreviousScoresByScopeInMembers (List<long> memberNos, RENRELIARankingPeriod period, int index, int count, RENRELIAQueryScoresByScopeCB callback)
	{
		RENRELIALog.Debug (string.Format ("Query prev score in members. Period : {0}, Index : {1}, Count : {2}", period, index, count));
		int handle = RENRELIACallbackHandler.RegisterCallback (callback);

		// The previous-period form of QueryScoresByScopeInMembers copies the list the same way.
		long[] nos = new long[memberNos.Count];
		int i = 0;
		foreach (long memberNo in memberNos) {
			nos [i] = memberNo;
			++i;
		}
		renreliaLoadPrevRankingScoresInMembers (rankingNum, nos, nos.Length, (int)period, index, count, handle);
	}

	/// <summary>
	/// The getter helpers return the Java method's value directly through the instance manager. The
	/// string results are passed through Util.GetSystemString by their public callers.
	/// </summary>
	private int renreliaGetRankingFactor (int rankingNum)
	{
		return androidClass.CallStatic<int> ("renreliaGetRankingFactor", rankingNum);
	}

	private string renreliaGetRankingName (int rankingNum)
	{
		return androidClass.CallStatic<string> ("renreliaGetRankingName", rankingNum);
	}

	private string renreliaGetRankingPeriods (int rankingNum)
	{
		return androidClass.CallStatic<string> ("renreliaGetRankingPeriods", rankingNum);
	}

	private string renreliaGetRankingUnit (int rankingNum)
	{
		return androidClass.CallStatic<string> ("renreliaGetRankingUnit", rankingNum);
	}

	private string renreliaGetRankingResetDate (int rankingNum, int rankingPeriod)
	{
		return androidClass.CallStatic<string> ("renreliaGetRankingResetDate", rankingNum, rankingPeriod);
	}

	/// <summary>
	/// Each static helper uses a new manager in a using block, so the manager is disposed when the
	/// call returns, even if CallStatic throws.
	/// </summary>
	private static void renreliaLoadRankings (int gameNo, int handle)
	{
		using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager ("RenreliaUnityRanking")) {
			androidClass.CallStatic ("renreliaLoadRankings", gameNo, handle);
		}
	}

	private static void renreliaLoadRanking (int gameNo, int factor, int handle)
	{
		using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager ("RenreliaUnityRanking")) {
			androidClass.CallStatic ("renreliaLoadRanking", gameNo, factor, handle);
		}
	}

	private static void renreliaLoadRankingScores (long memberNo, int gameNo, int[] rankingFactors, int[] rankingPeriods, int count, int handle)
	{
		using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager ("RenreliaUnityRanking")) {
			androidClass.CallStatic ("renreliaLoadRankingScores", memberNo, gameNo, rankingFactors, rankingPeriods, count, handle);
		}
	}

	private static void renreliaReportRankingScore (int key, double score, int factor, string extraData, int handle)
	{
		using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager ("RenreliaUnityRanking")) {
			androidClass.CallStatic ("renreliaReportRankingScore", key, score, factor, extraData, handle);
		}
	}

	/// <summary>
	/// The request helpers pass their arguments, in order, to the Java method of the same name
	/// through the shared manager.
	/// </summary>
	private void renreliaLoadRankingScoresByScope (int rankingNum, int scope, int period, int index, int count, int handle)
	{
		androidClass.CallStatic ("renreliaLoadRankingScoresByScope", rankingNum, scope, period, index, count, handle);
	}

	private void renreliaLoadPrevRankingScoresByScope (int rankingNum, int scope, int period, int index, int count, int handle)
	{
		androidClass.CallStatic ("renreliaLoadPrevRankingScoresByScope", rankingNum, scope, period, index, count, handle);
	}

	private void renreliaLoadRankingScoresAroundMemberNo (int rankingNum, long memberNo, int period, int upCount, int downCount, int handle)
	{
		androidClass.CallStatic ("renreliaLoadRankingScoresAroundMemberNo", rankingNum, memberNo, period, upCount, downCount, handle);
	}

	private void renreliaLoadPrevRankingScoresAroundMemberNo (int rankingNum, long memberNo, int period, int upCount, int downCount, int handle)
	{
		androidClass.CallStatic ("renreliaLoadPrevRankingScoresAroundMemberNo", rankingNum, memberNo, period, upCount, downCount, handle);
	}

	private void renreliaLoadRankingScoresInMembers (int rankingNum, long[] memberNos, int memberNoCount, int period, int index, int count, int handle)
	{
		androidClass.CallStatic ("renreliaLoadRankingScoresInMembers", rankingNum, memberNos, period, index, count, handle);
	}

	private void renreliaLoadPrevRankingScoresInMembers (int rankingNum, long[] memberNos, int memberNoCount, int period, int index, int count, int handle)
	{
		androidClass.CallStatic ("renreliaLoadPrevRankingScoresInMembers", rankingNum, memberNos, period, index, count, handle);
	}
}
