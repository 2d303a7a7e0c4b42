/*
 * Copies one ranking entry out of a server JSON object; each field reads the key spelled like its
 * name in lower case, without the leading underscore.
 */
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// One player of the PvP ranking.
	/// </summary>
	public class PvpRankerInfo
	{
		public string _account_id;
		public string _account_type;
		public int _pc_uid;
		public int _class_type;
		public string _name;

		public int Rank;
		/// <summary>
		/// Read as a long, unlike the int fields.
		/// </summary>
		public long Score;

		public PvpRankerInfo(JsonDic ranker)
		{
			_account_id = ranker.GetString("account_id");
			_account_type = ranker.GetString("account_type");
			_pc_uid = ranker.GetInt("pc_uid");
			_class_type = ranker.GetInt("class_type");
			_name = ranker.GetString("name");
			Rank = ranker.GetInt("rank");
			Score = ranker.GetLong("score");
		}
	}
}
