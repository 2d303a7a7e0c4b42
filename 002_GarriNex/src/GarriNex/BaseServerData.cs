using System.Collections;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// Guild requests on the one game server client A.ahb.
	/// </summary>
	public static class BaseServerData
	{
		/// <summary>
		/// Sets a grade's name and permission flag (the leader only); the guild's grades come back.
		/// </summary>
		public static IEnumerator UpdateGradeInfo(JsonDic result, int grade, string name, int permission)
		{
			JsonDic send = new JsonDic();
			send.Add("grade", grade);
			send.Add("name", name);
			send.Add("permission", permission);
			yield return A.ahb.kxx().kye("update_guild_grade_req", send, result);
			if (result.GetString("result") == "ok")
			{
				GuildData_Manager.instance.guild.ParsePermissions(result.GetArray("permission_list"));
			}
		}
	}
}
