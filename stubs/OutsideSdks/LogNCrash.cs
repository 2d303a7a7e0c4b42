// Stand-in for the LogNCrash crash reporter's Android side and its collector (com.toast.android.logncrash.LogNCrash): each log the facade sends, its fields kept in memory and logged as a line.
using System.Collections.Generic;
using System.Text.Json;

namespace OutsideSdks
{
    public class LogNCrash
    {
        public const string Name = "com.toast.android.logncrash.LogNCrash";

        public static LogNCrash S { get; private set; } = new LogNCrash();

        public static LogNCrash Fresh() { return S = new LogNCrash(); }

        /// <summary>The logs received, each a JSON object's fields (body, logLevel, the system and custom fields).</summary>
        public readonly List<Dictionary<string, string>> Logs = new List<Dictionary<string, string>>();

        public void sendLog(string json)
        {
            Dictionary<string, string> log = JsonSerializer.Deserialize<Dictionary<string, string>>(json);
            Logs.Add(log);
            System.Console.WriteLine("[logncrash] " + (log.TryGetValue("logLevel", out string level) ? level : "") + " " + (log.TryGetValue("body", out string body) ? body : ""));
        }
    }
}
