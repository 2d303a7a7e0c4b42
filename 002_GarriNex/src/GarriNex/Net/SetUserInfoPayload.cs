using System.Collections.Generic;

namespace GarriNex.Net
{
	/// <summary>
	/// What the platform keeps of the user's game: nickname, character class and level.
	/// </summary>
	public class SetUserInfoPayload
	{
		public string nickname;
		public int class_type;
		public int level;

		public Dictionary<string, string> ToDictionary()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data["nickname"] = nickname;
			data["class_type"] = class_type.ToString();
			data["level"] = level.ToString();
			return data;
		}
	}
}
