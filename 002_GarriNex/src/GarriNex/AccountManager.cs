using System.Collections;
using TelteLor.MiniJSON;
using GarriNex.SNS;

namespace GarriNex
{
	/// <summary>
	/// The account's side of the server client (A.GameServerClient) as the friend screens name it: the friend
	/// invitation rewards, over the session's record (A.GameSession.invite_rewarded).
	/// </summary>
	public class AccountManager
	{
		private static AccountManager _instance;

		public static AccountManager GetInstance()
		{
			if (_instance == null)
				_instance = new AccountManager();
			return _instance;
		}

		public InviteRewardedInfo GetInvitationRewarded()
		{
			return A.GameServerClient.GetInstance().GetSession().invite_rewarded;
		}

		/// <summary>
		/// The friends who came in on the user's invitation (SNSFriends.dic_friends_install) and the
		/// rewards taken.
		/// </summary>
		public IEnumerator LoadInviteReward(JsonDic result)
		{
			yield return A.GameServerClient.GetInstance().SendRequest("load_friend_invite_reward_req", new JsonDic(), result);
			if (result.GetString("result") == "ok")
				Apply(result);
		}

		public IEnumerator ClaimInviteReward(int invite_count, JsonDic result)
		{
			JsonDic send = new JsonDic();
			send.Add("invite_count", invite_count);
			yield return A.GameServerClient.GetInstance().SendRequest("claim_friend_invite_reward_req", send, result);
			if (result.GetString("result") == "ok")
			{
				A.GameServerClient.GetInstance().GetSession().SetUserGame(result.GetDic("_user_game"));
				Apply(result);
			}
		}

		void Apply(JsonDic result)
		{
			SNSFriends.dic_friends_install.Clear();
			foreach (object o in result.GetArray("invited_list"))
			{
				JsonDic friend = (JsonDic)o;
				SNSFriends.dic_friends_install[friend.GetString("account_id")] = friend.GetString("name");
			}
			GetInvitationRewarded().Set(result.GetArray("rewarded_list"));
		}
	}
}
