namespace A
{
	/// <summary>
	/// The intruder of the stage won last (kzo keeps it).
	/// </summary>
	public sealed partial class GameSession
	{
		private axg intruder = new axg();

		public axg stw()
		{
			return this.intruder;
		}
	}
}
