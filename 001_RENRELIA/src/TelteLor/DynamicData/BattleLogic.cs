namespace TelteLor.DynamicData
{
	/// <summary>
	/// The battle rules' states shared with the server.
	/// </summary>
	public class BattleLogic
	{
		public enum enumRaid : byte
		{
			STATE_CLOSED,
			STATE_OPEN,
		}
	}
}
