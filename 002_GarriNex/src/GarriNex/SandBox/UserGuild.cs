using ModelData = A.ModelData;
using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The user's standing with a guild: myState 0 is none; join_state 1 joined, else a request
	/// waits; grade is the user's grade in it.
	/// </summary>
	public class UserGuild : ModelData
	{
		public int guild_uid;
		public int myState;
		public int join_state;
		public int grade;

		public void Parse(JsonDic dic)
		{
			guild_uid = dic.GetInt("guild_uid");
			myState = dic.GetInt("state");
			join_state = dic.GetInt("join_state");
			grade = dic.GetInt("grade");
			revision++;
		}

		/// <summary>
		/// Takes the uid of the loaded guild.
		/// </summary>
		public void SetGuildUID()
		{
			guild_uid = GuildData_Manager.instance.guild.guild_uid;
			revision++;
		}
	}
}
