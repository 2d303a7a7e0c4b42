/*
 * Lists offline game modes, four of them replay kinds. Default shares Normal's value, zero.
 */
namespace A
{
    public enum OfflineGameMode
    {
        Normal,
        Raid,
        Challenge,
        Event,
        PVP,
        FriendBattle,
        Replay_PVP,
        Replay_Challenge,
        Replay_Raid,
        Replay_Default,
        Default = Normal,
    }
}
