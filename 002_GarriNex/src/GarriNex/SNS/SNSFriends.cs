using System.Collections.Generic;

namespace GarriNex.SNS
{
	/// <summary>
	/// The user's SNS friends who play the game, by account id.
	/// </summary>
	public static class SNSFriends
	{
		public static Dictionary<string, SNSFriend> dic_friends_app = new Dictionary<string, SNSFriend>();

		/// <summary>
		/// The friends who installed the game on the user's invitation: nickname by account id
		/// (AccountManager.LoadInviteReward).
		/// </summary>
		public static Dictionary<string, string> dic_friends_install = new Dictionary<string, string>();

		/// <summary>
		/// Null when the account is not one of the user's SNS friends.
		/// </summary>
		public static SNSFriend GetAppFriend(string account_id)
		{
			SNSFriend friend;
			if (account_id == null || dic_friends_app.TryGetValue(account_id, out friend) == false)
			{
				return null;
			}
			return friend;
		}
	}
}
