using ModelData = A.ModelData;
using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	/// <summary>
	/// One member of the guild, as the server sends it; confirmed marks a member the leader has
	/// looked at (kept on the client only).
	/// </summary>
	public class GuildMember : ModelData
	{
		public string account_id;
		public string account_type;
		public string nickname;
		public int grade;
		public bool confirmed;

		public string AccountKey
		{
			get { return string.Format("{0}:{1}", account_id, account_type); }
		}

		public void Parse(JsonDic dic)
		{
			account_id = dic.GetString("account_id");
			account_type = dic.GetString("account_type");
			nickname = dic.GetString("nickname");
			grade = dic.GetInt("grade");
			revision++;
		}

		public void SetConfirm()
		{
			confirmed = true;
		}
	}
}
