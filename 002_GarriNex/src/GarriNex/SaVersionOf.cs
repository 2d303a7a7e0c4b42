namespace GarriNex
{
	/// <summary>
	/// The signed-in user's data (my_data: the session of the game server client).
	/// </summary>
	public class SaVersionOf
	{
		public A.GameSession my_data
		{
			get { return A.GameServerClient.GetInstance().GetSession(); }
		}
	}
}
