using TelteLor.MiniJSON;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The user's rival (mercenary) standing as the server gives it with the rival bucket: the
	/// sponsor NPC who backs the user (npcid) and its level (0: none yet).
	/// </summary>
	public class User_Mercenary
	{
		public int npcid;
		public int level;

		public void Parse(JsonDic dic)
		{
			npcid = dic.GetInt("npcid");
			level = dic.GetInt("level");
		}

		public int GetLevel()
		{
			return level;
		}
	}
}
