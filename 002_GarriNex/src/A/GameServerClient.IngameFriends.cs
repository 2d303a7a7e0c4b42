/*
 * Handles the in-game friend requests: loading friends, recommendations and invitations, sending,
 * accepting and rejecting invitations, deleting a friend and sending energy. Each coroutine fills
 * a local request, waits on SendRequest for a local response, and changes the session's friend
 * lists and friend_store only when "result" is "ok". It then copies the response into the caller's
 * result dictionary. The "Once" variants store each entry's characters, guardians and additional
 * info in friend_store and then register the pair, while the plain variants hand the whole
 * account_list to AddAccounts. After registering, the pairs a list leaves in unloaded_accounts are
 * either loaded one at a time by nested coroutines and then cleared, or only cleared or logged.
 */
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
		/// The friend id and type are only sent to the server, while the pairs stored locally come
		/// from each returned entry's account_info. The friends list is not cleared first, so the
		/// returned accounts are added to the ones already registered.
		/// </summary>
		private IEnumerator LoadIngameFriendOnce(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			// The response is read only after this yield, so every later step sees the server's
			// answer.
			yield return SendRequest("load_ingame_friend_once_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				List<object> friendList = response.GetArray("friend_list");
				if (friendList == null)
				{
					Debug.LogError("friend_list is null!!");
				}
				// Each entry is cast to JsonDic, and account_info supplies the id, type and user
				// uid used to store it. For example, id "u1" and type "t" are written to
				// friend_store and then registered as the pair ("u1", "t").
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
					// from account_info before AddAccount registers the pair.
					friend_store.SetCharacters(characters, accountId, accountType);
					friend_store.SetGuardians(accountId, accountType, userUid, guardians);
					friend_store.SetAdditionalInfo(accountId, accountType, additionalInfo);
					GetInstance().GetSession().GetFriendLists().GetFriends().AddAccount(accountId, accountType);
				}
				// Pairs left in unloaded_accounts are each passed to LoadFriendCharacters one at a time, and each call is awaited
				// before the next starts. unloaded_accounts is cleared only after all of them have run.
				if (GetInstance().GetSession().GetFriendLists().GetFriends().unloaded_accounts.Count > 0)
				{
					// One dictionary is reused for all pending calls and cleared before each one,
					// so every LoadFriendCharacters call starts empty and its answer is dropped.
					JsonDic pendingResult = new JsonDic();
					foreach (KeyValuePair<string, string> pending in GetInstance().GetSession().GetFriendLists().GetFriends().unloaded_accounts)
					{
						pendingResult.Clear();
						yield return StartCoroutine(LoadFriendCharacters(pending.Key, pending.Value, pendingResult));
					}
					GetInstance().GetSession().GetFriendLists().GetFriends().unloaded_accounts.Clear();
				}
			}
			// The response is copied even when "result" is not "ok", so the caller can read the
			// failure result from its own dictionary.
			result.CopyFrom(response);
		}

		/// <summary>
		/// The list variant sends an empty request and takes its accounts from account_list instead
		/// of friend_list.
		/// </summary>
		private IEnumerator LoadIngameFriendList(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			yield return SendRequest("load_ingame_friend_list_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				// Clearing first makes the friends list hold only this response's accounts,
				// whereas the Once variant adds to whatever was already registered.
				GetInstance().GetSession().GetFriendLists().GetFriends().Clear();
				// Unlike the Once variant, the whole account_list goes to AddAccounts instead of being
				// parsed entry by entry here.
				GetInstance().GetSession().GetFriendLists().GetFriends().AddAccounts(response.GetArray("account_list"));
				if (GetInstance().GetSession().GetFriendLists().GetFriends().unloaded_accounts.Count > 0)
				{
					JsonDic pendingResult = new JsonDic();
					foreach (KeyValuePair<string, string> pending in GetInstance().GetSession().GetFriendLists().GetFriends().unloaded_accounts)
					{
						pendingResult.Clear();
						yield return StartCoroutine(LoadFriendCharacters(pending.Key, pending.Value, pendingResult));
					}
					GetInstance().GetSession().GetFriendLists().GetFriends().unloaded_accounts.Clear();
				}
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// Fills the recommended list with the server's suggestions for the current character's
		/// level, storing each entry's data in friend_store.
		/// </summary>
		private IEnumerator GetRecommendFriendListOnce(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			// The request carries the current player's GetLevel value under "level".
			request.Add("level", GetInstance().GetSession().GetCurrentCharacter().GetLevel());
			yield return SendRequest("get_recommend_friend_list_once_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				List<object> friendList = response.GetArray("friend_list");
				if (friendList == null)
				{
					Debug.LogError("friend_list is null!!");
				}
				// The recommended list is cleared before the loop, so it holds only this
				// response's accounts that passed the app-friend check.
				GetInstance().GetSession().GetFriendLists().GetRecommended().Clear();
				foreach (JsonDic friend in friendList)
				{
					JsonDic accountInfo = friend.GetDic("account_info");
					string accountId = accountInfo.GetString("account_id");
					string accountType = accountInfo.GetString("account_type");
					// Accounts that SNSFriends already returns as app friends are skipped, so they
					// are never stored or registered in GetRecommended.
					if (SNSFriends.GetAppFriend(accountId) == null)
					{
						JsonDic additionalInfo = friend.GetDic("additional_info");
						List<object> characters = friend.GetArray("_pc");
						List<object> guardians = friend.GetArray("_guardians");
						int userUid = accountInfo.GetInt("user_uid");
						friend_store.SetCharacters(characters, accountId, accountType);
						friend_store.SetGuardians(accountId, accountType, userUid, guardians);
						friend_store.SetAdditionalInfo(accountId, accountType, additionalInfo);
						GetInstance().GetSession().GetFriendLists().GetRecommended().AddAccount(accountId, accountType);
					}
				}
				// Pending recommended pairs are cleared without any LoadFriendCharacters call, so
				// they stay without the per-pair loading that friends get.
				if (GetInstance().GetSession().GetFriendLists().GetRecommended().unloaded_accounts.Count > 0)
				{
					GetInstance().GetSession().GetFriendLists().GetRecommended().unloaded_accounts.Clear();
				}
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// Sends the same level field as the Once variant but passes account_list to AddAccounts.
		/// No per-entry data is written to friend_store here.
		/// </summary>
		private IEnumerator GetRecommendFriendList(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("level", GetInstance().GetSession().GetCurrentCharacter().GetLevel());
			yield return SendRequest("get_recommend_friend_list_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				GetInstance().GetSession().GetFriendLists().GetRecommended().Clear();
				GetInstance().GetSession().GetFriendLists().GetRecommended().AddAccounts(response.GetArray("account_list"));
				// Any pairs AddAccounts marks as unloaded are dropped unloaded, and no further
				// request is made for them.
				if (GetInstance().GetSession().GetFriendLists().GetRecommended().unloaded_accounts.Count > 0)
				{
					GetInstance().GetSession().GetFriendLists().GetRecommended().unloaded_accounts.Clear();
				}
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// Replaces the received-invitations list with the server's friend_list, storing each
		/// entry's data before registering it.
		/// </summary>
		private IEnumerator LoadIngameFriendInvitationListOnce(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			yield return SendRequest("load_ingame_friend_invitation_list_once_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				List<object> friendList = response.GetArray("friend_list");
				if (friendList == null)
				{
					Debug.LogError("friend_list is null!!");
				}
				GetInstance().GetSession().GetFriendLists().GetInvitations().Clear();
				// SetInvitationCount gets the entry count before the loop. The list variant calls it only after
				// its pending calls finish.
				GetInstance().GetSession().GetFriendLists().SetInvitationCount(friendList.Count);
				foreach (JsonDic friend in friendList)
				{
					JsonDic accountInfo = friend.GetDic("account_info");
					JsonDic additionalInfo = friend.GetDic("additional_info");
					List<object> characters = friend.GetArray("_pc");
					List<object> guardians = friend.GetArray("_guardians");
					string accountId = accountInfo.GetString("account_id");
					string accountType = accountInfo.GetString("account_type");
					int userUid = accountInfo.GetInt("user_uid");
					friend_store.SetCharacters(characters, accountId, accountType);
					friend_store.SetGuardians(accountId, accountType, userUid, guardians);
					friend_store.SetAdditionalInfo(accountId, accountType, additionalInfo);
					GetInstance().GetSession().GetFriendLists().GetInvitations().AddAccount(accountId, accountType);
				}
				// Loading pending pairs and the dormancy call happen only when something is
				// pending, so an invitation list with no unloaded pairs makes no further request.
				if (GetInstance().GetSession().GetFriendLists().GetInvitations().unloaded_accounts.Count > 0)
				{
					JsonDic pendingResult = new JsonDic();
					foreach (KeyValuePair<string, string> pending in GetInstance().GetSession().GetFriendLists().GetInvitations().unloaded_accounts)
					{
						pendingResult.Clear();
						// Invitations use LoadFriendLeaderGuardian per pending pair, then LoadDormancyFriendInvitations once with an emptied
						// dictionary after unloaded_accounts is cleared.
						yield return StartCoroutine(LoadFriendLeaderGuardian(pending.Key, pending.Value, pendingResult));
					}
					GetInstance().GetSession().GetFriendLists().GetInvitations().unloaded_accounts.Clear();
					pendingResult.Clear();
					yield return StartCoroutine(LoadDormancyFriendInvitations(pendingResult));
				}
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// Fills the invitations list from account_list, loads the leader guardian of each pending
		/// pair and then runs the dormancy load once, like the Once variant.
		/// </summary>
		private IEnumerator LoadIngameFriendInvitationList(JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			yield return SendRequest("load_ingame_friend_invitation_list_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				GetInstance().GetSession().GetFriendLists().GetInvitations().Clear();
				GetInstance().GetSession().GetFriendLists().GetInvitations().AddAccounts(response.GetArray("account_list"));
				if (GetInstance().GetSession().GetFriendLists().GetInvitations().unloaded_accounts.Count > 0)
				{
					JsonDic pendingResult = new JsonDic();
					foreach (KeyValuePair<string, string> pending in GetInstance().GetSession().GetFriendLists().GetInvitations().unloaded_accounts)
					{
						pendingResult.Clear();
						yield return StartCoroutine(LoadFriendLeaderGuardian(pending.Key, pending.Value, pendingResult));
					}
					GetInstance().GetSession().GetFriendLists().GetInvitations().unloaded_accounts.Clear();
					pendingResult.Clear();
					yield return StartCoroutine(LoadDormancyFriendInvitations(pendingResult));
				}
				// The count is the length of account_list in this response, read again after the
				// pending loads have finished.
				GetInstance().GetSession().GetFriendLists().SetInvitationCount(response.GetArray("account_list").Count);
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// Sends an invitation to the given account and, on "ok", moves the pair from the
		/// recommended list into the sent-invitations list.
		/// </summary>
		private IEnumerator InviteIngameFriend(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			yield return SendRequest("invite_ingame_friend_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				// On success the pair is registered in GetSentInvitations, and GetRecommended's RemoveAccount is called with the same
				// id and type.
				GetInstance().GetSession().GetFriendLists().GetSentInvitations().AddAccount(friendAccountId, friendAccountType);
				GetInstance().GetSession().GetFriendLists().GetRecommended().RemoveAccount(friendAccountId, friendAccountType);
				// Pending pairs in the sent-invitations list are only logged here; they are
				// neither loaded nor cleared.
				if (GetInstance().GetSession().GetFriendLists().GetSentInvitations().unloaded_accounts.Count > 0)
				{
					Debug.Log("Ignore State!!");
				}
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// On "ok" the accepted account becomes a friend locally without reloading the friend list
		/// from the server.
		/// </summary>
		private IEnumerator AcceptIngameFriendInvitation(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			yield return SendRequest("accept_ingame_friend_invitation_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				// Accepting calls RemoveAccount on the invitation store and then registers the pair in GetFriends,
				// in that order.
				GetInstance().GetSession().GetFriendLists().GetInvitations().RemoveAccount(friendAccountId, friendAccountType);
				GetInstance().GetSession().GetFriendLists().GetFriends().AddAccount(friendAccountId, friendAccountType);
				// As with sent invitations, pending friend pairs are only logged, so they stay in
				// unloaded_accounts until a later load runs through them.
				if (GetInstance().GetSession().GetFriendLists().GetFriends().unloaded_accounts.Count > 0)
				{
					Debug.Log("Ignore State!!");
				}
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// A rejection touches only the received-invitations list; the friends and recommended
		/// lists keep their contents.
		/// </summary>
		private IEnumerator RejectIngameFriendInvitation(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			yield return SendRequest("reject_ingame_friend_invitation_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				GetInstance().GetSession().GetFriendLists().GetInvitations().RemoveAccount(friendAccountId, friendAccountType);
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// Only the friends list is updated here on "ok"; this method does not touch friend_store.
		/// </summary>
		private IEnumerator DeleteIngameFriend(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			request.Add("friend_account_id", friendAccountId);
			request.Add("friend_account_type", friendAccountType);
			yield return SendRequest("delete_ingame_friend_req", request, response);
			if ("ok" == response.GetString("result"))
			{
				GetInstance().GetSession().GetFriendLists().GetFriends().RemoveAccount(friendAccountId, friendAccountType);
			}
			result.CopyFrom(response);
		}

		/// <summary>
		/// Sends energy to one friend and, on "ok", marks that friend's stored character as already
		/// sent to.
		/// </summary>
		private IEnumerator SendEnergyToIngameFriend(string friendAccountId, string friendAccountType, JsonDic result)
		{
			JsonDic request = new JsonDic();
			JsonDic response = new JsonDic();
			PlayerCharacter character = session.GetCurrentCharacter();
			// With no current character the request is never sent and nothing is copied into
			// result, so the caller's dictionary stays as it was passed in.
			if (character == null)
			{
				Debug.Log("send_energy_to_ingame_friend_req : cur character is null");
			}
			else
			{
				request.Add("name", character.GetLevel());
				request.Add("friend_account_id", friendAccountId);
				request.Add("friend_account_type", friendAccountType);
				yield return SendRequest("send_energy_to_ingame_friend_req", request, response);
				if ("ok" == response.GetString("result"))
				{
					// friend_store keys characters by "id:type", for example "u1:t" for id "u1"
					// and type "t".
					string friendKey = string.Format("{0}:{1}", friendAccountId, friendAccountType);
					PlayerCharacter friend = friend_store.GetFirstCharacter(friendKey);
					// Only the first stored character of the friend is updated, and its last-sent
					// time comes from the server's "last_energy_sent_time".
					friend.SetEnergySendable(false);
					friend.SetLastEnergySentTime(DateTime.Parse(response.GetString("last_energy_sent_time")));
					session.UpdateAchievements(response.GetArray("_user_achievement"));
					// Train quests in the response are parsed only when the "sub_quest_v2" patch
					// is applied; otherwise that part of the response is ignored.
					if (VersionConfig.IsPatchApplied("sub_quest_v2"))
					{
						session.GetSubQuestTrain().ParseTrainQuests(response.GetArray("_user_sub_train_quest"));
					}
				}
				// The copy happens inside the else branch, so it runs for both "ok" and failed
				// answers but only when a request was actually sent.
				result.CopyFrom(response);
			}
		}
	}
}
