// Stand-in for the GameAnalytics SDK (GA.API) that the game sends its analytics events to: it keeps them in memory (GA.Sent).
using System.Collections.Generic;

public static class GA
{
    /// <summary>One event as the game sent it: design events have a name and maybe a value, business events a currency and an amount.</summary>
    public class Event
    {
        public string Kind, Name, Currency;
        public float? Value;
        public int Amount;
    }

    /// <summary>Every event sent since the list was last cleared, oldest first.</summary>
    public static readonly List<Event> Sent = new List<Event>();

    public static readonly Api API = new Api();

    public class Api
    {
        public readonly DesignEvents Design = new DesignEvents();
        public readonly BusinessEvents Business = new BusinessEvents();
    }

    public class DesignEvents
    {
        public void NewEvent(string eventName) { Sent.Add(new Event { Kind = "Design", Name = eventName }); }

        public void NewEvent(string eventName, float eventValue) { Sent.Add(new Event { Kind = "Design", Name = eventName, Value = eventValue }); }
    }

    public class BusinessEvents
    {
        public void NewEvent(string eventName, string currency, int amount) { Sent.Add(new Event { Kind = "Business", Name = eventName, Currency = currency, Amount = amount }); }
    }
}
