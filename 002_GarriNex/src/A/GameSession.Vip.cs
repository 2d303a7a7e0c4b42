namespace A
{
	/// <summary>
	/// The session's VIP record as the VIP screens read it (premium_club).
	/// </summary>
	public sealed partial class GameSession
	{
		public GarriNex.ani_premium_club premium_club
		{
			get { return new GarriNex.ani_premium_club(this.vip); }
		}
	}
}
