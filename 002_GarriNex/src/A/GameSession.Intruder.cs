namespace A
{
	/// <summary>
	/// The intruder of the stage won last (StageBattleWon keeps it).
	/// </summary>
	public sealed partial class GameSession
	{
		private StageIntruder intruder = new StageIntruder();

		public StageIntruder GetStageIntruder()
		{
			return this.intruder;
		}
	}
}
