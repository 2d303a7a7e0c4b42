namespace A
{
	/// <summary>
	/// The session's guardians as the expedition reads them (GetBattleGuardians(): their owner).
	/// </summary>
	public sealed partial class GameSession
	{
		private BattleGuardians guardian_owner = new BattleGuardians();

		public BattleGuardians GetBattleGuardians()
		{
			return this.guardian_owner;
		}
	}
}
