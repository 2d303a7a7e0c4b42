using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The guild data the client holds (the user's guild standing, the guild) and the requests
	/// that load it. A request answers on a later frame: its result dic is filled, and the model
	/// updated, when the server's answer is in.
	/// </summary>
	public class GuildData_Manager
	{
		private static GuildData_Manager _instance;
		public static GuildData_Manager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GuildData_Manager();
				}
				return _instance;
			}
		}

		public SandBox.Guild guild = new SandBox.Guild();
		public SandBox.UserGuild userguild = new SandBox.UserGuild();

		public JsonDic ReqGetUserGuild()
		{
			return Request("get_user_guild_req", new JsonDic(), delegate(JsonDic r) { userguild.Parse(r.GetDic("user_guild")); });
		}

		/// <summary>
		/// The guild of the user's standing; account_ids gets the members' ids once it is in.
		/// </summary>
		public JsonDic ReqGetGuild(out List<string> account_ids)
		{
			List<string> ids = new List<string>();
			account_ids = ids;
			return Request("get_guild_req", new JsonDic(), delegate(JsonDic r)
			{
				guild.Parse(r.GetDic("guild"));
				List<SandBox.GuildMember> members;
				if (guild.GetGuildMembers(out members) > 0)
				{
					foreach (SandBox.GuildMember m in members)
						ids.Add(m.account_id);
				}
			});
		}

		public JsonDic ReqGetGuildBuff(SandBox.Guild target)
		{
			JsonDic send = new JsonDic();
			send.Add("guild_uid", target.guild_uid);
			return Request("get_guild_buff_req", send, delegate(JsonDic r) { target.ParseBuffs(r.GetArray("buff_list")); });
		}

		public JsonDic ReqGetGuildPermission(SandBox.Guild target)
		{
			JsonDic send = new JsonDic();
			send.Add("guild_uid", target.guild_uid);
			return Request("get_guild_permission_req", send, delegate(JsonDic r) { target.ParsePermissions(r.GetArray("permission_list")); });
		}

		/// <summary>
		/// The guilds that invited the user, into the list once they are in.
		/// </summary>
		public JsonDic ReqGetInvitedGuild(List<SandBox.Guild> into)
		{
			return Request("get_guild_invited_list_req", new JsonDic(), delegate(JsonDic r)
			{
				into.Clear();
				foreach (object o in r.GetArray("guild_list"))
				{
					SandBox.Guild g = new SandBox.Guild();
					g.Parse((JsonDic)o);
					into.Add(g);
				}
			});
		}

		JsonDic Request(string req_name, JsonDic send, System.Action<JsonDic> on_ok)
		{
			JsonDic result = new JsonDic();
			A.GameServerClient.GetInstance().StartCoroutine(Send(req_name, send, result, on_ok));
			return result;
		}

		IEnumerator Send(string req_name, JsonDic send, JsonDic result, System.Action<JsonDic> on_ok)
		{
			JsonDic recv = new JsonDic();
			yield return A.GameServerClient.GetInstance().SendRequest(req_name, send, recv);
			if (recv.GetString("result") == "ok")
			{
				on_ok(recv);
			}
			result.CopyFrom(recv);
		}
	}
}
