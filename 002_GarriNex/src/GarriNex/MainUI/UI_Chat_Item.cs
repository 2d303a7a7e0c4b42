using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One line of the chat: the speaker's name (none for a notice) and the text, with who spoke
	/// and what the line links to (a guardian, or extra info such as an item).
	/// </summary>
	public class UI_Chat_Item : ScrollBoardItem
	{
		public TextLabel txt_name;
		public TextLabel txt_message;

		public int char_class;
		public byte pvp_rank;
		public int league_ref_id;
		public int guardian_ref_id;
		public string account_id;
		public string account_type;

		public string extra_id;
		public string extra_type;
		public int extra_ref;

		public void Setup(string text, string user_name, int char_class, byte pvp_rank, int league_ref_id, int guardian_ref_id, string account_id, string account_type)
		{
			this.char_class = char_class;
			this.pvp_rank = pvp_rank;
			this.league_ref_id = league_ref_id;
			this.guardian_ref_id = guardian_ref_id;
			this.account_id = account_id;
			this.account_type = account_type;
			extra_id = string.Empty;
			extra_type = string.Empty;
			extra_ref = 0;

			txt_name.gameObject.SetActive(!string.IsNullOrEmpty(user_name));
			txt_name.SetText(user_name);
			txt_message.SetText(text);
		}

		public void AddExtraInfo(string id, string type, int ref_id)
		{
			extra_id = id;
			extra_type = type;
			extra_ref = ref_id;
		}
	}
}
