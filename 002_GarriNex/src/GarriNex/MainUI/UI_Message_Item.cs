using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One message of the mailbox: its title, the time it is due, and the new mark until it is read.
	/// </summary>
	public class UI_Message_Item : ScrollBoardItem
	{
		public TextLabel txt_title;
		public TextLabel txt_remain_time;
		public MeshSprite icon_new;

		public UserMessageInfo msg;

		public void Setup(UserMessageInfo m)
		{
			msg = m;
			txt_title.SetText(m.title);
			txt_remain_time.SetText(TimeSpanFormat.GetRemainTimeText(m.long_predict_time - UserSession.instance.server_time));
			icon_new.gameObject.SetActive(m.read_state == 0);
		}
	}
}
