namespace A
{
    /// <summary>
    /// The game mode part of the battle login data (BattleLoginData.game_mode).
    /// </summary>
    public sealed class BattleLoginGameMode
    {
    }
}
