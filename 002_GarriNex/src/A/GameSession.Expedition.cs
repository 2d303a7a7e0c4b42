namespace A
{
	/// <summary>
	/// The session's guardians as the expedition reads them (suc(): their owner).
	/// </summary>
	public sealed partial class GameSession
	{
		private BattleGuardians guardian_owner = new BattleGuardians();

		public BattleGuardians suc()
		{
			return this.guardian_owner;
		}
	}
}
