namespace GarriNex.GameLogic
{
	/// <summary>
	/// The user as the session holds it.
	/// </summary>
	public class UserInfo
	{
		StageInfo stage_info = new StageInfo();

		public StageInfo GetStageInfo()
		{
			return stage_info;
		}
	}
}
