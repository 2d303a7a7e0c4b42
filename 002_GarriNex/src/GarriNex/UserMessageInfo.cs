using System;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// One message of the user's mailbox as the server lists it: a letter, a present with its
	/// reward (param_1 the reward type, param_2 its ref id, param_3 the amount, until
	/// long_predict_time) or a sale offer (param_2 the package); read_state 0 new, 1 read,
	/// 2 received (or sold).
	/// </summary>
	public class UserMessageInfo
	{
		public long message_id;
		public UserMessageDB.MessageRecord.Category message_category;
		public string title;
		public string text;
		public string text_2;
		public int param_1;
		public int param_2;
		public int param_3;
		public DateTime long_predict_time;
		public int read_state;

		public void Parse(JsonDic d)
		{
			message_id = d.GetLong("message_id");
			message_category = (UserMessageDB.MessageRecord.Category)d.GetInt("category");
			title = d.GetString("title");
			text = d.GetString("text");
			text_2 = d.GetString("text_2");
			param_1 = d.GetInt("param_1");
			param_2 = d.GetInt("param_2");
			param_3 = d.GetInt("param_3");
			long_predict_time = DateTime.Parse(d.GetString("expire_time"));
			read_state = d.GetInt("read_state");
		}
	}
}
