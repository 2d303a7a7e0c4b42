namespace GarriNex
{
    /// <summary>
    /// The kind of battle as the analytics events name it: the regular stages, each event dungeon,
    /// the raid and the challenge.
    /// </summary>
    public enum BattleType
    {
        Regular,
        EventGold,
        EventItemBox,
        EventXP,
        EventTrain,
        EventAccessory1,
        EventAccessory2,
        EventMoon,
        EventStar,
        EventSun,
        Raid,
        Challenge,
    }
}
