using FriendUserInfo = A.atj;

namespace GarriNex
{
	/// <summary>
	/// The friends' data the friend requests loaded (ahb.kxn), by the friend's account id: the
	/// friend's character (FriendUserInfo), whose nickname names the friend.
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
			foreach (string key in A.ahb.kxx().kxn.pcs.Keys)
			{
				if (key.StartsWith(account_id + ":"))
					return A.ahb.kxx().kxn.ssr(key);
			}
			return null;
		}
	}
}
