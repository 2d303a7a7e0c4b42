using System.Collections;
using TelteLor.MiniJSON;
using UnityEngine;

namespace A {
	public sealed partial class GameServerClient : MonoBehaviour {
		// 메인 퀘스트 목록
		public IEnumerator load_user_quest_main_req(JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("load_user_quest_main_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.GetQuestMain().Parse(recv_info.GetArray("_user_quest_main"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		// 메인 퀘스트 수락
		public IEnumerator AcceptMainQuest(int quest_ref_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("quest_ref_id", quest_ref_id);

			yield return this.SendRequest("accept_quest_main_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.GetQuestMain().Parse(recv_info.GetArray("_user_quest_main"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// Clears a main quest whose goals are all reached: the server pays its rewards (the one
		/// chosen by reward_selected_ref_id where the quest makes the user choose) and opens the
		/// next quest.
		/// </summary>
		public IEnumerator ClearMainQuest(int quest_ref_id, int reward_selected_ref_id, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("quest_ref_id", quest_ref_id);
			send_msg.Add("reward_selected_ref_id", reward_selected_ref_id);

			yield return this.SendRequest("clear_quest_main_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.SetUserGame(recv_info.GetDic("_user_game"));
				this.session.GetCurrentCharacter().AddRewardItems(recv_info.GetArray("reward_items"));
				this.session.GetQuestMain().Parse(recv_info.GetArray("_user_quest_main"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		// 서브 퀘스트 미션 수락
		public IEnumerator AcceptSubQuestMission(short slot_index, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("slot_index", slot_index);

			yield return this.SendRequest("accept_sub_quest_mission_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.GetSubQuestMission().ParseMissions(recv_info.GetArray("_user_sub_quest_mission"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// The slot's reward once its goal is reached; the slot is then marked received.
		/// </summary>
		public IEnumerator GetSubQuestMissionReward(short slot_index, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("slot_index", slot_index);

			yield return this.SendRequest("get_sub_quest_mission_reward_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.SetUserGame(recv_info.GetDic("_user_game"));
				this.session.GetCurrentCharacter().AddRewardItems(recv_info.GetArray("reward_items"));
				this.session.GetSubQuestMission().ParseMissions(recv_info.GetArray("_user_sub_quest_mission"));
				this.session.GetSubQuestMission().ParseComplete(recv_info.GetDic("_user_sub_quest_mission_complete"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// The reward for rewarding enough sub quest missions, once they are.
		/// </summary>
		public IEnumerator GetSubQuestMissionCompleteReward(JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("get_sub_quest_mission_complete_reward_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.SetUserGame(recv_info.GetDic("_user_game"));
				this.session.GetCurrentCharacter().AddRewardItems(recv_info.GetArray("reward_items"));
				this.session.GetSubQuestMission().ParseComplete(recv_info.GetDic("_user_sub_quest_mission_complete"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		// 서브 미션 퀘스트 완료 보상 (SubMissionQuest)
		public IEnumerator GetSubMissionQuestCompleteReward(JsonDic arg_recv_info)
		{
			yield return this.GetSubQuestMissionCompleteReward(arg_recv_info);
		}

		// 서브 퀘스트 미션 수락 (SubMissionQuest)
		public IEnumerator AcceptSubMissionQuest(short slot_index, JsonDic arg_recv_info)
		{
			yield return this.AcceptSubQuestMission(slot_index, arg_recv_info);
		}

		// 서브 퀘스트 미션 보상 (SubMissionQuest)
		public IEnumerator GetSubMissionQuestReward(short slot_index, JsonDic arg_recv_info)
		{
			yield return this.GetSubQuestMissionReward(slot_index, arg_recv_info);
		}

		/// <summary>
		/// The daily (sub train) quest's reward once its goal is reached; the slot is then marked
		/// received.
		/// </summary>
		public IEnumerator GetDailyQuestReward(short slot_index, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("slot_index", slot_index);

			yield return this.SendRequest("get_sub_train_quest_reward_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				this.session.SetUserGame(recv_info.GetDic("_user_game"));
				this.session.GetCurrentCharacter().AddRewardItems(recv_info.GetArray("reward_items"));
				this.session.GetSubQuestTrain().ParseTrainQuests(recv_info.GetArray("_user_sub_train_quest"));
				this.session.GetSubQuestTrain().ParseDaily(recv_info.GetDic("_user_sub_train_quest_daily"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		// 일일 퀘스트 (DSAPI.user_quest().daily_quest_info)
		public SubQuestTrainProgress daily_quest_info
		{
			get { return this.session.GetSubQuestTrain(); }
		}
	}
}
