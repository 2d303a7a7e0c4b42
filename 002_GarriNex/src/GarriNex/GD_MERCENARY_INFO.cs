using System;
using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// The rival bucket as the server last gave it: the opponents and when the period began.
	/// A period lasts update_offset_minutes; after it the server draws a new bucket.
	/// </summary>
	public class GD_MERCENARY_INFO
	{
		public class TimeValue
		{
			DateTime value;

			public DateTime GetValue()
			{
				return value;
			}

			public void SetValue(DateTime time)
			{
				value = time;
			}
		}

		public static int update_offset_minutes;

		public static int NextUpdateTimeOffset_InMine()
		{
			return update_offset_minutes;
		}

		public TimeValue UpdateTime = new TimeValue();
		// 라이벌 전의 맵 (투기장)
		public int map_ref_id;

		MercenaryOpponent[] bucket = new MercenaryOpponent[0];

		public MercenaryOpponent[] GetMercenaryBucket()
		{
			return bucket;
		}

		public void SetMercenaryBucket(MercenaryOpponent[] opponents)
		{
			bucket = opponents;
		}
	}
}
