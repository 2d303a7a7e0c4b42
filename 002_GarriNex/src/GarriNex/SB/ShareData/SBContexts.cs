namespace GarriNex.SB.ShareData
{
	/// <summary>
	/// The sandbox's contexts: the over-power guardian vote's (the session's, GameData's checker).
	/// </summary>
	public class SBContexts
	{
		public GarriNex.SandBox.OverPowerGuardianContext GetOpGuardianContext()
		{
			return GameData.Instance.GetOPChecker();
		}
	}
}
