namespace A
{
	/// <summary>
	/// A monster taking part in a battle.
	/// </summary>
	public partial class BattleMonster : BattleObject
	{
	}
}
