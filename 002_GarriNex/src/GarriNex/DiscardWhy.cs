/*
 * Lists reasons for discarding, such as selling, material use, fusion or extraction.
 */
namespace GarriNex
{
    public enum DiscardWhy
    {
        _Sold,
        _Material,
        _Fusion,
        _SummonAgain,
        _Material_Exceed,
        _Material_Rune,
        _Replace,
        _Material_Evolve,
        _Extract,
    }
}
