namespace A
{
	/// <summary>
	/// The screen tip to show when the field goes back to the town (ChangeProcessTip).
	/// </summary>
	public sealed partial class GameSession
	{
		public void SetUIProcessTip(GarriNex.SandBox.UIProcessTip tip)
		{
			ChangeProcessTip(tip);
		}
	}
}
