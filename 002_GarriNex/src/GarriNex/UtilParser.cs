using System;

namespace GarriNex
{
	/// <summary>
	/// Text of values the screens show.
	/// </summary>
	public static class UtilParser
	{
		/// <summary>
		/// A wait as hours:minutes:seconds, the hours counting whole days too (26:05:09); a wait
		/// below zero reads as 00:00:00.
		/// </summary>
		public static string GetFormattedWaitTime(TimeSpan wait)
		{
			if (wait < TimeSpan.Zero)
			{
				wait = TimeSpan.Zero;
			}
			return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)wait.TotalHours, wait.Minutes, wait.Seconds);
		}
	}
}
