using System;
using System.Collections;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The PvP battle's start against the matched opponent: it pays the match's rp.
	/// </summary>
	public sealed partial class ahb
	{
		public IEnumerator lct(string opponent_account_id, string opponent_account_type, JsonDic result)
		{
			JsonDic request = new JsonDic();
			request.Add("pc_uid", kxm.svf().qzo());
			request.Add("opponent_account_id", opponent_account_id);
			request.Add("opponent_account_type", opponent_account_type);
			JsonDic response = new JsonDic();
			yield return kye("start_pvp_battle_req", request, response);
			if (response.GetString("result") == "ok")
			{
				JsonDic rpInfo = response.GetDic("rp_info");
				atj character = kxm.svf();
				character.qzv(rpInfo.GetInt("rp"));
				character.qzf(DateTime.Parse(rpInfo.GetString("last_rp_charged_time")));
				DS.GameServer.GetInstance().GetMyInfo().GetArena().battle_count = response.GetInt("battle_count");
			}
			result.CopyFrom(response);
		}
	}
}
