namespace GarriNex
{
    /// <summary>
    /// Where a guardian came from, as the analytics events name it.
    /// </summary>
    public enum ObtainedWhere
    {
        GuardianStone,
        Gacha_Friend,
        Gacha_Cash,
        Achi,
        PostBox,
    }
}
