using System;
using System.Collections;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The mail screens' name for the game server client: the user's messages through A.GameServerClient into
	/// the session's mailbox (A.GameSession.message_db), and the server's clock.
	/// </summary>
	public class UserSession
	{
		static UserSession _instance;
		public static UserSession instance
		{
			get
			{
				if (_instance == null)
					_instance = new UserSession();
				return _instance;
			}
		}

		public DateTime server_time
		{
			get { return A.GameServerClient.GetInstance().ServerTime; }
		}

		/// <summary>
		/// The user's money (gold, ruby): the session.
		/// </summary>
		public A.GameSession GetUserAsset()
		{
			return A.GameServerClient.GetInstance().GetSession();
		}

		/// <summary>
		/// The user's messages (load_message_list_req).
		/// </summary>
		public IEnumerator RequestMessageList(JsonDic result)
		{
			yield return A.GameServerClient.GetInstance().SendRequest("load_message_list_req", new JsonDic(), result);
			if (result.GetString("result") == "ok")
			{
				A.GameServerClient.GetInstance().GetSession().message_db.Parse(result.GetArray("message_list"));
			}
		}

		/// <summary>
		/// Opens a message (open_message_req): a letter is read, a present's reward received
		/// (its totals come back in _user_game, its items in the bag); the message comes back with its new state.
		/// </summary>
		public IEnumerator RequestMessageOpen(long message_id, JsonDic result)
		{
			JsonDic send = new JsonDic();
			send.Add("message_id", message_id);
			yield return A.GameServerClient.GetInstance().SendRequest("open_message_req", send, result);
			if (result.GetString("result") == "ok")
			{
				A.GameSession user = A.GameServerClient.GetInstance().GetSession();
				user.SetUserGame(result.GetDic("_user_game"));
				user.GetCurrentCharacter().ParseItems(result.GetArray("equip_slots"), result.GetArray("items"));
				user.message_db.Update(result.GetDic("message"));
			}
		}

		/// <summary>
		/// Deletes a message (delete_message_req): a letter, a received present or a sale.
		/// </summary>
		public IEnumerator RequestMessageDelete(long message_id, JsonDic result)
		{
			JsonDic send = new JsonDic();
			send.Add("message_id", message_id);
			yield return A.GameServerClient.GetInstance().SendRequest("delete_message_req", send, result);
			if (result.GetString("result") == "ok")
			{
				A.GameServerClient.GetInstance().GetSession().message_db.Remove(message_id);
			}
		}

		/// <summary>
		/// Buys a sale offer's package (buy_call_sales_req): its price paid, its products given
		/// (the items into the bag), the message sold.
		/// </summary>
		public IEnumerator RequestBuyCallSales(long message_id, JsonDic result)
		{
			JsonDic send = new JsonDic();
			send.Add("message_id", message_id);
			yield return A.GameServerClient.GetInstance().SendRequest("buy_call_sales_req", send, result);
			if (result.GetString("result") == "ok")
			{
				A.GameSession user = A.GameServerClient.GetInstance().GetSession();
				user.SetUserGame(result.GetDic("_user_game"));
				user.GetCurrentCharacter().ParseItems(result.GetArray("equip_slots"), result.GetArray("items"));
				user.message_db.Update(result.GetDic("message"));
			}
		}
	}
}
