using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The answer of a HanoiPhase.SendReq request, read into the game data.
	/// </summary>
	public abstract class GA_Response
	{
		public abstract void Apply(JsonDic result, GD_GAME_DATA game_data);
	}
}
