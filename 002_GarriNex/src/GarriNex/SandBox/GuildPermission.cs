/*
 * Read-only model of one guild grade entry (grade, name and permission value for a guild uid),
 * filled by Parse from a JSON dictionary; every property returns its default until Parse runs.
 */
using UnityEngine;
using ModelData = A.ModelData;
using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	public class GuildPermission : ModelData
	{
		private int guild_uid;
		private int grade;
		private string name;
		private int permission;
		public int GuildUid
		{
			get { return guild_uid; }
		}
		public int Grade
		{
		get { return grade; }
		}
		public string Name
		{
		get { return name; }
		}
		public int Permission
		{
		get { return permission; }
		}
		/// <summary>
		/// Reads all four fields by key, so a later call fully replaces the earlier values.
		/// </summary>
		public void Parse(JsonDic dic)
		{
			guild_uid = dic.GetInt("guild_uid");
			grade = dic.GetInt("grade");
			name = dic.GetString("name");
			permission = dic.GetInt("permission");
		}
	}
}
