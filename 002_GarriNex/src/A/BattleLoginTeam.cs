namespace A
{
    /// <summary>
    /// A team's part of the battle login data (BattleLoginData.own_team, enemy_team).
    /// </summary>
    public sealed class BattleLoginTeam
    {
    }
}
