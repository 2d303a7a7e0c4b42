using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;

namespace A
{
	public sealed partial class GameServerClient
	{
		/// <summary>
		/// The raid: its map (map_ref_id) and what the user's raids took off its monsters' HP
		/// (hp_dealt, per slot).
		/// </summary>
		public IEnumerator LoadRaidInfo(JsonDic result)
		{
			JsonDic response = new JsonDic();
			yield return SendRequest("load_raid_info_req", new JsonDic(), response);
			result.CopyFrom(response);
		}

		/// <summary>
		/// The raid ends: what it took off each raid monster's HP and fever gauge.
		/// </summary>
		public IEnumerator EndRaidDealDamage(int[] hp_diff, int[] fever_diff, JsonDic result)
		{
			JsonDic request = new JsonDic();
			request.Add("hp_diff", new List<object> { hp_diff[0], hp_diff[1], hp_diff[2] });
			request.Add("fever_diff", new List<object> { fever_diff[0], fever_diff[1], fever_diff[2] });
			JsonDic response = new JsonDic();
			yield return SendRequest("end_raid_deal_damage_req", request, response);
			result.CopyFrom(response);
		}
	}
}
