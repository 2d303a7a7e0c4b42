using A;

namespace GarriNex
{
	/// <summary>
	/// Where a friend's guardian is taken for the user (the team pick's friend board): out on one
	/// of the user's expedition missions (GuardianExpedition.avy, canBeUse once it is back), by the guardian's
	/// friend or by the friend's character; null when it is not out.
	/// </summary>
	public class GuardianCustomManager
	{
		static GuardianCustomManager _instance = new GuardianCustomManager();

		public static GuardianCustomManager Instance
		{
			get { return _instance; }
		}

		public GuardianExpedition.avy GetGuardianCustom(FriendGuardians.FriendGuardian guardian)
		{
			return GameServerClient.GetInstance().GetSession().GetExpedition().rvr(guardian.account_id, guardian.account_type);
		}

		public GuardianExpedition.avy GetNPCGuardianCustom(PlayerCharacter pc)
		{
			return GameServerClient.GetInstance().GetSession().GetExpedition().rvr(pc.account_id, pc.qze());
		}
	}
}
