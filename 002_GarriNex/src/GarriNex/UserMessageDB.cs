using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The user's mailbox (the session's, A.GameSession.message_db): the messages by id, as the server's
	/// list and its answers to an open give them.
	/// </summary>
	public class UserMessageDB
	{
		public class MessageRecord
		{
			public enum Category
			{
				UserMessage = 0,
				PresentItem = 1,
				CallOnSales = 2,
			}
		}

		List<UserMessageInfo> messages = new List<UserMessageInfo>();

		public List<UserMessageInfo> GetList()
		{
			return messages;
		}

		public UserMessageInfo Get(long message_id)
		{
			return messages.Find(m => m.message_id == message_id);
		}

		/// <summary>
		/// A message record of the server: the message of its id takes it (the same object, so a
		/// screen showing it sees the change), else it is added.
		/// </summary>
		public UserMessageInfo Update(JsonDic d)
		{
			UserMessageInfo msg = Get(d.GetLong("message_id"));
			if (msg == null)
			{
				msg = new UserMessageInfo();
				messages.Add(msg);
			}
			msg.Parse(d);
			return msg;
		}

		public void Remove(long message_id)
		{
			messages.RemoveAll(m => m.message_id == message_id);
		}

		/// <summary>
		/// The server's whole list: messages no longer in it are dropped.
		/// </summary>
		public void Parse(List<object> list)
		{
			List<UserMessageInfo> kept = new List<UserMessageInfo>();
			foreach (JsonDic d in list)
				kept.Add(Update(d));
			messages = kept;
		}
	}
}
