// Stand-in for the AdX ad-tracking SDK (its Unity class AdXTracking): app opens and events kept in memory and logged as lines, the install referral answered from it.
using System.Collections.Generic;

public static class AdXTracking
{
    /// <summary>One report: the app key and client id it went under, the event (null for an app open), its data and currency.</summary>
    public class Report
    {
        public string AppKey, ClientId, AppleId, Event, Data, Currency;
    }

    public static readonly List<Report> AppOpens = new List<Report>();
    public static readonly List<Report> Events = new List<Report>();

    /// <summary>The referral the app was installed from; empty for an install from the store alone.</summary>
    public static string Referral = "";

    public static void reportAppOpen(string appKey, string clientId, string appleId)
    {
        AppOpens.Add(new Report { AppKey = appKey, ClientId = clientId, AppleId = appleId });
        System.Console.WriteLine("[adx] app open " + appKey);
    }

    public static void SendAdXEvent(string appKey, string clientId, string eventName, string data, string currency)
    {
        Events.Add(new Report { AppKey = appKey, ClientId = clientId, Event = eventName, Data = data, Currency = currency });
        System.Console.WriteLine("[adx] event " + eventName + " " + data + " " + currency);
    }

    public static string GetReferral() { return Referral; }

    /// <summary>A fresh install: nothing reported.</summary>
    public static void Reset()
    {
        AppOpens.Clear();
        Events.Clear();
        Referral = "";
    }
}
