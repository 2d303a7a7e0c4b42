using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One guild of a list: its name and member count; mark_request shows on the guild the user
	/// asked to join.
	/// </summary>
	public class UI_GuildListBoard_Item : ScrollBoardItem
	{
		public TextLabel txt_name;
		public TextLabel txt_member_count;
		public MeshSprite mark_request;

		public Guild guild;

		/// <summary>
		/// Empty: no guild.
		/// </summary>
		public void Init()
		{
			guild = null;
			txt_name.SetText(string.Empty);
			txt_member_count.SetText(string.Empty);
			SetRequest(false);
		}

		public void Setup(Guild g)
		{
			guild = g;
			txt_name.SetText(g.name);
			System.Collections.Generic.List<GuildMember> members;
			txt_member_count.SetText(g.GetGuildMembers(out members).ToString());
		}

		public void SetRequest(bool requested)
		{
			mark_request.gameObject.SetActive(requested);
		}
	}
}
