using A;

namespace GarriNex
{
	/// <summary>
	/// Where a friend's guardian is taken for the user (the team pick's friend board): out on one
	/// of the user's expedition missions (GuardianExpedition.FriendGuardianOnMission, canBeUse once it is back), by the guardian's
	/// friend or by the friend's character; null when it is not out.
	/// </summary>
	public class GuardianCustomManager
	{
		static GuardianCustomManager _instance = new GuardianCustomManager();

		public static GuardianCustomManager Instance
		{
			get { return _instance; }
		}

		public GuardianExpedition.FriendGuardianOnMission GetGuardianCustom(FriendGuardians.FriendGuardian guardian)
		{
			return GameServerClient.GetInstance().GetSession().GetExpedition().FindFriendGuardianOnMission(guardian.account_id, guardian.account_type);
		}

		public GuardianExpedition.FriendGuardianOnMission GetNPCGuardianCustom(PlayerCharacter pc)
		{
			return GameServerClient.GetInstance().GetSession().GetExpedition().FindFriendGuardianOnMission(pc.account_id, pc.GetAccountType());
		}
	}
}
