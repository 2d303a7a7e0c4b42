/*
 * Wraps an achievement that the Java side holds under an integer number, and reads each of its
 * fields through a static call into the Java class RenreliaUnityAchievement. The static load and
 * report methods register the caller's callback with RENRELIACallbackHandler and pass only the
 * returned integer handle to Java with the request. Results come back through the matching
 * callback interface. Dispose hands the number to NativePluginManager.ReleaseObject.
 */
using System;
using System.Collections.Generic;
using EVDANO.Renrelia;

/// <summary>
/// An instance stores only the number, and no field values are cached. Each getter asks Java again,
/// so it returns whatever Java holds at that moment.
/// </summary>
public class RENRELIAAchievement : IDisposable {
	public interface RENRELIALoadAchievementsCB {
		/// <summary>
		/// Reports per-call totals alongside the list, namely the total and achieved score and the
		/// total and achieved count, plus a result value.
		/// </summary>
		void OnAchievementsLoad(List<RENRELIAAchievement> achievements, int totalScore, int totalCount, int totalAchievedScore, int totalAchievedCount, RENRELIAResult result);
	}
	public interface RENRELIALoadAchievedInfoCB {
		void OnAchievedInfoLoad(int totalAchievedScore, int totalAchievedCount, RENRELIAResult result);
	}
	public interface RENRELIAReportAchievementCB {
		void OnAchievementReport(RENRELIAResult result);
	}
	/// <summary>
	/// This is the key under which Java holds this achievement. Every getter and Dispose pass it
	/// unchanged.
	/// </summary>
	private int achievementNum;

	public RENRELIAAchievement(int achievementNum) {
		this.achievementNum = achievementNum;
	}

	public void Dispose() {
		// Releases the object by number, but this instance keeps the same number afterwards.
		NativePluginManager.ReleaseObject(this.achievementNum);
	}

	public string GetAchievementID() {
		// The Java string goes through Util.GetSystemString before it is returned. The same
		// applies to the title, detail and both icon URLs.
		return Util.GetSystemString(renreliaGetAchievementId(achievementNum));
	}

	public string GetTitle() {
		return Util.GetSystemString(renreliaGetAchievementTitle(achievementNum));
	}

	public string GetDetail() {
		return Util.GetSystemString(renreliaGetAchievementDetail(achievementNum));
	}

	public int GetScore() {
		return renreliaGetAchievementScore(achievementNum);
	}

	public string GetAchievedIconURL() {
		return Util.GetSystemString(renreliaGetAchievedIconUrl(achievementNum));
	}

	public string GetUnachievedIconURL() {
		return Util.GetSystemString(renreliaGetUnachievedIconUrl(achievementNum));
	}

	public bool IsAchieved() {
		return renreliaIsAchieved(achievementNum);
	}

	//load achievements
	public static void LoadAchievements(int gameNo, long memberNo, RENRELIALoadAchievementsCB callback) {
		RENRELIALog.Debug(string.Format("Load achievements. Member no : [{0}]", memberNo));
		// The callback is registered before the Java call so that its handle exists when the
		// request is sent. Java receives only this integer handle, never the callback object.
		Int32 handle = RENRELIACallbackHandler.RegisterCallback(callback);
		renreliaLoadAchievements(gameNo, memberNo, handle);
	}

	//load achieved info
	public static void LoadAchievedInfo(int gameNo, long memberNo, RENRELIALoadAchievedInfoCB callback) {
		RENRELIALog.Debug(string.Format("Load achievement info. Member no : [{0}]", memberNo));
		// This is the same register-then-call order as LoadAchievements, using the lighter
		// achieved-info callback.
		Int32 handle = RENRELIACallbackHandler.RegisterCallback(callback);
		renreliaLoadAchievedInfo(gameNo, memberNo, handle);
	}

	//report achievement
	public static void ReportAchievement(string achievementId, RENRELIAReportAchievementCB callback) {
		RENRELIALog.Debug(string.Format("Report achievement. Achievement ID : [{0}]", achievementId));
		Int32 handle = RENRELIACallbackHandler.RegisterCallback(callback);
		// The request is identified by the achievement ID string rather than by this class's
		// number, so no loaded instance is needed to report.
		renreliaReportAchievement(achievementId, handle);
	}

	/// <summary>
	/// Each helper opens a short-lived wrapper for RenreliaUnityAchievement and disposes it at the end
	/// of the using block, so every getter call is a separate round trip to Java.
	/// </summary>
	private static string renreliaGetAchievementId(int achievementNum) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			return jc.CallStatic<string>("renreliaGetAchievementId", achievementNum);
		}
	}

	private static string renreliaGetAchievementTitle(int achievementNum) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			return jc.CallStatic<String>("renreliaGetAchievementTitle", achievementNum);
		}
	}

	private static string renreliaGetAchievementDetail(int achievementNum) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			return jc.CallStatic<String>("renreliaGetAchievementDetail", achievementNum);
		}
	}

	private static int renreliaGetAchievementScore(int achievementNum) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			// The type argument sets the return type read from Java, so Int32 here and Boolean in
			// renreliaIsAchieved match numeric and true/false results.
			return jc.CallStatic<Int32>("renreliaGetAchievementScore", achievementNum);
		}
	}

	private static string renreliaGetAchievedIconUrl(int achievementNum) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			return jc.CallStatic<String>("renreliaGetAchievedIconUrl", achievementNum);
		}
	}

	private static string renreliaGetUnachievedIconUrl(int achievementNum) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			return jc.CallStatic<String>("renreliaGetUnachievedIconUrl", achievementNum);
		}
	}

	private static bool renreliaIsAchieved(int achievementNum) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			return jc.CallStatic<Boolean>("renreliaIsAchieved", achievementNum);
		}
	}

	private static void renreliaLoadAchievements(int gameNo, long memberNo, int handle) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			// The non-generic CallStatic is used because these requests return nothing directly.
			// Their results arrive later through the registered handle.
			jc.CallStatic("renreliaLoadAchievements", gameNo, memberNo, handle);
		}
	}

	private static void renreliaLoadAchievedInfo(int gameNo, long memberNo, int handle) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			jc.CallStatic("renreliaLoadAchievedInfo", gameNo, memberNo, handle);
		}
	}

	private static void renreliaReportAchievement(string achievementId, int handle) {
		using(var jc = new RENRELIAAndroidManager("RenreliaUnityAchievement")) {
			jc.CallStatic("renreliaReportAchievement", achievementId, handle);
		}
	}
}
