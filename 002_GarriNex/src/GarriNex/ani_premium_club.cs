using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// The user's VIP (premium club) as the VIP screens read it: a view over the session's
	/// user_vip record (A.GameSession.vip): the rank, the points bought so far and, per benefit of the
	/// rank, the uses left.
	/// </summary>
	public class ani_premium_club
	{
		protected JsonDic vip;

		public ani_premium_club(JsonDic vip)
		{
			this.vip = vip ?? new JsonDic();
		}

		public int rank { get { return vip.GetInt("vip_level"); } }

		public int accumulated_point { get { return vip.GetInt("vip_point"); } }

		public t_remained_point[] remained_point_list
		{
			get
			{
				List<t_remained_point> list = new List<t_remained_point>();
				if (vip.ContainsKey("remained_point_list"))
				{
					foreach (JsonDic d in vip.GetArray("remained_point_list"))
					{
						list.Add(new t_remained_point { benefit_type = d.GetInt("benefit_type"), remained_point = d.GetInt("remained_point") });
					}
				}
				return list.ToArray();
			}
		}

		public class t_remained_point
		{
			public int benefit_type;
			public int remained_point;
		}
	}
}
