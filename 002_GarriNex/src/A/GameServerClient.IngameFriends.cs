using TelteLor;
using GarriNex.SNS;
using GarriNex.SandBox;
using TelteLor.MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace A
{
	public sealed partial class GameServerClient : MonoBehaviour
	{
		/// <summary>
		/// Asks the server for one account and stores it. After the call, result always gets the
		/// full response, whether or not it succeeded.
		/// </summary>
		private IEnumerator LoadIngameFriendOnce(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			yield return kye("load_ingame_friend_once_req", request, response);
			// Any result other than "ok" skips every local update, but the response is still
			// copied into result below.
			if ("ok" == response.GetString("result"))
			{
				List<object> friendList = response.GetArray("friend_list");
				if (friendList == null)
				{
					Debug.LogError("friend_list is null!!");
				}
				foreach (JsonDic friend in friendList)
				{
					JsonDic accountInfo = friend.GetDic("account_info");
					JsonDic additionalInfo = friend.GetDic("additional_info");
					List<object> characters = friend.GetArray("_pc");
					List<object> guardians = friend.GetArray("_guardians");
					string accountId = accountInfo.GetString("account_id");
					string accountType = accountInfo.GetString("account_type");
					int userUid = accountInfo.GetInt("user_uid");
					// Character, guardian and additional data are stored under the id and type
					// from account_info before jse registers the pair.
					kxn.jrh(characters, accountId, accountType);
					kxn.jrh(accountId, accountType, userUid, guardians);
					kxn.jrj(accountId, accountType, additionalInfo);
					GetInstance().GetSession().GetFriendLists().jss().jse(accountId, accountType);
				}
				// Pairs left in jsa are each passed to tbg one at a time, and each call is awaited
				// before the next starts. jsa is cleared only after all of them have run.
				if (GetInstance().GetSession().GetFriendLists().jss().jsa.Count > 0)
				{
					JsonDic pendingResult = new JsonDic();
					foreach (KeyValuePair<string, string> pending in GetInstance().GetSession().GetFriendLists().jss().jsa)
					{
						// One dictionary is reused for every call, so it is emptied first and its
						// contents are never read.
						pendingResult.Clear();
						yield return StartCoroutine(tbg(pending.Key, pending.Value, pendingResult));
					}
					GetInstance().GetSession().GetFriendLists().jss().jsa.Clear();
				}
			}
			// Callers read the server's result code from here, including on failure.
			result.CopyFrom(response);
		}

		private IEnumerator LoadIngameFriendList(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			yield return kye("load_ingame_friend_list_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				GetInstance().GetSession().GetFriendLists().jss().jsc();
				// Unlike the Once variant, the whole account_list goes to jsd instead of being
				// parsed entry by entry here.
				GetInstance().GetSession().GetFriendLists().jss().jsd(response.GetArray("account_list"));
				if (GetInstance().GetSession().GetFriendLists().jss().jsa.Count > 0)
				{
					JsonDic pendingResult = new JsonDic();
					foreach (KeyValuePair<string, string> pending in GetInstance().GetSession().GetFriendLists().jss().jsa)
					{
						pendingResult.Clear();
						yield return StartCoroutine(tbg(pending.Key, pending.Value, pendingResult));
					}
					GetInstance().GetSession().GetFriendLists().jss().jsa.Clear();
				}
			}
			result.CopyFrom(response);
		}

		private IEnumerator GetRecommendFriendListOnce(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			// The request carries the current player's qza value under "level".
			request.Add("level", GetInstance().GetSession().GetCurrentCharacter().qza());
			yield return kye("get_recommend_friend_list_once_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				List<object> friendList = response.GetArray("friend_list");
				if (friendList == null)
				{
					Debug.LogError("friend_list is null!!");
				}
				GetInstance().GetSession().GetFriendLists().jso().jsc();
				foreach (JsonDic friend in friendList)
				{
					JsonDic accountInfo = friend.GetDic("account_info");
					string accountId = accountInfo.GetString("account_id");
					string accountType = accountInfo.GetString("account_type");
					// Accounts that SNSFriends already returns as app friends are skipped, so they
					// are never stored or registered in jso.
					if (SNSFriends.GetAppFriend(accountId) == null)
					{
						JsonDic additionalInfo = friend.GetDic("additional_info");
						List<object> characters = friend.GetArray("_pc");
						List<object> guardians = friend.GetArray("_guardians");
						int userUid = accountInfo.GetInt("user_uid");
						kxn.jrh(characters, accountId, accountType);
						kxn.jrh(accountId, accountType, userUid, guardians);
						kxn.jrj(accountId, accountType, additionalInfo);
						GetInstance().GetSession().GetFriendLists().jso().jse(accountId, accountType);
					}
				}
				if (GetInstance().GetSession().GetFriendLists().jso().jsa.Count > 0)
				{
					GetInstance().GetSession().GetFriendLists().jso().jsa.Clear();
				}
			}
			result.CopyFrom(response);
		}

		private IEnumerator GetRecommendFriendList(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("level", GetInstance().GetSession().GetCurrentCharacter().qza());
			yield return kye("get_recommend_friend_list_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				GetInstance().GetSession().GetFriendLists().jso().jsc();
				GetInstance().GetSession().GetFriendLists().jso().jsd(response.GetArray("account_list"));
				if (GetInstance().GetSession().GetFriendLists().jso().jsa.Count > 0)
				{
					GetInstance().GetSession().GetFriendLists().jso().jsa.Clear();
				}
			}
			result.CopyFrom(response);
		}

		private IEnumerator LoadIngameFriendInvitationListOnce(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			yield return kye("load_ingame_friend_invitation_list_once_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				List<object> friendList = response.GetArray("friend_list");
				if (friendList == null)
				{
					Debug.LogError("friend_list is null!!");
				}
				GetInstance().GetSession().GetFriendLists().jsq().jsc();
				// jsp gets the entry count before the loop. The list variant calls it only after
				// its pending calls finish.
				GetInstance().GetSession().GetFriendLists().jsp(friendList.Count);
				foreach (JsonDic friend in friendList)
				{
					JsonDic accountInfo = friend.GetDic("account_info");
					JsonDic additionalInfo = friend.GetDic("additional_info");
					List<object> characters = friend.GetArray("_pc");
					List<object> guardians = friend.GetArray("_guardians");
					string accountId = accountInfo.GetString("account_id");
					string accountType = accountInfo.GetString("account_type");
					int userUid = accountInfo.GetInt("user_uid");
					kxn.jrh(characters, accountId, accountType);
					kxn.jrh(accountId, accountType, userUid, guardians);
					kxn.jrj(accountId, accountType, additionalInfo);
					GetInstance().GetSession().GetFriendLists().jsq().jse(accountId, accountType);
				}
				if (GetInstance().GetSession().GetFriendLists().jsq().jsa.Count > 0)
				{
					JsonDic pendingResult = new JsonDic();
					foreach (KeyValuePair<string, string> pending in GetInstance().GetSession().GetFriendLists().jsq().jsa)
					{
						pendingResult.Clear();
						// Invitations use tbf per pending pair, then tbc once with an emptied
						// dictionary after jsa is cleared.
						yield return StartCoroutine(tbf(pending.Key, pending.Value, pendingResult));
					}
					GetInstance().GetSession().GetFriendLists().jsq().jsa.Clear();
					pendingResult.Clear();
					yield return StartCoroutine(tbc(pendingResult));
				}
			}
			result.CopyFrom(response);
		}

		private IEnumerator LoadIngameFriendInvitationList(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			yield return kye("load_ingame_friend_invitation_list_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				GetInstance().GetSession().GetFriendLists().jsq().jsc();
				GetInstance().GetSession().GetFriendLists().jsq().jsd(response.GetArray("account_list"));
				if (GetInstance().GetSession().GetFriendLists().jsq().jsa.Count > 0)
				{
					JsonDic pendingResult = new JsonDic();
					foreach (KeyValuePair<string, string> pending in GetInstance().GetSession().GetFriendLists().jsq().jsa)
					{
						pendingResult.Clear();
						yield return StartCoroutine(tbf(pending.Key, pending.Value, pendingResult));
					}
					GetInstance().GetSession().GetFriendLists().jsq().jsa.Clear();
					pendingResult.Clear();
					yield return StartCoroutine(tbc(pendingResult));
				}
				// This runs even when no pairs were pending.
				GetInstance().GetSession().GetFriendLists().jsp(response.GetArray("account_list").Count);
			}
			result.CopyFrom(response);
		}

		private IEnumerator InviteIngameFriend(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			yield return kye("invite_ingame_friend_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				// On success the pair is registered in jsr, and jso's jsf is called with the same
				// id and type.
				GetInstance().GetSession().GetFriendLists().jsr().jse(friendAccountId, friendAccountType);
				GetInstance().GetSession().GetFriendLists().jso().jsf(friendAccountId, friendAccountType);
				if (GetInstance().GetSession().GetFriendLists().jsr().jsa.Count > 0)
				{
					// This branch only logs and changes no state.
					Debug.Log("Ignore State!!");
				}
			}
			result.CopyFrom(response);
		}

		private IEnumerator AcceptIngameFriendInvitation(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			yield return kye("accept_ingame_friend_invitation_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				// Accepting calls jsf on the invitation store and then registers the pair in jss,
				// in that order.
				GetInstance().GetSession().GetFriendLists().jsq().jsf(friendAccountId, friendAccountType);
				GetInstance().GetSession().GetFriendLists().jss().jse(friendAccountId, friendAccountType);
				if (GetInstance().GetSession().GetFriendLists().jss().jsa.Count > 0)
				{
					Debug.Log("Ignore State!!");
				}
			}
			result.CopyFrom(response);
		}

		private IEnumerator RejectIngameFriendInvitation(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			yield return kye("reject_ingame_friend_invitation_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				GetInstance().GetSession().GetFriendLists().jsq().jsf(friendAccountId, friendAccountType);
			}
			result.CopyFrom(response);
		}

		private IEnumerator DeleteIngameFriend(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			yield return kye("delete_ingame_friend_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				GetInstance().GetSession().GetFriendLists().jss().jsf(friendAccountId, friendAccountType);
			}
			result.CopyFrom(response);
		}

		private IEnumerator SendEnergyToIngameFriend(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			// With no current character, no request is sent and result is left unwritten.
			PlayerCharacter character = session.GetCurrentCharacter();
			if (character == null)
			{
				Debug.Log("send_energy_to_ingame_friend_req : cur character is null");
			}
			else
			{
				request.Add("name", character.qza());
				request.Add("friend_account_id", friendAccountId);
				request.Add("friend_account_type", friendAccountType);
				yield return kye("send_energy_to_ingame_friend_req", request, response);
				if ("ok" == response.GetString("result"))
				{
					// The key joins id and type with a colon. For example, "abc" and "x" give
					// "abc:x".
					string friendKey = string.Format("{0}:{1}", friendAccountId, friendAccountType);
					PlayerCharacter friend = kxn.ssr(friendKey);
					friend.qzb(false);
					// DateTime.Parse throws on text it cannot read as a date. That ends the
					// coroutine before achievements are applied and before result is copied.
					friend.qzb(DateTime.Parse(response.GetString("last_energy_sent_time")));
					session.kdd(response.GetArray("_user_achievement"));
					// Sub train quest data is applied only when the "sub_quest_v2" patch is
					// active.
					if (VersionConfig.IsPatchApplied("sub_quest_v2"))
					{
						session.sut().sml(response.GetArray("_user_sub_train_quest"));
					}
				}
				result.CopyFrom(response);
			}
		}
	}
}
