using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// A friend as the friend requests gave it (its additional_info): its nickname.
	/// </summary>
	public class FriendUserInfo
	{
		readonly JsonDic info;

		public FriendUserInfo(JsonDic info)
		{
			this.info = info;
		}

		public string GetNickname()
		{
			return info.GetString("nickname");
		}
	}
}
