namespace A
{
	/// <summary>
	/// What takes part in a battle (BattleLoginData.login_data); a character is one (PlayerCharacter).
	/// </summary>
	public partial class BattleObject
	{
		BattleStatus status = new BattleStatus();

		public BattleStatus GetBattleStatus()
		{
			return status;
		}
	}
}
