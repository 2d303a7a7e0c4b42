namespace GarriNex
{
    /// <summary>
    /// A step of the new player's acquisition funnel (GA_GarriNexEvent.WriteEvent_AcqFunnel), sent
    /// by its number; this version names none.
    /// </summary>
    public enum FunnelStep
    {
    }
}
