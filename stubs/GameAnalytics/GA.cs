// Stand-in for the GameAnalytics SDK (GA.API) that the game sends its analytics events to: it hands each one to the Toast analytics plugin's Android class.
using UnityEngine;

public static class GA
{
    /// <summary>The analytics plugin's Android class, the one Toast.Analytics.GameAnalyticsUnityPlugin calls.</summary>
    const string JAVA_CLASS = "com.toast.android.analytics.GameAnalytics";

    public static readonly Api API = new Api();

    public class Api
    {
        public readonly DesignEvents Design = new DesignEvents();
        public readonly BusinessEvents Business = new BusinessEvents();
    }

    /// <summary>An event of the kind (Design, Business) with its name, a currency and the value; the plugin keeps it once its SDK was started.</summary>
    static void Trace(string kind, string eventName, string currency, double value)
    {
        using (AndroidJavaClass sdk = new AndroidJavaClass(JAVA_CLASS))
            sdk.CallStatic<int>("traceEvent", kind, eventName, currency, "", value, 0);
    }

    public class DesignEvents
    {
        public void NewEvent(string eventName) { Trace("Design", eventName, "", 0.0); }

        public void NewEvent(string eventName, float eventValue) { Trace("Design", eventName, "", eventValue); }
    }

    public class BusinessEvents
    {
        public void NewEvent(string eventName, string currency, int amount) { Trace("Business", eventName, currency, amount); }
    }
}
