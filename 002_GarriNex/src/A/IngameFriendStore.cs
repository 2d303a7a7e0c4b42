/*
 * Holds data loaded for other accounts, each dictionary keyed by the "id:type" string Key builds.
 * SetCharacters loads characters whole and replaces the account's list. Equipment and skills are
 * set per character through FindPC, which adds an empty character when the account or uid is not
 * loaded yet, so those calls may come before the characters.
 */
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// Other accounts' data as the friend requests load it (GameServerClient.friend_store), keyed by "id:type".
	/// </summary>
	public sealed class IngameFriendStore
	{
		public Dictionary<string, List<PlayerCharacter>> pcs = new Dictionary<string, List<PlayerCharacter>>();
		public Dictionary<string, int> user_uids = new Dictionary<string, int>();
		public Dictionary<string, List<object>> guardians = new Dictionary<string, List<object>>();
		public Dictionary<string, JsonDic> additional_info = new Dictionary<string, JsonDic>();

		/// <summary>
		/// For example, "abc" and "google" give "abc:google"; GetFirstCharacter takes a key in this
		/// form, so callers must build it the same way.
		/// </summary>
		private static string Key(string account_id, string account_type)
		{
			return string.Format("{0}:{1}", account_id, account_type);
		}

		// 친구 캐릭터
		public void SetCharacters(List<object> pc_list, string account_id, string account_type)
		{
			List<PlayerCharacter> list = new List<PlayerCharacter>();
			foreach (JsonDic pc in pc_list)
			{
				list.Add(new PlayerCharacter(pc));
			}
			// Replaces any earlier list for the account, so equipment and skills set on its
			// earlier characters drop out of the store.
			this.pcs[Key(account_id, account_type)] = list;
		}

		// 친구 가디언
		public void SetGuardians(string account_id, string account_type, int user_uid, List<object> guardian_list)
		{
			// Both dictionaries are written together, so any account passed here has an entry in
			// each.
			this.user_uids[Key(account_id, account_type)] = user_uid;
			this.guardians[Key(account_id, account_type)] = guardian_list;
		}

		// 친구 캐릭터 장비
		public void SetCharacterEquipment(string account_id, string account_type, int pc_uid, List<object> equip_slots, List<object> items)
		{
			PlayerCharacter pc = this.FindPC(account_id, account_type, pc_uid);
			pc.equip_slots = equip_slots;
			pc.items = items;
		}

		public void SetAdditionalInfo(string account_id, string account_type, JsonDic additional_info)
		{
			this.additional_info[Key(account_id, account_type)] = additional_info;
		}

		// 친구 캐릭터 스킬
		public void SetCharacterSkills(string account_id, string account_type, int pc_uid, List<object> skill_active, List<object> skill_selected)
		{
			PlayerCharacter pc = this.FindPC(account_id, account_type, pc_uid);
			pc.skill_active = skill_active;
			pc.skill_selected = skill_selected;
		}

		/// <summary>
		/// The friend's first character, by "id:type"; null when none is loaded.
		/// </summary>
		public PlayerCharacter GetFirstCharacter(string key)
		{
			List<PlayerCharacter> list;
			// A missing key and an empty list both give null; otherwise the first character in
			// load order.
			if (this.pcs.TryGetValue(key, out list) == false || list.Count == 0)
			{
				return null;
			}
			return list[0];
		}

		/// <summary>
		/// The friend's character of that uid, added when it is not loaded yet.
		/// </summary>
		private PlayerCharacter FindPC(string account_id, string account_type, int pc_uid)
		{
			List<PlayerCharacter> list;
			if (this.pcs.TryGetValue(Key(account_id, account_type), out list) == false)
			{
				list = new List<PlayerCharacter>();
				this.pcs[Key(account_id, account_type)] = list;
			}
			// Matches on pc_uid only; a character made here has only pc_uid set until a later
			// SetCharacters replaces the list.
			PlayerCharacter pc = list.Find(x => x.pc_uid == pc_uid);
			if (pc == null)
			{
				pc = new PlayerCharacter();
				pc.pc_uid = pc_uid;
				list.Add(pc);
			}
			return pc;
		}
	}
}
