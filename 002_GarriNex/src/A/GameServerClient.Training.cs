using System.Collections;
using TelteLor.MiniJSON;
using UnityEngine;

namespace A {
	public sealed partial class GameServerClient : MonoBehaviour {
		/// <summary>
		/// One more level of the character's skill for one skill point; the server answers with
		/// the character's skills and remaining points.
		/// </summary>
		public IEnumerator learn_skill_active_req(int pc_uid, int skill_ref_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("pc_uid", pc_uid);
			send_msg.Add("skill_ref_id", skill_ref_id);

			yield return this.SendRequest("learn_skill_active_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.ApplyPcSkills(pc_uid, recv_info);
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// Every skill point the character put into its skills back, for cash.
		/// </summary>
		public IEnumerator reset_skill_active_req(int pc_uid, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("pc_uid", pc_uid);

			yield return this.SendRequest("reset_skill_active_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.SetCash(recv_info.GetLong("cash"));
				this.ApplyPcSkills(pc_uid, recv_info);
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// The points put into the character's talents (its passive skills) back, for cash; its
		/// other skills stay.
		/// </summary>
		public IEnumerator reset_passive_skill_req(int pc_uid, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("pc_uid", pc_uid);

			yield return this.SendRequest("reset_passive_skill_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.SetCash(recv_info.GetLong("cash"));
				this.ApplyPcSkills(pc_uid, recv_info);
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		// 플레이어 정보 동기화 간격 (초)
		private const float PLAYER_SYNC_SECONDS = 60f;
		private float last_player_sync = -PLAYER_SYNC_SECONDS;

		/// <summary>
		/// When the characters held are older than the sync interval, reads them again from the
		/// server into the same character objects.
		/// </summary>
		public IEnumerator HasPlayerExistedForDuration(GameSession user_data)
		{
			if (Time.time - this.last_player_sync < PLAYER_SYNC_SECONDS)
			{
				yield break;
			}
			this.last_player_sync = Time.time;

			JsonDic recv_info = new JsonDic();
			yield return this.SendRequest("load_user_pc_req", new JsonDic(), recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				foreach (JsonDic data in recv_info.GetArray("_pc"))
				{
					foreach (PlayerCharacter pc in user_data.pcs)
					{
						if (pc.GetPcUid() == data.GetInt("pc_uid"))
						{
							pc.Parse(data);
							pc.GetSkillPointInfo();
						}
					}
				}
			}
		}

		// 캐릭터 스킬과 포인트 반영
		/// <summary>
		/// The character's new skill list; its skill set is made again from it at once
		/// (GetSkillPointInfo), so the boards holding the set redraw.
		/// </summary>
		private void ApplyPcSkills(int pc_uid, JsonDic recv_info)
		{
			foreach (PlayerCharacter pc in this.session.pcs)
			{
				if (pc.GetPcUid() == pc_uid)
				{
					pc.ParseActiveSkills(recv_info.GetArray("_pc_skill_active"));
					pc.SetPassiveSkillPoint(recv_info.GetInt("passive_skill_point"));
					pc.GetSkillPointInfo();
				}
			}
		}
	}
}
