using System.Collections.Generic;
using ModelData = A.ModelData;
using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The guild the user belongs to or asked to join: its uid, name, members and the grades'
	/// names and permissions. guild_uid 0 is no guild.
	/// </summary>
	public class Guild : ModelData
	{
		public int guild_uid;
		public string name = string.Empty;
		List<GuildMember> members = new List<GuildMember>();
		public List<GuildPermission> permissions = new List<GuildPermission>();
		// 발동 중인 버프 (버프 ref id, 끝나는 시각)
		Dictionary<int, System.DateTime> buffs = new Dictionary<int, System.DateTime>();

		public void Parse(JsonDic dic)
		{
			guild_uid = dic.GetInt("guild_uid");
			name = dic.GetString("name");
			members.Clear();
			List<object> list = dic.GetArray("members");
			if (list != null)
			{
				foreach (object o in list)
				{
					GuildMember m = new GuildMember();
					m.Parse((JsonDic)o);
					members.Add(m);
				}
			}
			revision++;
		}

		public void ParsePermissions(List<object> list)
		{
			permissions.Clear();
			foreach (object o in list)
			{
				GuildPermission p = new GuildPermission();
				p.Parse((JsonDic)o);
				permissions.Add(p);
			}
			revision++;
		}

		/// <summary>
		/// The members in the list; the count, 0 and a null list when there is no guild.
		/// </summary>
		public int GetGuildMembers(out List<GuildMember> list)
		{
			if (guild_uid == 0)
			{
				list = null;
				return 0;
			}
			list = members;
			return members.Count;
		}

		/// <summary>
		/// The member of that "id:type" key, else null.
		/// </summary>
		public GuildMember GetGuildMemberByID(string key)
		{
			foreach (GuildMember m in members)
			{
				if (m.AccountKey == key)
					return m;
			}
			return null;
		}

		/// <summary>
		/// The guild's buffs as the server gave them (each its RefGuildBuff id and end date).
		/// </summary>
		public void ParseBuffs(List<object> list)
		{
			buffs.Clear();
			foreach (object o in list)
			{
				JsonDic b = (JsonDic)o;
				buffs[b.GetInt("buff_ref_id")] = System.DateTime.Parse(b.GetString("end_date"));
			}
			revision++;
		}

		/// <summary>
		/// The buff of that type and target (a map type, 0 for none) that is on now, else null.
		/// </summary>
		public RefGuildBuff.RefGuildBuff_Record GetGuildBuffActiveRef(int buff_type, int buff_target)
		{
			System.DateTime now = A.GameServerClient.GetInstance().ServerTime;
			foreach (KeyValuePair<int, System.DateTime> b in buffs)
			{
				RefGuildBuff.RefGuildBuff_Record r = RefGuildBuff.GetInstance().Get(b.Key);
				if (r != null && r.buff_type == buff_type && r.buff_target == buff_target && now < b.Value)
					return r;
			}
			return null;
		}

		public RefGuildBuff.RefGuildBuff_Record GetGuildBuffActiveRef(eGuildBuffType buff_type, int buff_target)
		{
			return GetGuildBuffActiveRef((int)buff_type, buff_target);
		}

		public bool IsValid()
		{
			return guild_uid != 0;
		}

		public void MakeAllConfirmed()
		{
			foreach (GuildMember m in members)
				m.SetConfirm();
		}

		public void ClearAll()
		{
			guild_uid = 0;
			name = string.Empty;
			members.Clear();
			permissions.Clear();
			buffs.Clear();
			revision++;
		}
	}
}
