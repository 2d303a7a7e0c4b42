using System.Collections;
using UnityEngine;
using TelteLor.MiniJSON;

namespace GarriNex.Net
{
	/// <summary>
	/// The user's character requests (create, rename, load) and the client logs of naming, on the
	/// one game server client A.GameServerClient.
	/// </summary>
	public class User_Manager
	{
		private static User_Manager _instance;
		public static User_Manager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new User_Manager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// True when the game runs without its server.
		/// </summary>
		public bool is_offline;

		public ReqUserProfile my_ReqUserProfile = new ReqUserProfile();

		public IEnumerator enter_char_naming(string ks, JsonDic log)
		{
			return WriteLog(ks, "enter_char_naming", log);
		}

		public IEnumerator enter_char_naming_finish(string ks, JsonDic log)
		{
			return WriteLog(ks, "enter_char_naming_finish", log);
		}

		public IEnumerator enter_char_naming_cancel(string ks, JsonDic log)
		{
			return WriteLog(ks, "enter_char_naming_cancel", log);
		}

		IEnumerator WriteLog(string ks, string what, JsonDic log)
		{
			JsonDic send = new JsonDic();
			send.Add("ks", ks);
			send.Add("what", what);
			send.Add("log", log);
			yield return A.GameServerClient.GetInstance().SendRequest("write_client_log_req", send, new JsonDic());
		}

		/// <summary>
		/// Creates the account's character of that class with that name, and the guardian it
		/// starts with (none for 0); the new character becomes the session's.
		/// </summary>
		public IEnumerator req_create_pc_guardian(string name, byte class_type, int guardian_ref_id, JsonDic result)
		{
			JsonDic send = new JsonDic();
			send.Add("name", name);
			send.Add("class_type", (int)class_type);
			send.Add("guardian_ref_id", guardian_ref_id);
			JsonDic recv = new JsonDic();
			yield return A.GameServerClient.GetInstance().SendRequest("create_pc_req", send, recv);
			if (recv.GetString("result") == "ok")
			{
				A.GameSession user = A.GameServerClient.GetInstance().GetSession();
				user.nickname = recv.GetString("nickname");
				A.PlayerCharacter pc = new A.PlayerCharacter(recv.GetDic("_pc"));
				user.pcs.Add(pc);
				user.cur_pc_uid = pc.pc_uid;
			}
			result.CopyFrom(recv);
		}

		/// <summary>
		/// Renames the user with the rename ticket item_uid, which the server uses up.
		/// </summary>
		public IEnumerator req_name_change(string name, long item_uid, JsonDic result)
		{
			JsonDic send = new JsonDic();
			send.Add("name", name);
			send.Add("item_uid", item_uid);
			JsonDic recv = new JsonDic();
			yield return A.GameServerClient.GetInstance().SendRequest("change_pc_name_req", send, recv);
			if (recv.GetString("result") == "ok")
			{
				A.GameServerClient.GetInstance().GetSession().nickname = recv.GetString("nickname");
			}
			result.CopyFrom(recv);
		}

		/// <summary>
		/// The characters, guardians and last played character again, as the login loads them.
		/// </summary>
		public IEnumerator req_LoadCharacterData(JsonDic result)
		{
			A.GameServerClient server = A.GameServerClient.GetInstance();
			yield return server.load_user_pc_req(result);
			if (result.GetString("result") != "ok")
			{
				yield break;
			}
			result.Clear();
			yield return server.load_user_guardian_req(result, null);
			if (result.GetString("result") != "ok")
			{
				yield break;
			}
			result.Clear();
			yield return server.load_user_last_pc_req(result);
		}

		/// <summary>
		/// The attendance count this device shows starts over at 1.
		/// </summary>
		public IEnumerator SetLocalAttend(string why)
		{
			PlayerPrefs.SetInt("local_attend_count", 1);
			PlayerPrefs.SetString("local_attend_why", why);
			yield break;
		}

		/// <summary>
		/// The attendance count shown follows the server's attendance day once the day's reward
		/// request has answered.
		/// </summary>
		public IEnumerator bind_Sync_AttendCountUI(string why)
		{
			int day = PlayerPrefs.GetInt("local_attend_count", 1);
			while (A.GameServerClient.GetInstance().GetSession().attendance_day < day)
			{
				yield return null;
			}
			PlayerPrefs.SetInt("local_attend_count", A.GameServerClient.GetInstance().GetSession().attendance_day);
		}
	}
}
