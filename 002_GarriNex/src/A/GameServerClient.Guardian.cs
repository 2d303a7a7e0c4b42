using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// The guardian requests: enchant, change into supply points, the point shop, rename,
	/// evolution and skills, the comment board and the over-power guardian vote.
	/// </summary>
	public sealed partial class GameServerClient : MonoBehaviour
	{
		/// <summary>
		/// The user's contexts that are not part of the session model.
		/// </summary>
		public sealed class SandBoxData
		{
			public GarriNex.SandBox.OverPowerGuardianContext OverPowerGuardian_Context_ = new GarriNex.SandBox.OverPowerGuardianContext();
		}

		private SandBoxData sand_box = new SandBoxData();

		/// <summary>
		/// When the session's server_time was last given, by this machine's clock.
		/// </summary>
		private DateTime server_time_received = DateTime.UtcNow;

		public SandBoxData SandBox_
		{
			get { return this.sand_box; }
		}

		/// <summary>
		/// The server's clock: its last given time, gone on by this machine's clock since.
		/// </summary>
		public DateTime ServerTime
		{
			get { return this.session.server_time + (DateTime.UtcNow - this.server_time_received); }
		}

		/// <summary>
		/// The guardians, the money (gold, supply points) and the character's items the answer of a guardian request holds.
		/// </summary>
		private void ApplyGuardianResponse(JsonDic recv_info)
		{
			if (recv_info.ContainsKey("_guardians"))
			{
				this.session.guardians = recv_info.GetArray("_guardians");
			}
			if (recv_info.ContainsKey("_user_game"))
			{
				this.session.SetUserGame(recv_info.GetDic("_user_game"));
			}
			if (recv_info.ContainsKey("guardian_point"))
			{
				this.session.guardian_point = recv_info.GetLong("guardian_point");
			}
			if (recv_info.ContainsKey("items"))
			{
				this.session.GetCurrentCharacter().ParseItems(recv_info.GetArray("equip_slots"), recv_info.GetArray("items"));
			}
		}

		private IEnumerator GuardianRequest(string req_name, JsonDic send_msg, JsonDic arg_recv_info)
		{
			JsonDic recv_info = new JsonDic();
			yield return this.SendRequest(req_name, send_msg, recv_info);
			if ("ok" == recv_info.GetString("result"))
			{
				this.ApplyGuardianResponse(recv_info);
			}
			arg_recv_info.CopyFrom(recv_info);
		}

		private static List<object> ToObjectList<T>(List<T> values)
		{
			List<object> list = new List<object>();
			foreach (T v in values)
			{
				list.Add(v);
			}
			return list;
		}

		public IEnumerator enchant_guardian_req(long guardian_uid, List<long> material_guardian_uids, List<long> material_item_uids, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("guardian_uid", guardian_uid);
			send_msg.Add("material_guardian_uids", ToObjectList(material_guardian_uids));
			send_msg.Add("material_item_uids", ToObjectList(material_item_uids));
			return this.GuardianRequest("enchant_guardian_req", send_msg, arg_recv_info);
		}

		public IEnumerator change_guardian_point_req(long guardian_uid, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("guardian_uid", guardian_uid);
			return this.GuardianRequest("change_guardian_point_req", send_msg, arg_recv_info);
		}

		public IEnumerator buy_guardian_point_shop_req(short slot_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("slot_id", slot_id);
			return this.GuardianRequest("buy_guardian_point_shop_req", send_msg, arg_recv_info);
		}

		public IEnumerator rename_guardian_req(long guardian_uid, string name, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("guardian_uid", guardian_uid);
			send_msg.Add("name", name);
			return this.GuardianRequest("rename_guardian_req", send_msg, arg_recv_info);
		}

		public IEnumerator evolve_guardian_req(long guardian_uid, List<long> material_guardian_uids, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("guardian_uid", guardian_uid);
			send_msg.Add("material_guardian_uids", ToObjectList(material_guardian_uids));
			return this.GuardianRequest("evolve_guardian_req", send_msg, arg_recv_info);
		}

		public IEnumerator learn_guardian_skill_req(long guardian_uid, int skill_slot, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("guardian_uid", guardian_uid);
			send_msg.Add("skill_slot", skill_slot);
			return this.GuardianRequest("learn_guardian_skill_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// A page of a guardian's comments in a language, sorted by "date" or "like".
		/// </summary>
		public IEnumerator load_guardian_comment_req(int guardian_ref_id, string lang, int page, string sort, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("guardian_ref_id", guardian_ref_id);
			send_msg.Add("lang", lang);
			send_msg.Add("page", page);
			send_msg.Add("sort", sort);
			return this.GuardianRequest("load_guardian_comment_req", send_msg, arg_recv_info);
		}

		public IEnumerator post_guardian_comment_req(int guardian_ref_id, string lang, long guardian_uid, string message, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("guardian_ref_id", guardian_ref_id);
			send_msg.Add("lang", lang);
			send_msg.Add("guardian_uid", guardian_uid);
			send_msg.Add("message", message);
			return this.GuardianRequest("post_guardian_comment_req", send_msg, arg_recv_info);
		}

		public IEnumerator like_guardian_comment_req(int writer_uid, long comment_uid, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("writer_uid", writer_uid);
			send_msg.Add("comment_uid", comment_uid);
			return this.GuardianRequest("like_guardian_comment_req", send_msg, arg_recv_info);
		}

		public IEnumerator delete_guardian_comment_req(long comment_uid, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("comment_uid", comment_uid);
			return this.GuardianRequest("delete_guardian_comment_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// Users who have a guardian of the ref id.
		/// </summary>
		public IEnumerator load_guardian_summoned_users_req(int guardian_ref_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("guardian_ref_id", guardian_ref_id);
			return this.GuardianRequest("load_guardian_summoned_users_req", send_msg, arg_recv_info);
		}

		/// <summary>
		/// The vote event under way and the votes left in it, kept in the over-power context.
		/// </summary>
		public IEnumerator KR_GetVoteableOverPowerGuardianCount(JsonDic arg_recv_info)
		{
			yield return this.GuardianRequest("load_op_guardian_vote_count_req", new JsonDic(), arg_recv_info);
			this.ApplyOverPowerVoteInfo(arg_recv_info);
		}

		/// <summary>
		/// One vote per entry of the evolution groups voted for.
		/// </summary>
		public IEnumerator KR_VoteOverPowerGuardian(List<int> voted_evolutions, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			send_msg.Add("evolution_ids", ToObjectList(voted_evolutions));
			yield return this.GuardianRequest("vote_op_guardian_req", send_msg, arg_recv_info);
			this.ApplyOverPowerVoteInfo(arg_recv_info);
		}

		private void ApplyOverPowerVoteInfo(JsonDic recv_info)
		{
			if ("ok" != recv_info.GetString("result"))
			{
				return;
			}
			this.session.server_time = DateTime.Parse(recv_info.GetString("server_time"));
			this.server_time_received = DateTime.UtcNow;
			GarriNex.SandBox.OverPowerGuardianContext context = this.sand_box.OverPowerGuardian_Context_;
			context.VoteCount = recv_info.GetInt("vote_count");
			context.VoteEvent = new ScheduledEvent();
			context.VoteEvent.Parse(recv_info.GetDic("event"));
			context.OverPowerSeasonId = recv_info.GetInt("over_power_season_id");
			context.OverPowerGroups.Clear();
			foreach (object group in recv_info.GetArray("over_power_groups"))
			{
				context.OverPowerGroups.Add(System.Convert.ToInt32(group));
			}
		}
	}
}
