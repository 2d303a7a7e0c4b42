/*
 * Forwards reporting calls to static methods of the Android class named "RenreliaUnityUtil"
 * through RENRELIAAndroidManager.CallStatic. Each public method returns void. Methods that take a
 * callback register it with RENRELIACallbackHandler first and send only its int handle.
 * Dictionaries are flattened into parallel key and value arrays, and log levels are sent as their
 * int values.
 */
using System;
using System.Collections.Generic;
using EVDANO.Renrelia;

/// <summary>
/// 통계 관련 API의 Wrapper class.
/// </summary>
public class RENRELIABip
{
    public interface RENRELIAReportConnectedInfoCB
    {
        void OnConnectedInfoReport(RENRELIAResult result);
    }

    /** Report connected info */
    public static void ReportConnectedInfo(RENRELIAReportConnectedInfoCB callback)
    {
        RENRELIALog.Debug("Report connected info");

        // The callback is exchanged for an int handle before the Android call, and only that
        // handle crosses.
        int reportHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaReportConnectedInfo(reportHandle);
    }

    /** Report inflow step */
    public interface RENRELIAReportInflowStepCB
    {
        void OnInflowStepReport(RENRELIAResult result);
    }

    /// <summary>
    /// step is logged and sent as given; no range check is made here.
    /// </summary>
    public static void ReportInflowStep(int step, RENRELIAReportInflowStepCB callback)
    {
        RENRELIALog.Debug(string.Format("Report inflow step. Step : {0}", step));
        int reportHandle = RENRELIACallbackHandler.RegisterCallback(callback);
        renreliaReportInflowStep(step, reportHandle);
    }

    /** Report game meta info */
    public interface RENRELIAReportGameMetaInfoCB
    {
        void OnGameMetaInfoReport(RENRELIAResult result);
    }

    /// <summary>
    /// data must be non-null, because data.Count is read before anything else touches it. An empty
    /// dictionary sends two zero-length arrays.
    /// </summary>
    public static void ReportGameMetaInfo(string type, Dictionary<string, string> data, RENRELIAReportGameMetaInfoCB callback)
    {
        RENRELIALog.Debug(string.Format("Report game meta info. Type : {0}", type));
        int reportHandle = RENRELIACallbackHandler.RegisterCallback(callback);

        string[] keys = new string[data.Count];
        string[] values = new string[data.Count];

        // keys[i] and values[i] form one pair, filled in the dictionary's enumeration order. For
        // example, {"a":"1","b":"2"} enumerated in that order gives keys ["a","b"] and values
        // ["1","2"].
        int i = 0;
        foreach (KeyValuePair<string, string> element in data)
        {
            keys[i] = element.Key;
            values[i] = element.Value;
            i++;
        }

        // keys.Length is passed as a count, but renreliaReportGameMetaInfo does not forward it to
        // Android; only the arrays and handle cross over.
        renreliaReportGameMetaInfo(type, keys, values, keys.Length, reportHandle);
    }

    /** Report game log data */
    public static void ReportGameLogData(string logType, Dictionary<string, string> data)
    {
        // Uses the same flattening as ReportGameMetaInfo, but no callback is registered, so no
        // handle is sent and no result comes back.
        RENRELIALog.Debug(string.Format("Report game log data. Type : {0}", logType));

        string[] keys = new string[data.Count];
        string[] values = new string[data.Count];

        int i = 0;
        foreach (KeyValuePair<string, string> element in data)
        {
            keys[i] = element.Key;
            values[i] = element.Value;
            i++;
        }
     
        // The argument order here is type, count, keys, values, unlike renreliaReportGameMetaInfo,
        // which puts the count after the arrays.
        renreliaReportGameLogData(logType, keys.Length, keys, values);
    }


    /** Report nelo stability index */
    public enum RENRELIANeloLogLevel
    {
        /// <summary>
        /// There are no explicit values, so DEBUG is 0 through FATAL at 4. The log-level methods
        /// below send these ints.
        /// </summary>
        RENRELIA_NELOLOGLEVEL_DEBUG,
        RENRELIA_NELOLOGLEVEL_INFO,
        RENRELIA_NELOLOGLEVEL_WARN,
        RENRELIA_NELOLOGLEVEL_ERROR,
        RENRELIA_NELOLOGLEVEL_FATAL
    }

    public static void ReportNeloStabilityIndex(RENRELIANeloLogLevel neloLogLevel, string stabilityCode, string errorCode)
    {
        RENRELIALog.Debug("Report Nelo stability index");
        renreliaReportNeloStabilityIndex((int)neloLogLevel, stabilityCode, errorCode);
    }

    /** Report nelo log*/
    public static void ReportNeloLog(RENRELIANeloLogLevel neloLogLevel, string message)
    {
        RENRELIALog.Debug("Report Nelo log");
        // Sent to the Android method renreliaReportNeloLogMessage; the obsolete five-argument
        // overload below uses renreliaReportNeloLog instead.
        renreliaReportNeloLogMessage((int)neloLogLevel, message);
    }

    [Obsolete("ReportNeloLog() is deprecated.")]
    public static void ReportNeloLog(RENRELIANeloLogLevel neloLogLevel, string stabilityCode, string message, string errorCode, string location)
    {
        RENRELIALog.Debug("Report Nelo log");
        renreliaReportNeloLog((int)neloLogLevel, stabilityCode, message, errorCode, location);
    }

    private static void renreliaReportGameLogData(string type, int count, string[] keys, string[] values)
    {
        // Each call opens a new RenreliaUnityUtil wrapper and disposes it when the call returns.
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityUtil"))
        {
            androidClass.CallStatic("renreliaReportGameLogData", type, keys, values);
        }
    }

    private static void renreliaReportGameMetaInfo(string type, string[] keys, string[] values, int count, int handle)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityUtil"))
        {
            androidClass.CallStatic("renreliaReportGameMetaInfo", type, keys, values, handle);
        }
    }

    private static void renreliaReportInflowStep(int step, int handle)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityUtil"))
        {
            androidClass.CallStatic("renreliaReportInflowStep", step, handle);
        }
    }

    private static void renreliaReportConnectedInfo(int handle)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityUtil"))
        {
            androidClass.CallStatic("renreliaReportConnectedInfo", handle);
        }
    }

    private static void renreliaReportNeloStabilityIndex(int neloLogLevel, string stabilityCode, string errorCode)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityUtil"))
        {
            androidClass.CallStatic("renreliaReportNeloStabilityIndex", neloLogLevel, stabilityCode, errorCode);
        }
    }

    private static void renreliaReportNeloLogMessage(int neloLogLevel, string message)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityUtil"))
        {
            androidClass.CallStatic("renreliaReportNeloLogMessage", neloLogLevel, message);
        }
    }

    private static void renreliaReportNeloLog(int neloLogLevel, string stabilityCode, string message, string errorCode, string location)
    {
        using (RENRELIAAndroidManager androidClass = new RENRELIAAndroidManager("RenreliaUnityUtil"))
        {
            androidClass.CallStatic("renreliaReportNeloLog", neloLogLevel, stabilityCode, message, errorCode, location);
        }
    }
}
