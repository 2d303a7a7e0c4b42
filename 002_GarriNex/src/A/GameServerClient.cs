/*
 * Talks to the game server with JSON over HTTP and keeps what the server answers in one shared
 * GameSession. GetInstance makes a single client on a scene-surviving object, and SetServerAddress
 * and login_req must run before other requests, because SendRequest builds its URL from the
 * address and adds the stored session key as a header. Each request is a coroutine that builds a
 * JsonDic, yields SendRequest, writes the answer into the session when "result" is "ok" (some also
 * accept "created"), then copies the whole answer into the caller's dictionary. The nested
 * enumerator classes follow the same path in two MoveNext steps around the same SendRequest call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using TelteLor;
using TelteLor.MiniJSON;
using UnityEngine;
using GarriNex.SandBox;
using Debug = UnityEngine.Debug;
using aga = A.OfflineGameMode;

namespace A {
	public sealed partial class GameServerClient : MonoBehaviour {
		/// <summary>
		/// Called with the answer of a request that takes one.
		/// </summary>
		public delegate void ResponseCallback(JsonDic recv_info);

		/// <summary>
		/// Null until the first GetInstance call; after that every caller of GetInstance shares
		/// this one client and its session.
		/// </summary>
		private static GameServerClient instance;

		// 세션
		public GameSession session = new GameSession();

		// 친구 정보
		public IngameFriendStore friend_store = new IngameFriendStore();

		/// <summary>
		/// "host:port" of the game server, set by SetServerAddress.
		/// </summary>
		private string server_address;

		/// <summary>
		/// Given by the login request; every later request carries it.
		/// </summary>
		private string session_key;

		/// <summary>
		/// The one client, on an object of its own that lives for the whole process; made on the
		/// first call.
		/// </summary>
		public static GameServerClient GetInstance()
		{
			// Unity's overloaded == also treats a destroyed component as null, so if the object
			// was destroyed a fresh client with an empty session and no session key replaces it.
			if (instance == null)
			{
				GameObject go = new GameObject("GameServerClient");
				// Keeping the object across scene loads is what lets the session key and session
				// data outlive a scene change.
				DontDestroyOnLoad(go);
				instance = go.AddComponent<GameServerClient>();
			}
			return instance;
		}

		public GameSession GetSession()
		{
			// Returns the field itself, not a copy, so callers and the routines below work on the
			// same data.
			return this.session;
		}

		// 서버 주소 (host:port)
		public void SetServerAddress(string address)
		{
			this.server_address = address;
		}

		/// <summary>
		/// Posts the request as JSON to http://address/req_name and, by the time the yielding
		/// routine resumes, has copied the answer into recv. A call that fails puts the error in
		/// "result".
		/// </summary>
		public IEnumerator SendRequest(string req_name, JsonDic send, JsonDic recv)
		{
			// A new header set per call, so a Session header never carries over from an earlier
			// request.
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Content-Type"] = "application/json";
			// Skipped before login and while login_req is running, since login_req clears the key
			// first.
			if (this.session_key != null)
			{
				headers["Session"] = this.session_key;
			}
			// The body is the request dictionary serialized to a JSON string and encoded as UTF-8;
			// passing post data makes Unity's WWW send a POST.
			WWW www = new WWW("http://" + this.server_address + "/" + req_name, System.Text.Encoding.UTF8.GetBytes(send.ConvertToString()), headers);
			// Yielding the WWW suspends this coroutine until the download is done, whether it
			// succeeded or failed.
			yield return www;

			JsonDic answer = null;
			// The body is parsed only when the transfer reported no error; on an error answer
			// stays null and the error text is used below.
			if (string.IsNullOrEmpty(www.error))
			{
				// The as cast leaves answer null when the parsed body is anything other than a
				// JsonDic, for example a JSON array or a bare string.
				answer = Json.Deserialize(www.text) as JsonDic;
			}
			if (answer == null)
			{
				// A transport error wins; otherwise the answer was unreadable, so a login would
				// report "invalid answer : login_req". Only the "result" key is written in this
				// case.
				recv["result"] = string.IsNullOrEmpty(www.error) ? "invalid answer : " + req_name : www.error;
				// Ends the coroutine without copying, so callers see just the error in "result"
				// and compare it against "ok" like a server answer.
				yield break;
			}
			// A readable answer is copied into the caller's dictionary whatever its "result"
			// value, so server-side errors reach the caller the same way as successes.
			recv.CopyFrom(answer);
		}

		// 에러 보고
		public void ReportError(string result)
		{
			// Writes the text to the Unity error log with a prefix and then shows the shared
			// request-error popup with the unprefixed text.
			Debug.LogError("game server : " + result);
			GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(result);
		}

		/// <summary>
		/// Logs in as the account (id and type); later requests act for it.
		/// </summary>
		public IEnumerator login_req(string account_id, string account_type, string id_type, int market_type, JsonDic arg_recv_info)
		{
			// Each request routine uses its own send and receive dictionaries and copies into the
			// caller's only at the end.
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			send_msg.Add("account_id", account_id);
			send_msg.Add("account_type", account_type);
			send_msg.Add("id_type", id_type);
			send_msg.Add("market_type", market_type);

			// Clearing first sends the login without an old Session header and leaves no key
			// stored if this login fails, so later requests go without one.
			this.session_key = null;
			yield return this.SendRequest("login_req", send_msg, recv_info);

			// Only an "ok" answer stores the key and the account; any other result leaves the
			// session's account fields as they were.
			if ("ok" == recv_info.GetString("result"))
			{
				this.session_key = recv_info.GetString("session_key");
				this.session.account_id = account_id;
				this.session.account_type = account_type;
			}

			// Copied after the session update, so a caller that sees "ok" can already read the new
			// session state.
			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// Server time and the patches applied on the server.
		/// </summary>
		public IEnumerator load_server_info_req(JsonDic arg_recv_info, ResponseCallback arg_callback, bool arg_reconnect, bool arg_background)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			// Both flags go to the server unchanged; the client does nothing else with them.
			send_msg.Add("reconnect", arg_reconnect);
			send_msg.Add("background", arg_background);

			yield return this.SendRequest("load_server_info_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				// DateTime.Parse throws if the text can't be read as a date, which stops the
				// coroutine before the copy and the callback run.
				this.session.server_time = DateTime.Parse(recv_info.GetString("server_time"));
				// Loads the patch settings that later calls read through
				// VersionConfig.IsPatchApplied, so this request needs to finish before the
				// challenge routines that check patches.
				VersionConfig.LoadVersionConfig(recv_info.GetDic("version_config"));
			}

			// The callback gets the caller's dictionary after the copy, so the callback and the
			// yielding caller see the same data.
			arg_recv_info.CopyFrom(recv_info);
			if (arg_callback != null)
			{
				arg_callback(arg_recv_info);
			}
		}

		/// <summary>
		/// The user's account and totals, the rival sponsor and the PvP settings; "created" when the
		/// server made the user just now.
		/// </summary>
		public IEnumerator load_user_req(JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("load_user_req", send_msg, recv_info);

			string result = recv_info.GetString("result");
			// "created" is handled like "ok", because a just-made user still comes with a full
			// user record to load.
			if ("ok" == result || "created" == result)
			{
				// The nested "_user" record supplies the uid and nickname; the other keys come
				// from the top level of the answer.
				JsonDic user = recv_info.GetDic("_user");
				this.session.user_uid = user.GetInt("user_uid");
				this.session.nickname = user.GetString("nickname");
				this.session.SetUserGame(recv_info.GetDic("_user_game"));
				this.session.mercenary.Parse(recv_info.GetDic("mercenary"));
				// Also refreshes the global game configuration from this answer, not only the
				// session.
				DS.GameConfig.GetInstance().Set(recv_info.GetDic("game_config"));
				// The foreach casts each element to JsonDic, so an element of another type throws;
				// a later entry of a type replaces an earlier one, and types other than "exp" and
				// "gold" are ignored.
				foreach (JsonDic boost_info in recv_info.GetArray("_user_boost"))
				{
					// Each entry gets a fresh RewardBoost with only its ratio set from the answer.
					RewardBoost boost = new RewardBoost();
					boost.ratio = boost_info.GetDouble("ratio");
					if ("exp" == boost_info.GetString("type"))
					{
						this.session.GetBoostInfo().exp_boost = boost;
					}
					else if ("gold" == boost_info.GetString("type"))
					{
						this.session.GetBoostInfo().gold_boost = boost;
					}
				}
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		// 업적
		public IEnumerator load_user_achievement_req(JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("load_user_achievement_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				// Achievements are refreshed only on "ok"; other results leave the session's list
				// untouched.
				this.session.UpdateAchievements(recv_info.GetArray("_user_achievement"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		// 챌린지 모드 정보
		public IEnumerator load_user_new_challenge_mode_req(JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("load_user_new_challenge_mode_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				// The user's challenge-mode record and the general challenge info are passed
				// together; the recharge routines below pass null for the second.
				this.session.SetChallengeMode(recv_info.GetDic("_user_new_challenge_mode"), recv_info.GetDic("challenge_info"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// The user's in-game friend slots and invitation count; "created" when the server set
		/// them up just now.
		/// </summary>
		public IEnumerator load_user_ingame_friend_req(JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("load_user_ingame_friend_req", send_msg, recv_info);

			string result = recv_info.GetString("result");
			// As with load_user_req, a just-created friend record counts as success.
			if ("ok" == result || "created" == result)
			{
				// Only the slot limit and the invitation count are kept in the session; any other
				// data stays in the copied answer for the caller.
				this.session.GetFriendLists().SetMaxFriendCount(recv_info.GetInt("max_friend_count"));
				this.session.GetFriendLists().SetInvitationCount(recv_info.GetInt("invitation_count"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// The user's VIP record; "no data" when the user has none.
		/// </summary>
		public IEnumerator load_user_vip_req(JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("load_user_vip_req", send_msg, recv_info);

			// A "no data" answer is not "ok", so the session keeps whatever VIP state it already
			// had.
			if ("ok" == recv_info.GetString("result"))
			{
				this.session.SetVip(recv_info.GetDic("user_vip"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		// 서브 퀘스트
		public IEnumerator load_user_sub_quest_req(JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("load_user_sub_quest_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				// Both the mission list and the train quest list are loaded here, whichever sub
				// quest patch is on.
				this.session.GetSubQuestMission().ParseMissions(recv_info.GetArray("_user_sub_quest_mission"));
				this.session.GetSubQuestTrain().ParseTrainQuests(recv_info.GetArray("_user_sub_train_quest"));
				// The train quest midnight comes as text; DateTime.Parse throws on text it can't
				// read, which ends the coroutine before the copy.
				this.session.GetSubQuestTrain().sub_quest_train_midnight = DateTime.Parse(recv_info.GetString("sub_quest_train_midnight"));
				this.session.GetSubQuestTrain().ParseDaily(recv_info.GetDic("_user_sub_train_quest_daily"));
				this.session.GetSubQuestMission().ParseComplete(recv_info.GetDic("_user_sub_quest_mission_complete"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// The sub quest mission progress and the missions of that mission type.
		/// </summary>
		public IEnumerator load_user_sub_quest_mission_progress_req(int type, JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			// The mission type picks which progress record and missions the server returns.
			send_msg.Add("type", type);

			yield return this.SendRequest("load_user_sub_quest_mission_progress_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				// Progress is parsed before the mission list, and both come from the same answer.
				this.session.GetSubQuestMission().Parse(recv_info.GetDic("_user_sub_quest_mission_progress"));
				this.session.GetSubQuestMission().ParseMissions(recv_info.GetArray("_user_sub_quest_mission"));
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		/// <summary>
		/// The user's characters; "created" when the server made the first one just now.
		/// </summary>
		public IEnumerator load_user_pc_req(JsonDic arg_recv_info)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("load_user_pc_req", send_msg, recv_info);

			string result = recv_info.GetString("result");
			// A first character just made by the server arrives in the same "_pc" list as existing
			// ones.
			if ("ok" == result || "created" == result)
			{
				// Cleared only on success, so a failed request keeps the old character list and a
				// good one replaces it entirely.
				this.session.pcs.Clear();
				foreach (JsonDic pc in recv_info.GetArray("_pc"))
				{
					// Each character dictionary becomes a new PlayerCharacter in the server's
					// order.
					this.session.pcs.Add(new PlayerCharacter(pc));
				}
			}

			arg_recv_info.CopyFrom(recv_info);
		}

		// 가디언
		public IEnumerator load_user_guardian_req(JsonDic arg_recv_info, ResponseCallback arg_callback)
		{
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			yield return this.SendRequest("load_user_guardian_req", send_msg, recv_info);

			if ("ok" == recv_info.GetString("result"))
			{
				// The arrays from the answer are stored as they are, replacing the previous
				// guardian data.
				this.session.guardians = recv_info.GetArray("_guardians");
				this.session.guardian_slots = recv_info.GetArray("_user_guardian_slot");
			}

			// The callback, when given, runs after the copy, the same way as in
			// load_server_info_req.
			arg_recv_info.CopyFrom(recv_info);
			if (arg_callback != null)
			{
				arg_callback(arg_recv_info);
			}
		}

		// 마지막으로 플레이한 캐릭터
		public IEnumerator load_user_last_pc_req(JsonDic result)
		{
			// Nothing is sent here; the request goes out when the returned enumerator is first
			// advanced, for example by a yield in a running coroutine.
			alm routine = new alm();
			routine.owner = this;
			// The answer is later copied into this dictionary by the routine's MoveNext.
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		public IEnumerator StartChallengeStep1(int challenge_mode_ref_id, JsonDic result)
		{
			// Like the other factory methods below, this only fills the routine's fields and
			// returns it; the request starts on the first MoveNext.
			ala routine = new ala();
			routine.mxq = this;
			// mxj is the value MoveNext puts into the request as challenge_mode_ref_id.
			routine.mxj = challenge_mode_ref_id;
			routine.mxo = challenge_mode_ref_id;
			// mxl is the dictionary MoveNext copies the server's answer into.
			routine.mxl = result;
			routine.mxp = result;
			return routine;
		}

		public IEnumerator StartChallengeStep2(JsonDic result)
		{
			// The routine picks the current character itself, so one must be selected before this
			// runs.
			StartChallengeStep2Routine routine = new StartChallengeStep2Routine();
			routine.owner = this;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		// 챌린지 전투 시작
		public IEnumerator StartChallengeStep2V1(JsonDic result)
		{
			StartChallengeStep2V1Routine routine = new StartChallengeStep2V1Routine();
			routine.owner = this;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		/// <summary>
		/// The score and boss level are sent as given; the client checks neither value.
		/// </summary>
		public IEnumerator FinishChallengeBattle(int battle_score, int boss_level, JsonDic result)
		{
			FinishChallengeBattleRoutine routine = new FinishChallengeBattleRoutine();
			routine.owner = this;
			routine.battleScore = battle_score;
			routine.battleScoreParam = battle_score;
			routine.bossLevel = boss_level;
			routine.bossLevelParam = boss_level;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		/// <summary>
		/// Same inputs as FinishChallengeBattle, but that routine always sends the battle record,
		/// with no patch check.
		/// </summary>
		public IEnumerator FinishChallengeBattleV1(int battle_score, int boss_level, JsonDic result)
		{
			FinishChallengeBattleV1Routine routine = new FinishChallengeBattleV1Routine();
			routine.owner = this;
			routine.battleScore = battle_score;
			routine.battleScoreParam = battle_score;
			routine.bossLevel = boss_level;
			routine.bossLevelParam = boss_level;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		/// <summary>
		/// Takes no input; the server decides the recharge and the routine stores the new
		/// challenge-mode and game records.
		/// </summary>
		public IEnumerator RechargeChallengeCount(JsonDic result)
		{
			RechargeChallengeCountRoutine routine = new RechargeChallengeCountRoutine();
			routine.owner = this;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		public IEnumerator RechargeChallengeCountV1(JsonDic result)
		{
			RechargeChallengeCountV1Routine routine = new RechargeChallengeCountV1Routine();
			routine.owner = this;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		/// <summary>
		/// The page is sent to the server and, on success, also stored as the ranking's current
		/// page.
		/// </summary>
		public IEnumerator GetChallengeRanking(int challenge_mode_ref_id, int page, JsonDic result)
		{
			GetChallengeRankingRoutine routine = new GetChallengeRankingRoutine();
			routine.owner = this;
			routine.challengeModeRefId = challenge_mode_ref_id;
			routine.challengeModeRefIdParam = challenge_mode_ref_id;
			routine.page = page;
			routine.pageParam = page;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		/// <summary>
		/// Only asks the server; the routine changes no session state.
		/// </summary>
		public IEnumerator CheckWeeklyReward(JsonDic result)
		{
			CheckWeeklyRewardRoutine routine = new CheckWeeklyRewardRoutine();
			routine.owner = this;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		/// <summary>
		/// On success the session's cash is replaced by the server's figure.
		/// </summary>
		public IEnumerator GetWeeklyReward(JsonDic result)
		{
			GetWeeklyRewardRoutine routine = new GetWeeklyRewardRoutine();
			routine.owner = this;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		/// <summary>
		/// team_data is not sent to the server; on success it becomes the battle context's game
		/// mode.
		/// </summary>
		public IEnumerator StartEventBattle(int map_ref_id, int team_type, string team_member_account_id, string team_member_account_type, int team_member_uid, aga team_data, JsonDic result)
		{
			StartEventBattleRoutine routine = new StartEventBattleRoutine();
			routine.owner = this;
			routine.mapRefId = map_ref_id;
			routine.mapRefIdParam = map_ref_id;
			routine.teamType = team_type;
			routine.teamTypeParam = team_type;
			routine.teamMemberAccountId = team_member_account_id;
			routine.teamMemberAccountIdParam = team_member_account_id;
			routine.teamMemberAccountType = team_member_account_type;
			routine.teamMemberAccountTypeParam = team_member_account_type;
			routine.teamMemberUid = team_member_uid;
			routine.teamMemberUidParam = team_member_uid;
			routine.teamData = team_data;
			routine.teamDataParam = team_data;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		public IEnumerator FinishEventBattle(JsonDic result)
		{
			FinishEventBattleRoutine routine = new FinishEventBattleRoutine();
			routine.owner = this;
			routine.result = result;
			routine.resultParam = result;
			return routine;
		}

		// 친구 캐릭터 정보
		public IEnumerator LoadFriendCharacters(string friend_account_id, string friend_account_type, JsonDic result)
		{
			// Forwards with the same arguments; the result dictionary is filled by the forwarded
			// routine.
			return this.load_friend_info_player_characters_req(friend_account_id, friend_account_type, result);
		}

		// 초대한 친구의 리더 가디언
		public IEnumerator LoadFriendLeaderGuardian(string friend_account_id, string friend_account_type, JsonDic result)
		{
			// Forwards with the same arguments to load_friend_info_guardian_leader_req.
			return this.load_friend_info_guardian_leader_req(friend_account_id, friend_account_type, result);
		}

		// 휴면 친구 초대 목록
		public IEnumerator LoadDormancyFriendInvitations(JsonDic result)
		{
			// Forwards to load_dormancy_friend_invitation_list_req.
			return this.load_dormancy_friend_invitation_list_req(result);
		}

		private sealed partial class ala : IEnumerator, IDisposable, IEnumerator<object>
		{
			/// <summary>
			/// mxh holds the request body built in the first step.
			/// </summary>
			internal JsonDic mxh;

			/// <summary>
			/// mxi receives the answer that SendRequest fills in.
			/// </summary>
			internal JsonDic mxi;

			internal int mxj;

			internal JsonDic mxk;

			internal JsonDic mxl;

			/// <summary>
			/// mxm is the step number that MoveNext switches on: 0 at the start, 1 while waiting
			/// for the answer, -1 when finished.
			/// </summary>
			internal int mxm;

			/// <summary>
			/// mxn is what Current returns: the SendRequest enumerator while the request runs.
			/// </summary>
			internal object mxn;

			internal int mxo;

			internal JsonDic mxp;

			/// <summary>
			/// mxq is the client whose SendRequest and session the routine uses.
			/// </summary>
			internal GameServerClient mxq;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.mxn;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.mxn;
				}
			}

			[DebuggerHidden]
			public ala()
			{
			}

			public bool MoveNext()
			{
				bool result;
				// The step is read and then set to -1 before any work, so an exception inside a
				// step leaves the routine finished instead of repeating that step.
				uint num = (uint)this.mxm;
				this.mxm = -1;
				switch (num)
				{
				case 0u:
					this.mxh = new JsonDic();
					this.mxi = new JsonDic();
					this.mxh.Add("challenge_mode_ref_id", this.mxj);
					// Yielding the nested SendRequest enumerator makes Unity run it to completion
					// before calling MoveNext again, so step 1 always sees a filled answer.
					this.mxn = this.mxq.SendRequest("start_new_challenge_mode_battle_step1_v1_req", this.mxh, this.mxi);
					// Setting the step only after the request has started means the next call goes
					// to case 1.
					this.mxm = 1;
					result = true;
					return result;
				case 1u:
					if (this.mxi.GetString("result") == "ok")
					{
						// Kept in a field and handed to the session as the current challenge info.
						this.mxk = this.mxi.GetDic("challenge_info");
						this.mxq.session.SetChallengeInfo(this.mxk);
					}
					// Copied whatever the result, so the caller reads "result" from its own
					// dictionary.
					this.mxl.CopyFrom(this.mxi);
					this.mxm = -1;
					break;
				}
				// Step -1, or any other value, ends the enumeration without doing anything.
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				// Disposing marks the routine finished, so a later MoveNext returns false.
				this.mxm = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				// A routine can't be restarted; a new one comes from StartChallengeStep1.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Sends the step 2 request for the current character, then refreshes achievements and
		/// whichever sub quest list the patch setting selects.
		/// </summary>
		private sealed class StartChallengeStep2Routine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal PlayerCharacter character;

			internal JsonDic result;

			/// <summary>
			/// 0 before the first MoveNext, 1 while the request runs, -1 once done.
			/// </summary>
			internal int state;

			internal object current;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public StartChallengeStep2Routine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					this.character = this.owner.session.GetCurrentCharacter();
					// Without a current character no request is sent and the routine ends at once,
					// so the caller's dictionary gets no "result" key at all.
					if (this.character == null)
					{
						Debug.Log("start_new_challenge_mode_battle_step2_req : cur character is null");
					}
					else
					{
						// The server is told which character starts the battle by its uid.
						this.request.Add("pc_uid", this.character.GetPcUid());
						this.current = this.owner.SendRequest("start_new_challenge_mode_battle_step2_req", this.request, this.response);
						this.state = 1;
						result = true;
						return result;
					}
					break;
				case 1u:
					if ("ok" == this.response.GetString("result"))
					{
						this.owner.session.UpdateAchievements(this.response.GetArray("_user_achievement"));
						// Reads the setting loaded by load_server_info_req: with sub_quest_v2 on,
						// train quests are updated from this answer, otherwise the mission list
						// is.
						if (VersionConfig.IsPatchApplied("sub_quest_v2"))
						{
							this.owner.session.GetSubQuestTrain().ParseTrainQuests(this.response.GetArray("_user_sub_train_quest"));
						}
						else
						{
							this.owner.session.GetSubQuestMission().ParseMissions(this.response.GetArray("_user_sub_quest_mission"));
						}
					}
					// Copied after the session updates, so a caller seeing "ok" finds the
					// refreshed lists.
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Sends the v1 step 2 request, which carries no character uid, and updates the session the
		/// same way as StartChallengeStep2Routine.
		/// </summary>
		private sealed class StartChallengeStep2V1Routine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public StartChallengeStep2V1Routine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					// The request body is empty; the server works from the session header alone.
					this.current = this.owner.SendRequest("start_new_challenge_mode_battle_step2_v1_req", this.request, this.response);
					this.state = 1;
					result = true;
					return result;
				case 1u:
					if (this.response.GetString("result") == "ok")
					{
						this.owner.session.UpdateAchievements(this.response.GetArray("user_achievement"));
						// Same patch choice as in the non-v1 routine: train quests or missions,
						// never both.
						if (VersionConfig.IsPatchApplied("sub_quest_v2"))
						{
							this.owner.session.GetSubQuestTrain().ParseTrainQuests(this.response.GetArray("_user_sub_train_quest"));
						}
						else
						{
							this.owner.session.GetSubQuestMission().ParseMissions(this.response.GetArray("_user_sub_quest_mission"));
						}
					}
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Reports a finished challenge battle and applies the rewards the server grants to the
		/// local totals and the current character.
		/// </summary>
		private sealed class FinishChallengeBattleRoutine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal PlayerCharacter character;

			internal int battleScore;

			internal int bossLevel;

			internal int gold;

			/// <summary>
			/// Set from the answer's grade_updated flag; the best-score rewards are applied only
			/// when it is true.
			/// </summary>
			internal bool gradeUpdated;

			internal int bestScoreGold;

			internal int bestScoreCash;

			internal int bestScoreFriendshipPoint;

			internal List<object> bestScoreRewardItems;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal int battleScoreParam;

			internal int bossLevelParam;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public FinishChallengeBattleRoutine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					this.character = this.owner.session.GetCurrentCharacter();
					// With no current character the routine logs an error and ends without
					// sending, leaving the caller's dictionary without a "result" key.
					if (this.character == null)
					{
						Debug.LogError("pc is null");
					}
					else
					{
						this.request.Add("battle_score", this.battleScore);
						this.request.Add("boss_level", this.bossLevel);
						// The battle record is attached only when the challenge_mode_battle_record
						// patch is applied; otherwise the server gets just the score and boss
						// level.
						if (VersionConfig.IsPatchApplied("challenge_mode_battle_record"))
						{
							this.request.Add("battle_record", this.owner.session.GetBattleContext().battle_record.GetEntries());
						}
						this.current = this.owner.SendRequest("new_challenge_mode_battle_finished_req", this.request, this.response);
						this.state = 1;
						result = true;
						return result;
					}
					break;
				case 1u:
					if ("ok" == this.response.GetString("result"))
					{
						// The server's gold is a gain added to local gold: with 500 held and gold
						// 120 the session then holds 620.
						this.gold = this.response.GetInt("gold");
						this.owner.session.SetGold(this.owner.session.GetGold() + this.gold);
						this.gradeUpdated = this.response.GetBool("grade_updated");
						if (this.gradeUpdated)
						{
							// Best-score rewards are added on top, so with gold_to_best_score 50
							// the total from the example above becomes 670.
							this.bestScoreGold = this.response.GetInt("gold_to_best_score");
							this.bestScoreCash = this.response.GetInt("cash_to_best_score");
							this.bestScoreFriendshipPoint = this.response.GetInt("friendship_point_to_best_score");
							this.owner.session.SetGold(this.owner.session.GetGold() + this.bestScoreGold);
							// Cash and friendship points are increased by the best-score amounts,
							// not replaced.
							this.owner.session.SetCash(this.owner.session.cash + this.bestScoreCash);
							this.owner.session.friendship_point += this.bestScoreFriendshipPoint;
							this.bestScoreRewardItems = this.response.GetArray("reward_items_to_best_score");
							// Best-score items go to the character chosen at the start of this
							// routine, even if another character has become current meanwhile.
							this.character.AddRewardItems(this.bestScoreRewardItems);
						}
						// The VIP record is replaced with the one in the answer, since a finish
						// can change it.
						this.owner.session.SetVip(this.response.GetDic("user_vip"));
						// The challenge info after the finish (best score, rank), as the lobby shows it.
						this.owner.session.SetChallengeInfo(this.response.GetDic("challenge_info"));
					}
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Reports a finished challenge battle through the v1 request; it always sends the battle
		/// record and does not update the challenge info afterwards.
		/// </summary>
		private sealed class FinishChallengeBattleV1Routine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal PlayerCharacter character;

			internal int battleScore;

			internal int bossLevel;

			internal int gold;

			internal bool gradeUpdated;

			internal int bestScoreGold;

			internal int bestScoreCash;

			internal int bestScoreFriendshipPoint;

			internal List<object> bestScoreRewardItems;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal int battleScoreParam;

			internal int bossLevelParam;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public FinishChallengeBattleV1Routine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					this.character = this.owner.session.GetCurrentCharacter();
					if (this.character == null)
					{
						Debug.LogError("pc is null");
					}
					else
					{
						this.request.Add("battle_score", this.battleScore);
						this.request.Add("boss_level", this.bossLevel);
						// The battle record entries come from the session's battle context and are
						// sent whatever the patch settings are.
						this.request.Add("battle_record", this.owner.session.GetBattleContext().battle_record.GetEntries());
						this.current = this.owner.SendRequest("new_challenge_mode_battle_finished_v1_req", this.request, this.response);
						this.state = 1;
						result = true;
						return result;
					}
					break;
				case 1u:
					if (this.response.GetString("result") == "ok")
					{
						// Rewards are applied as in FinishChallengeBattleRoutine: the gold gain
						// first, then the best-score gold, cash, friendship points and items if
						// the grade was updated.
						this.gold = this.response.GetInt("gold");
						this.owner.session.SetGold(this.owner.session.GetGold() + this.gold);
						this.gradeUpdated = this.response.GetBool("grade_updated");
						if (this.gradeUpdated)
						{
							this.bestScoreGold = this.response.GetInt("gold_to_best_score");
							this.bestScoreCash = this.response.GetInt("cash_to_best_score");
							this.bestScoreFriendshipPoint = this.response.GetInt("friendship_point_to_best_score");
							this.owner.session.SetGold(this.owner.session.GetGold() + this.bestScoreGold);
							this.owner.session.SetCash(this.owner.session.cash + this.bestScoreCash);
							this.owner.session.friendship_point += this.bestScoreFriendshipPoint;
							this.bestScoreRewardItems = this.response.GetArray("reward_items_to_best_score");
							this.character.AddRewardItems(this.bestScoreRewardItems);
						}
						// The VIP record is replaced from the answer; the challenge info stays as
						// it was.
						this.owner.session.SetVip(this.response.GetDic("user_vip"));
					}
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Asks the server to recharge the challenge count and stores the new challenge-mode record
		/// and game record it returns.
		/// </summary>
		private sealed class RechargeChallengeCountRoutine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal JsonDic challengeMode;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public RechargeChallengeCountRoutine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					this.current = this.owner.SendRequest("recharge_new_challenge_mode_count_req", this.request, this.response);
					this.state = 1;
					result = true;
					return result;
				case 1u:
					if ("ok" == this.response.GetString("result"))
					{
						this.challengeMode = this.response.GetDic("_user_new_challenge_mode");
						// null is passed for the general challenge info, since this answer has
						// only the user's challenge-mode record.
						this.owner.session.SetChallengeMode(this.challengeMode, null);
						// The game record is replaced too, because the recharge can change the
						// user's totals held there.
						this.owner.session.SetUserGame(this.response.GetDic("_user_game"));
					}
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Same work as RechargeChallengeCountRoutine but through the v1 request name.
		/// </summary>
		private sealed class RechargeChallengeCountV1Routine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal JsonDic challengeMode;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public RechargeChallengeCountV1Routine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					this.current = this.owner.SendRequest("recharge_new_challenge_mode_count_v1_req", this.request, this.response);
					this.state = 1;
					result = true;
					return result;
				case 1u:
					if (this.response.GetString("result") == "ok")
					{
						this.challengeMode = this.response.GetDic("_user_new_challenge_mode");
						this.owner.session.SetChallengeMode(this.challengeMode, null);
						this.owner.session.SetUserGame(this.response.GetDic("_user_game"));
					}
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Loads one page of the ranking for a challenge mode and stores the rankers and the page
		/// number in the session.
		/// </summary>
		private sealed class GetChallengeRankingRoutine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal int challengeModeRefId;

			internal int page;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal int challengeModeRefIdParam;

			internal int pageParam;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public GetChallengeRankingRoutine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					// The mode id and page are sent as given; the client does not check the page
					// range.
					this.request.Add("challenge_mode_ref_id", this.challengeModeRefId);
					this.request.Add("page", this.page);
					this.current = this.owner.SendRequest("get_new_challenge_mode_ranking_req", this.request, this.response);
					this.state = 1;
					result = true;
					return result;
				case 1u:
					if (this.response.GetString("result") == "ok")
					{
						this.owner.session.SetRankers(this.response.GetDic("rankers"));
						// The stored page is the one requested, not a page number read from the
						// answer.
						this.owner.session.GetChallengeRanking().SetPage(this.page);
					}
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Asks whether a weekly reward is available; the answer only goes to the caller, with no
		/// session change.
		/// </summary>
		private sealed class CheckWeeklyRewardRoutine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public CheckWeeklyRewardRoutine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					this.current = this.owner.SendRequest("check_new_challenge_mode_weekly_reward_req", this.request, this.response);
					this.state = 1;
					result = true;
					return result;
				// Copied with no check of "result", since nothing here depends on success.
				case 1u:
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Claims the weekly reward; on success the session's cash takes the server's figure.
		/// </summary>
		private sealed class GetWeeklyRewardRoutine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public GetWeeklyRewardRoutine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					this.current = this.owner.SendRequest("get_new_challenge_mode_weekly_reward_req", this.request, this.response);
					this.state = 1;
					result = true;
					return result;
				case 1u:
					if (this.response.GetString("result") == "ok")
					{
						// Sets cash to the server's total instead of adding a reward amount to the
						// local value.
						this.owner.session.SetCash(this.response.GetLong("cash"));
					}
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Starts an event battle on a map for the current character with the chosen team member,
		/// then stores the field, energy, RP and team data from the answer.
		/// </summary>
		private sealed class StartEventBattleRoutine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal PlayerCharacter character;

			internal int mapRefId;

			internal int teamType;

			internal string teamMemberAccountId;

			internal string teamMemberAccountType;

			internal int teamMemberUid;

			internal List<object> fieldBattleInfo;

			internal List<object> fieldMonsterInfo;

			internal JsonDic energyInfo;

			internal JsonDic rpInfo;

			internal JsonDic teamInfo;

			internal aga teamData;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal int mapRefIdParam;

			internal int teamTypeParam;

			internal string teamMemberAccountIdParam;

			internal string teamMemberAccountTypeParam;

			internal int teamMemberUidParam;

			internal aga teamDataParam;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public StartEventBattleRoutine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					this.character = this.owner.session.GetCurrentCharacter();
					// Without a current character the routine logs and ends without sending, so
					// the caller's dictionary gets no "result" key.
					if (this.character == null)
					{
						Debug.Log("start_event_battle_req : cur character is null");
					}
					else
					{
						this.request.Add("pc_uid", this.character.GetPcUid());
						this.request.Add("map_ref_id", this.mapRefId);
						this.request.Add("team_type", this.teamType);
						// The team member is named by account id, account type and uid together,
						// each passed through as given.
						this.request.Add("team_member_account_id", this.teamMemberAccountId);
						this.request.Add("team_member_account_type", this.teamMemberAccountType);
						this.request.Add("team_member_uid", this.teamMemberUid);
						this.current = this.owner.SendRequest("start_event_battle_req", this.request, this.response);
						this.state = 1;
						result = true;
						return result;
					}
					break;
				case 1u:
					if ("ok" == this.response.GetString("result"))
					{
						this.fieldBattleInfo = this.response.GetArray("_user_field_battle_info");
						this.fieldMonsterInfo = this.response.GetArray("_field_monster_info");
						this.energyInfo = this.response.GetDic("energy_info");
						this.rpInfo = this.response.GetDic("rp_info");
						this.teamInfo = this.response.GetDic("team_info");
						// Friendship points are written through the shared GameServerClient instance from GetInstance
						// rather than through owner.session.
						GameServerClient.GetInstance().GetSession().friendship_point = this.response.GetInt("friendship_point");
						// Energy and RP come from nested dictionaries with the values and their
						// last charge times; DateTime.Parse throws on times it can't read, ending
						// the routine before the copy.
						this.character.SetEnergy(this.energyInfo.GetInt("energy"));
						this.character.SetLastEnergyChargedTime(DateTime.Parse(this.energyInfo.GetString("last_energy_charged_time")));
						this.character.SetRp(this.rpInfo.GetInt("rp"));
						this.character.SetLastRpChargedTime(DateTime.Parse(this.rpInfo.GetString("last_rp_charged_time")));
						// The field battles, monsters and team are stored together in one call.
						this.owner.session.SetFieldInfo(this.fieldBattleInfo, this.fieldMonsterInfo, this.teamInfo);
						this.owner.session.GetBattleContext().game_mode = this.teamData;
						this.owner.session.UpdateAchievements(this.response.GetArray("_user_achievement"));
					}
					else if ("not enough energy" == this.response.GetString("result"))
					{
						Debug.Log("cannot enter dungeon, not enough energy");
					}
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Finishes an event battle. It overwrites the character and totals with the server's
		/// values and hands before/after pairs to SetUserGame for the result display.
		/// </summary>
		private sealed class FinishEventBattleRoutine : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal PlayerCharacter character;

			internal List<object> clearedBattles;

			internal List<object> droppedItems;

			internal List<object> guardianSlots;

			internal List<object> guardians;

			internal long previousGold;

			internal long previousExp;

			internal short previousLevel;

			internal int previousStat1;

			internal int previousStat2;

			internal int previousStat3;

			internal int previousStat4;

			internal long previousCash;

			internal int goldAtStart;

			internal RewardBoost expBoost;

			internal RewardBoost goldBoost;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public FinishEventBattleRoutine()
			{
			}

			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					// The character is fixed at the first step; the answer's values are written
					// into this same character later.
					this.character = this.owner.session.GetCurrentCharacter();
					if (this.character == null)
					{
						Debug.Log("event_battle_finished_req : cur character is null");
					}
					else
					{
						this.request.Add("pc_uid", this.character.GetPcUid());
						this.current = this.owner.SendRequest("event_battle_finished_req", this.request, this.response);
						this.state = 1;
						result = true;
						return result;
					}
					break;
				case 1u:
					if ("ok" == this.response.GetString("result"))
					{
						this.clearedBattles = this.response.GetArray("_user_field_battle_cleared");
						this.droppedItems = this.response.GetArray("dropped_item_list");
						this.guardianSlots = this.response.GetArray("_user_guardian_slot");
						this.guardians = this.response.GetArray("_guardians");
						// Snapshots are taken before the server values overwrite them, and SetUserGame
						// gets each before/after pair. With 1000 gold held and user_gold 1300, the
						// gold delta passed is 300.
						this.previousGold = this.owner.session.GetGold();
						this.previousExp = this.character.GetExp();
						this.previousLevel = this.character.GetLevel();
						this.previousStat1 = this.character.GetStats().attack;
						this.previousStat2 = this.character.GetStats().defense;
						this.previousStat3 = this.character.GetStats().max_hp;
						this.previousStat4 = this.character.GetStats().critical;
						this.previousCash = this.owner.session.cash;
						// This is read at the same point as previousGold, so both gold deltas
						// passed to SetUserGame are equal here.
						this.goldAtStart = this.owner.session.GetGold();
						// Gold, exp, level, HP, energy and passive skill points are overwritten
						// with the server's values, not added to.
						this.owner.session.SetGold(this.response.GetLong("user_gold"));
						this.character.SetExp(this.response.GetLong("pc_exp"));
						// The level arrives as an int and is narrowed to short for the character.
						this.character.SetLevel((short)this.response.GetInt("pc_level"));
						this.character.SetHp(this.response.GetInt("pc_hp"));
						this.character.SetEnergy(this.response.GetInt("pc_energy"));
						this.character.SetPassiveSkillPoint(this.response.GetInt("pc_passive_skill_point"));
						// A boost's ratio is updated only if the session already holds that boost;
						// no new boost is made here.
						this.expBoost = this.owner.session.GetBoostInfo().GetExpBoost();
						if (this.expBoost != null)
						{
							this.expBoost.ratio = this.response.GetDouble("exp_ratio");
						}
						this.goldBoost = this.owner.session.GetBoostInfo().GetGoldBoost();
						if (this.goldBoost != null)
						{
							this.goldBoost.ratio = this.response.GetDouble("gold_ratio");
						}
						this.owner.session.SetCash(this.previousCash);
						// SetBattleResult gets the cleared battles and drops, null, the gold
						// gained, then before/after pairs for exp, level, attack, defense, max HP
						// and critical, the previous cash, the second gold figure, and the
						// guardian slots and guardians.
						this.owner.session.SetBattleResult(this.clearedBattles, this.droppedItems, null, this.owner.session.GetGold() - this.previousGold, this.previousExp, this.character.GetExp(), this.previousLevel, this.character.GetLevel(), this.previousStat1, this.character.GetStats().attack, this.previousStat2, this.character.GetStats().defense, this.previousStat3, this.character.GetStats().max_hp, this.previousStat4, this.character.GetStats().critical, this.previousCash, this.owner.session.GetGold() - this.goldAtStart, this.guardianSlots, this.guardians);
						// The dropped items are added to the character after the result has been
						// recorded.
						this.character.AddDroppedItems(this.droppedItems);
						// Achievements from the answer are refreshed last, still inside the "ok"
						// branch.
						this.owner.session.UpdateAchievements(this.response.GetArray("_user_achievement"));
					}
					// Copied for every answer, so the caller reads "result" from its own
					// dictionary.
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}

		private sealed partial class alm : IEnumerator, IDisposable, IEnumerator<object>
		{
			internal JsonDic request;

			internal JsonDic response;

			internal JsonDic result;

			internal int state;

			internal object current;

			internal JsonDic resultParam;

			internal GameServerClient owner;

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public alm()
			{
			}

			/// <summary>
			/// Asks which character the user played last and makes it the current one.
			/// </summary>
			public bool MoveNext()
			{
				bool result;
				uint num = (uint)this.state;
				this.state = -1;
				switch (num)
				{
				case 0u:
					this.request = new JsonDic();
					this.response = new JsonDic();
					// The request body is empty; the server finds the user from the session
					// header.
					this.current = this.owner.SendRequest("load_user_last_pc_req", this.request, this.response);
					this.state = 1;
					result = true;
					return result;
				case 1u:
					if (this.response.GetString("result") == "ok")
					{
						// Only the uid is stored; the character object is looked up from it
						// elsewhere, so this does not need load_user_pc_req to have run first.
						this.owner.session.cur_pc_uid = this.response.GetInt("pc_uid");
					}
					// Copied after the uid is set, so a caller seeing "ok" can read the new
					// current character uid from the session at once.
					this.result.CopyFrom(this.response);
					this.state = -1;
					break;
				}
				result = false;
				return result;
			}

			[DebuggerHidden]
			public void Dispose()
			{
				this.state = -1;
			}

			[DebuggerHidden]
			public void Reset()
			{
				throw new NotSupportedException();
			}
		}
	}
}
