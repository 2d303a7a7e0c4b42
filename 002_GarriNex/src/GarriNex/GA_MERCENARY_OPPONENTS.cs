/*
 * Pairs the get_mercenary_opponents_req request with a response whose Apply writes the server
 * result into game data. It stores the update time, the reset offset in minutes, the map, a
 * freshly built opponent bucket and the session's mercenary data.
 */
using System.Collections.Generic;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// The rival bucket: the opponents of the current reset period and the time it began.
	/// </summary>
	public static class GA_MERCENARY_OPPONENTS
	{
		public class Request : GA_Request
		{
			public override string ReqName
			{
				get { return "get_mercenary_opponents_req"; }
			}
		}

		public class Response : GA_Response
		{
			public override void Apply(JsonDic result, GD_GAME_DATA game_data)
			{
				GD_MERCENARY_INFO info = game_data.GetMercenaryInfo();
				info.UpdateTime.SetValue(System.DateTime.Parse(result.GetString("update_time")));
				// update_offset_minutes is static, so this value applies to every
				// GD_MERCENARY_INFO, not just this one.
				GD_MERCENARY_INFO.update_offset_minutes = result.GetInt("reset_minutes");
				info.map_ref_id = result.GetInt("map_ref_id");

				List<MercenaryOpponent> bucket = new List<MercenaryOpponent>();
				foreach (object itr in result.GetArray("opponents"))
				{
					MercenaryOpponent opponent = new MercenaryOpponent();
					opponent.Parse((JsonDic)itr);
					bucket.Add(opponent);
				}
				info.SetMercenaryBucket(bucket.ToArray());
				A.GameServerClient.GetInstance().GetSession().mercenary.Parse(result.GetDic("mercenary"));
			}
		}
	}
}
