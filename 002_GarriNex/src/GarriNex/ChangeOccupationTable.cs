namespace GarriNex
{
    /// <summary>
    /// The guardians of another version that change occupation (class): this version's tables hold
    /// no occupation change, so no guardian is one. The guardian tutorial's return steps skip them.
    /// </summary>
    public static class ChangeOccupationTable
    {
        public static bool IsChangeOccupationTarget(int ref_id)
        {
            return false;
        }
    }
}
