namespace A
{
	/// <summary>
	/// The session's guardians as the expedition reads them (suc(): their owner).
	/// </summary>
	public sealed partial class GameSession
	{
		private awd guardian_owner = new awd();

		public awd suc()
		{
			return this.guardian_owner;
		}
	}
}
