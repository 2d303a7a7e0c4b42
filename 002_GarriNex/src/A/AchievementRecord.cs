using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The user's record of a stepped achievement as the server gives it (_user_achievement): the
	/// step it is on (sequence: the first not rewarded yet) and its count (progress).
	/// </summary>
	public class AchievementRecord
	{
		JsonDic data;

		public AchievementRecord(JsonDic data)
		{
			this.data = data;
		}

		public int sec_int_1 { get { return data.GetInt("sequence"); } }
		public int sec_int_2 { get { return data.GetInt("progress"); } }
	}
}
