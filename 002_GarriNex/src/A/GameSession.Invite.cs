using GarriNex;

namespace A
{
	/// <summary>
	/// The session's friend invitation rewards taken (AccountManager.GetInvitationRewarded).
	/// </summary>
	public sealed partial class GameSession
	{
		public InviteRewardedInfo invite_rewarded = new InviteRewardedInfo();
	}
}
