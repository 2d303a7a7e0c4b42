using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One user in a friend list: the character's name, class and level.
	/// </summary>
	public class UI_FriendInfo_Item : ScrollBoardItem
	{
		/// <summary>
		/// A user as a search finds it: the account and its main character.
		/// </summary>
		public class SemmyCharData
		{
			public string account_id;
			public string account_type;
			public System.DateTime last_login;
			public string char_name;
			public int char_class;
			public int char_level;
		}

		public TextLabel txt_name;
		public TextLabel txt_level;

		public SemmyCharData data;

		public void Setup(SemmyCharData d)
		{
			data = d;
			txt_name.SetText(d.char_name);
			txt_level.SetText(MultiLangTable.GetString("GUARDIAN_DESC_ICON_LEVEL", d.char_level.ToString()));
		}
	}
}
