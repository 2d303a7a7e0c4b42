// Stand-in for the Toast analytics SDK's Android class com.toast.android.analytics.GameAnalytics: the settings it was started with and the events it was given, in memory, each event logged as a line.
using System.Collections.Generic;

namespace OutsideSdks
{
    public class GameAnalytics
    {
        public const string Name = "com.toast.android.analytics.GameAnalytics";
        public const int S_SUCCESS = 0, E_NOT_INITIALIZED = 1;

        public static GameAnalytics S { get; private set; } = new GameAnalytics();

        public static GameAnalytics Fresh() { return S = new GameAnalytics(); }

        public class Event
        {
            public string Type, Code, Param1, Param2;
            public double Value;
            public int Level;
        }

        public string AppId, CompanyId, AppVersion, ObjectName;
        public readonly List<Event> Events = new List<Event>();

        public int initializeSdk(string appId, string companyId, string appVersion, string objectName)
        {
            AppId = appId;
            CompanyId = companyId;
            AppVersion = appVersion;
            ObjectName = objectName;
            return S_SUCCESS;
        }

        /// <summary>Kept once the SDK was started; refused before.</summary>
        public int traceEvent(string eventType, string eventCode, string param1, string param2, double value, int level)
        {
            if (AppId == null) return E_NOT_INITIALIZED;
            Events.Add(new Event { Type = eventType, Code = eventCode, Param1 = param1, Param2 = param2, Value = value, Level = level });
            System.Console.WriteLine("[analytics] " + eventType + " " + eventCode + " " + param1 + " " + param2 + " " + value + " level " + level);
            return S_SUCCESS;
        }
    }
}
