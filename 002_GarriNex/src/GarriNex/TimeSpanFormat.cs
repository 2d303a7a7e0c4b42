using System;

namespace GarriNex
{
	/// <summary>
	/// A remaining time as the screens print it: "hh:mm:ss", with the days before it when there are any.
	/// </summary>
	public static class TimeSpanFormat
	{
		public static string Format(this TimeSpan ts)
		{
			if (ts.Days > 0)
				return string.Format("{0}d {1:00}:{2:00}:{3:00}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
			return string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
		}

		// TimeFormat (우편): 남은 시간
		public static string GetRemainTimeText(TimeSpan ts)
		{
			return Format(ts);
		}
	}
}
