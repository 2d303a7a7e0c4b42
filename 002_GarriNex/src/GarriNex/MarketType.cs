namespace GarriNex
{
    /// <summary>
    /// The store the game is sold through (AppControl.GetMarketType); None when the platform names
    /// another.
    /// </summary>
    public enum MarketType
    {
        None,
        PlayGoogle,
        AppStore,
        TStore,
    }
}
