using System;

namespace TelteLor
{
	/// <summary>
	/// Small text helpers of the screens.
	/// </summary>
	public class Misc
	{
		/// <summary>
		/// A time left as hours:minutes:seconds, the hours not wrapping at a day.
		/// </summary>
		public static string GetTimespanString(TimeSpan span)
		{
			return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
		}
	}
}
