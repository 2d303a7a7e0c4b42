using System.Collections;
using System.Collections.Generic;
using TelteLor.MiniJSON;
using UnityEngine;

namespace A {
	public sealed partial class GameServerClient : MonoBehaviour {
		// 원정 정보 갱신
		public IEnumerator load_user_expedition_req(JsonDic arg_recv_info)
		{
			yield return this.ExpeditionRequest("load_user_expedition_req", new JsonDic(), arg_recv_info);
		}

		// 진행 중인 원정 보기
		public IEnumerator view_my_expedition_missions_req(JsonDic arg_recv_info)
		{
			yield return this.ExpeditionRequest("view_my_expedition_missions_req", new JsonDic(), arg_recv_info);
		}

		/// <summary>
		/// The next region, for its gold, once the character's level reaches it.
		/// </summary>
		public IEnumerator open_expedition_region_req(int region_index, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("region_index", region_index);
			yield return this.ExpeditionRequest("open_expedition_region_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Sends the guardians on the mission; they are out until it ends.
		/// </summary>
		public IEnumerator send_expedition_req(int mission_ref_id, List<long> guardian_uids, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("mission_ref_id", mission_ref_id);
			send_msg.Add("guardian_uids", new List<object>(guardian_uids.ConvertAll(uid => (object)uid)));
			yield return this.ExpeditionRequest("send_expedition_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Ends a running mission now, for cash by the time left.
		/// </summary>
		public IEnumerator finish_expedition_instant_req(int mission_ref_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("mission_ref_id", mission_ref_id);
			yield return this.ExpeditionRequest("finish_expedition_instant_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// The rewards of an ended mission (rewards: type, ref_id, amount) and the exp of its
		/// guardians (guardians: guardian_uid, level_before, level, exp).
		/// </summary>
		public IEnumerator complete_expedition_req(int mission_ref_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("mission_ref_id", mission_ref_id);
			yield return this.ExpeditionRequest("complete_expedition_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Every expedition answer carries the user's expedition and may carry the user's totals,
		/// the items gained and the guardians changed.
		/// </summary>
		private IEnumerator ExpeditionRequest(string req_name, JsonDic send_msg, JsonDic arg_recv_info)
		{
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest(req_name, send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.GetExpedition().Parse(recv_info.GetDic("_user_expedition"));
				this.session.SetUserGame(recv_info.GetDic("_user_game"));
				if (recv_info.ContainsKey("_guardians"))
				{
					this.session.guardians = recv_info.GetArray("_guardians");
				}
				if (this.session.GetCurrentCharacter() != null)
				{
					this.session.GetCurrentCharacter().AddRewardItems(recv_info.GetArray("reward_items"));
				}
			}

			arg_recv_info.CopyFrom(recv_info);
		}
	}
}
