using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// One list of in-game friend accounts (friends, recommended, invitations), each an id and
	/// type pair. Pairs that came without their data wait in unloaded_accounts until it is loaded.
	/// </summary>
	public sealed class IngameFriendList
	{
		/// <summary>
		/// Pairs whose data is still to load: account id to account type.
		/// </summary>
		public Dictionary<string, string> unloaded_accounts = new Dictionary<string, string>();

		public List<KeyValuePair<string, string>> accounts = new List<KeyValuePair<string, string>>();

		/// <summary>
		/// The friends' guardians that may assist (their leaders), by "id:type" (GameServerClient.LoadFriendGuardians).
		/// </summary>
		public Dictionary<string, FriendGuardians.FriendGuardian> friend_guardians = new Dictionary<string, FriendGuardians.FriendGuardian>();

		// 팀 선택의 친구 가디언 (UI_SelectDeck_Board_FriendGuardian: GetFriendPVs)
		public Dictionary<string, FriendGuardians.FriendGuardian> GetFriendPVs()
		{
			return this.friend_guardians;
		}

		// 추가
		public void AddAccount(string account_id, string account_type)
		{
			KeyValuePair<string, string> pair = new KeyValuePair<string, string>(account_id, account_type);
			if (this.accounts.Contains(pair) == false)
			{
				this.accounts.Add(pair);
			}
		}

		// 삭제
		public void RemoveAccount(string account_id, string account_type)
		{
			this.accounts.Remove(new KeyValuePair<string, string>(account_id, account_type));
			this.unloaded_accounts.Remove(account_id);
		}

		public void Clear()
		{
			this.accounts.Clear();
			this.unloaded_accounts.Clear();
		}

		/// <summary>
		/// Adds every account of an account_list (account_id, account_type) and marks its data as
		/// still to load.
		/// </summary>
		public void AddAccounts(List<object> account_list)
		{
			foreach (JsonDic account in account_list)
			{
				string account_id = account.GetString("account_id");
				string account_type = account.GetString("account_type");
				this.AddAccount(account_id, account_type);
				this.unloaded_accounts[account_id] = account_type;
			}
		}
	}
}
