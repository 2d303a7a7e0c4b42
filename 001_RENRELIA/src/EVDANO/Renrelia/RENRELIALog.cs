/*
 * Formats log messages with an optional component, class and method prefix and writes them to the
 * Unity console, filtered by one shared static level. Each public method checks that level, builds
 * the text with MakeLogString, and sends it to Debug.Log, LogWarning or LogError. In the web
 * player it also copies the line to the page's browser console. Error skips the level check, so it
 * always prints.
 */
using UnityEngine;

namespace EVDANO.Renrelia
{
    public class RENRELIALog
    {
        /// <summary>
        /// Only these exact values pass the checks: Debug needs DEBUG, Info needs DEBUG or INFO,
        /// and Warn needs DEBUG, INFO or WARN. Any other value lets only Error through.
        /// </summary>
        public static LogLevelType LogLevel { get; set; }

        /// <summary>
        /// Written first, in brackets, ahead of the class and method part; null or empty leaves it
        /// out.
        /// </summary>
        public static string ComponentName { get; set; }

        /// <summary>
        /// Application.ExternalCall invokes the named JavaScript function in the hosting page, so
        /// the line also shows in the browser console.
        /// </summary>
        private static void JavascriptLog(string msg)
        {
            Application.ExternalCall("console.log", msg);
        }

        /// <summary>
        /// With ComponentName "RENRELIA", a RENRELIAWebClient as classObj, methodName "Process" and message
        /// "x", the result is "[RENRELIA][RENRELIAWebClient::Process] x". With no component, class or method,
        /// it returns the message alone, since += on a null string treats it as empty.
        /// </summary>
        private static string MakeLogString(string message, object classObj, string methodName)
        {
            string log = null;

            if (!string.IsNullOrEmpty(ComponentName))
            {
                log = string.Format("[{0}]", ComponentName);
            }

            if (classObj != null)
            {
                log += string.Format("[{0}", classObj.GetType().Name);

                if (string.IsNullOrEmpty(methodName))
                {
                    log += "] ";
                }
                else
                {
                    log += string.Format("::{0}] ", methodName);
                }
            }
            else if (!string.IsNullOrEmpty(methodName))
            {
                log += string.Format("[::{0}] ", methodName);
            }

            log += message;
            return log;
        }

        public static void Debug(string message, object classObj = null, string methodName = null)
        {
            if (LogLevelType.DEBUG == LogLevel)
            {
                string log = MakeLogString(message, classObj, methodName);
                UnityEngine.Debug.Log(log);
                // The line goes to the page only when running as a web player; other platforms get
                // just the Unity console.
                if (Application.isWebPlayer) JavascriptLog(log);
            }
        }

        public static void Info(string message, object classObj = null, string methodName = null)
        {
            if ((LogLevelType.DEBUG == LogLevel) ||
                (LogLevelType.INFO == LogLevel))
            {
                string log = MakeLogString(message, classObj, methodName);
                UnityEngine.Debug.Log(log);
                if (Application.isWebPlayer) JavascriptLog(log);
            }
        }

        public static void Warn(string message, object classObj = null, string methodName = null)
        {
            if ((LogLevelType.DEBUG == LogLevel) ||
                (LogLevelType.INFO == LogLevel) ||
                (LogLevelType.WARN == LogLevel))
            {
                string log = MakeLogString(message, classObj, methodName);
                UnityEngine.Debug.LogWarning(log);
                if (Application.isWebPlayer) JavascriptLog(log);
            }
        }

        /// <summary>
        /// No level check here: errors are logged whatever LogLevel holds.
        /// </summary>
        public static void Error(string message, object classObj = null, string methodName = null)
        {
            string log = MakeLogString(message, classObj, methodName);
            UnityEngine.Debug.LogError(log);
            if (Application.isWebPlayer) JavascriptLog(log);
        }
    }
}
