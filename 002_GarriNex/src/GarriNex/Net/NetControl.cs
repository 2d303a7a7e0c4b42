using System.Collections;
using TelteLor.MiniJSON;

namespace GarriNex.Net
{
	/// <summary>
	/// The user's settings and the login rewards (welcome package, daily and event attendance),
	/// on the one game server client A.GameServerClient. A reward's totals come back in _user_game.
	/// </summary>
	public class NetControl
	{
		private static NetControl _instance;
		public static NetControl instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new NetControl();
				}
				return _instance;
			}
		}

		public IEnumerator req_ReqMyInfo(string settings, JsonDic result)
		{
			JsonDic send = new JsonDic();
			send.Add("settings", settings);
			yield return A.GameServerClient.GetInstance().SendRequest("set_user_settings_req", send, result);
		}

		public IEnumerator req_ReqWelcomePackageReward(JsonDic result)
		{
			return Reward("get_welcome_package_reward_req", result);
		}

		public IEnumerator req_ReqDailyAttendanceReward(JsonDic result)
		{
			return Reward("get_daily_attendance_reward_req", result);
		}

		public IEnumerator req_ReqDailyEventAttendanceReward(JsonDic result)
		{
			return Reward("get_daily_event_attendance_reward_req", result);
		}

		IEnumerator Reward(string req_name, JsonDic result)
		{
			yield return A.GameServerClient.GetInstance().SendRequest(req_name, new JsonDic(), result);
			if (result.GetString("result") == "ok")
			{
				A.GameSession user = A.GameServerClient.GetInstance().GetSession();
				user.SetUserGame(result.GetDic("_user_game"));
				// An event's day is the event's record, not the daily attendance's day.
				if (result.ContainsKey("event_attendance"))
				{
					user.record_attendance.Parse(result.GetDic("event_attendance"), true);
				}
				else if (result.ContainsKey("attendance_day"))
				{
					user.attendance_day = result.GetInt("attendance_day");
				}
			}
		}
	}
}
