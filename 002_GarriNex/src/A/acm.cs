namespace A
{
	/// <summary>
	/// What takes part in a battle (BattleLoginData.login_data); a character is one (atj).
	/// </summary>
	public class acm
	{
		BattleStatus status = new BattleStatus();

		public BattleStatus iaz()
		{
			return status;
		}
	}
}
