using A;

namespace GarriNex
{
	/// <summary>
	/// The friends as the team pick's friend board reads them: a friend's character and its
	/// guardian that may assist, by the friend's "id:type" (GameServerClient.LoadFriendGuardians loads them).
	/// </summary>
	public class UserManager
	{
		static UserManager _instance = new UserManager();

		public static UserManager Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// The friend's first character; null when none is loaded.
		/// </summary>
		public PlayerCharacter GetFriend(string key)
		{
			return GameServerClient.GetInstance().friend_store.GetFirstCharacter(key);
		}

		/// <summary>
		/// The friend's guardian that may assist; null when the friend has none.
		/// </summary>
		public FriendGuardians.FriendGuardian GetFriendGuardian(string key)
		{
			FriendGuardians.FriendGuardian guardian;
			GameServerClient.GetInstance().GetSession().GetFriendModule().GetFriendInfo().GetFriendPVs().TryGetValue(key, out guardian);
			return guardian;
		}
	}
}
