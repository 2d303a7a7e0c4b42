using TelteLor.MiniJSON;

namespace GarriNex.Net
{
	/// <summary>
	/// Builds the client log records the server keeps of what the user did.
	/// </summary>
	public class LogFormat
	{
		public static LogFormat Build()
		{
			return new LogFormat();
		}

		/// <summary>
		/// A step on a screen, such as "CreateChar:1:start".
		/// </summary>
		public JsonDic UI(string step)
		{
			JsonDic log = new JsonDic();
			log.Add("type", "ui");
			log.Add("step", step);
			log.Add("time", A.GameServerClient.GetInstance().GetSession().server_time.ToString("yyyy-MM-dd HH:mm:ss"));
			return log;
		}
	}
}
