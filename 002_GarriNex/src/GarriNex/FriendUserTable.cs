namespace GarriNex
{
	/// <summary>
	/// The friends the friend requests loaded (GameServerClient.friend_store), by the friend's account id.
	/// </summary>
	public class FriendUserTable
	{
		static FriendUserTable _instance = new FriendUserTable();

		public static FriendUserTable instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Null when no friend of that account is loaded.
		/// </summary>
		public FriendUserInfo GetTableData(string account_id)
		{
			foreach (var pair in A.GameServerClient.GetInstance().friend_store.additional_info)
			{
				if (pair.Key.StartsWith(account_id + ":"))
					return new FriendUserInfo(pair.Value);
			}
			return null;
		}
	}
}
