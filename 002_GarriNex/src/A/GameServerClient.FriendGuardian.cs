using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	public sealed partial class GameServerClient
	{
		/// <summary>
		/// The friends' guardians that may assist: each friend's characters (kept by "id:type" in
		/// friend_store, with the friend's account and name) and its leader guardian, on the friend list
		/// (GetFriends().friend_guardians); a friend without a leader guardian has none there.
		/// </summary>
		public IEnumerator LoadFriendGuardians(JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return SendRequest("load_friend_guardian_list_req", new JsonDic(), response);
			if ("ok" == response.GetString("result"))
			{
				Dictionary<string, FriendGuardians.FriendGuardian> guardians = session.GetFriendLists().GetFriends().friend_guardians;
				guardians.Clear();
				foreach (JsonDic f in response.GetArray("friend_guardians"))
				{
					string account_id = f.GetString("account_id");
					string account_type = f.GetString("account_type");
					friend_store.SetCharacters(f.GetArray("_pc"), account_id, account_type);
					string key = string.Format("{0}:{1}", account_id, account_type);
					foreach (PlayerCharacter pc in friend_store.pcs[key])
					{
						pc.account_id = account_id;
						pc.account_type = account_type;
						pc.user_uid = f.GetInt("user_uid");
						pc.nickname = f.GetString("nickname");
					}
					JsonDic guardian = f.GetDic("guardian");
					if (guardian != null)
					{
						guardians[key] = new FriendGuardians.FriendGuardian(account_id, account_type, guardian);
					}
				}
			}
			result.CopyFrom(response);
		}
	}
}
