using System.Collections;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// Guild and guardian point requests on the one game server client A.GameServerClient, and its session.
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
			yield return A.GameServerClient.GetInstance().SendRequest("update_guild_grade_req", send, result);
			if (result.GetString("result") == "ok")
			{
				GuildData_Manager.instance.guild.ParsePermissions(result.GetArray("permission_list"));
			}
		}

		/// <summary>
		/// The user's session (the guardian points' holder).
		/// </summary>
		public static A.GameSession g_user_data
		{
			get { return A.GameServerClient.GetInstance().GetSession(); }
		}

		/// <summary>
		/// Changes a guardian into supply (crystal) points.
		/// </summary>
		public static IEnumerator ChangeGuardian(long guardian_uid, JsonDic result)
		{
			return A.GameServerClient.GetInstance().change_guardian_point_req(guardian_uid, result);
		}
	}
}
