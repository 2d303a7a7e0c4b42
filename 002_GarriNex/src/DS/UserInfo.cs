using System;
using GarriNex.SandBox;

namespace DS
{
	/// <summary>
	/// The user as the PvP screens see it: the arena record, the server's time zone, the balance and
	/// the screen the user is in.
	/// </summary>
	public class UserInfo
	{
		UserArenaInfo arena = new UserArenaInfo();
		TimeSpan diff_timezone = TimeSpan.Zero;
		UIProcessTip process_tip = UIProcessTip.nothing;

		public UserArenaInfo GetArena()
		{
			return arena;
		}

		/// <summary>
		/// How far the server's clock is ahead of UTC.
		/// </summary>
		public TimeSpan GetDiffTimezone()
		{
			return diff_timezone;
		}

		public void SetServerTime(DateTime server_time)
		{
			diff_timezone = server_time - DateTime.UtcNow;
		}

		/// <summary>
		/// The balance the first attack's cost is checked against: the gold (the cost is
		/// pvp_gold_to_change_attack_first, its shortage the gold's).
		/// </summary>
		public long GetBalanceCash()
		{
			return A.GameServerClient.GetInstance().GetSession().gold;
		}

		public void SetProcessTip(UIProcessTip tip)
		{
			process_tip = tip;
		}
	}
}
