namespace A
{
	/// <summary>
	/// The intruder of the stage won last (kzo keeps it).
	/// </summary>
	public sealed partial class GameSession
	{
		private StageIntruder intruder = new StageIntruder();

		public StageIntruder stw()
		{
			return this.intruder;
		}
	}
}
