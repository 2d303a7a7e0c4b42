using System;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A scheduled event the server runs: its ref id and when it starts and ends (server time).
	/// </summary>
	public sealed class afq
	{
		public int event_ref_id_;
		public DateTime start_date_;
		public DateTime end_date_;

		public void Parse(JsonDic info)
		{
			this.event_ref_id_ = info.GetInt("event_ref_id");
			this.start_date_ = DateTime.Parse(info.GetString("start_date"));
			this.end_date_ = DateTime.Parse(info.GetString("end_date"));
		}

		/// <summary>
		/// Hours (all of them), minutes and seconds, e.g. 49:05:09.
		/// </summary>
		public static string GetRemainTime(TimeSpan ts)
		{
			return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
		}
	}
}
