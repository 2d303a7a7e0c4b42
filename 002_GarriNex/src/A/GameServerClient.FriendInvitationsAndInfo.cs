/*
 * Coroutines for friend requests: cooldown resets, slot extension, invitation events, dormancy
 * invitations and loading a friend's characters, guardians, equipment and skills. Each builds a
 * request, yields SendRequest into a fresh local reply dictionary, and on "ok" often writes into
 * shared state: session cash, cooldowns, friend limit and dormancy invitations, or friend_store
 * entries keyed by account id and type. Every path that reaches SendRequest ends by copying the
 * reply into the caller's arg_recv_info, so the caller reads it only after the coroutine has
 * finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.MiniJSON;

namespace A {
	public sealed partial class GameServerClient : MonoBehaviour {
		/// <summary>
		/// This is a coroutine, so it must be started or yielded. recv_info holds the response only
		/// after SendRequest has finished.
		/// </summary>
		public IEnumerator reset_ingame_friend_cool_time_req(string arg_friend_account_id, string arg_friend_account_type, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			// The reply goes into this local dictionary and is copied to arg_recv_info only at the
			// end, so the caller's dictionary stays unchanged while the request is pending.
			JsonDic recv_info = new JsonDic();
			
			send_msg.Add ("friend_account_id", arg_friend_account_id);
			send_msg.Add ("friend_account_type", arg_friend_account_type);
			
			yield return this.SendRequest ("reset_ingame_friend_cool_time_req", send_msg, recv_info);
			
			if ("ok" == recv_info.GetString ("result")) {
				// Cash is overwritten with the server's figure rather than adjusted locally, so
				// the client total matches the server after the reset.
				this.session.SetCash (recv_info.GetLong ("cash"));

				object user_uid_or_zero;
				// TryGetValue forwards the raw value, whatever its JSON type, without converting
				// it, and its bool result is ignored, so a missing key does not stop the update.
				recv_info.TryGetValue("friend_user_uid", out user_uid_or_zero); // user_uid

				string cooltime_until = recv_info.GetString ("cooltime_until");
				
				List<object> an_array_friend_info = new List<object> ();
					
				JsonDic a_friend_info = new JsonDic ();
					
				// These are the keys SetFriendCoolTimes reads for each entry: the requested id and
				// type plus the server's uid and new cooldown end.
				a_friend_info.Add ("friend_account_id", arg_friend_account_id);
				a_friend_info.Add ("friend_account_type", arg_friend_account_type);
				a_friend_info.Add ("friend_user_uid", user_uid_or_zero);
				a_friend_info.Add ("cooltime_until", cooltime_until);
					
				an_array_friend_info.Add (a_friend_info);
					
				// SetFriendCoolTimes receives a list, so the single updated friend is wrapped in a one-element
				// list.
				this.session.SetFriendCoolTimes (an_array_friend_info);
			}
			
			arg_recv_info.CopyFrom (recv_info);
		}
		
		// 친구 슬롯 추가
		public IEnumerator extend_slot_of_user_ingame_friend_req(JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			yield return this.SendRequest ("extend_slot_of_user_ingame_friend_req", send_msg, recv_info);
			
			if ("ok" == recv_info.GetString ("result")) {
				this.session.SetCash (recv_info.GetLong ("cash"));
				// The friend limit is replaced by the server's new maximum instead of being
				// incremented here.
				this.session.GetFriendLists().SetMaxFriendCount(recv_info.GetInt("max_friend_count"));
			}
			
			arg_recv_info.CopyFrom (recv_info);
		}
		
		public IEnumerator get_last_stage_info_of_ingame_friend_req(string arg_friend_account_id, string arg_friend_account_type, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			send_msg.Add ("friend_account_id", arg_friend_account_id);
			send_msg.Add ("friend_account_type", arg_friend_account_type);
			
			yield return this.SendRequest ("get_last_stage_info_of_ingame_friend_req", send_msg, recv_info);
			
			if ("ok" == recv_info.GetString ("result")) {
				// The key has the "id:type" form that friend_store uses; for example, id "u1" and
				// type "g" give "u1:g".
				string an_id = string.Format ("{0}:{1}", arg_friend_account_id, arg_friend_account_type);
				
				// Only the first character stored under that key is updated, and both last-map ids
				// are written onto it.
				PlayerCharacter friend_last_stage_info = this.friend_store.GetFirstCharacter (an_id);
				
				friend_last_stage_info.SetLastMapRefIdNormal (recv_info.GetInt ("last_map_ref_id_normal"));
				friend_last_stage_info.SetLastMapRefIdTrain (recv_info.GetInt ("last_map_ref_id_train"));
			}
			
			arg_recv_info.CopyFrom (recv_info);
		}
		
		// 친구 초대 수락 이벤트
		public IEnumerator accept_friend_invitation_event_req(string account_id, string account_type, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			// The indexer sets the keys on a new dictionary, so it behaves here the same as Add.
			send_msg ["friend_account_id"] = account_id;
			send_msg ["friend_account_type"] = account_type;
			
			yield return this.SendRequest ("accept_friend_invitation_event_req", send_msg, recv_info);
			
			arg_recv_info.CopyFrom (recv_info);
		}
		
		public IEnumerator load_dormancy_friend_invitation_list_req(JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			yield return this.SendRequest ("load_dormancy_friend_invitation_list_req", send_msg, recv_info);
			
			if (recv_info.GetString("result") == "ok") {
				// The list is handed to SetDormancyInvitations as received, without checking its entries here.
				List<object> invitation_list = recv_info.GetArray("_user_dormancy_friend_invitation");
				
				// On a reply that is not "ok", the session's dormancy invitations are left as they
				// were.
				this.session.SetDormancyInvitations(invitation_list);
			}
			
			arg_recv_info.CopyFrom(recv_info);
		}
		
		// 휴먼 유저 초대 요청
		public IEnumerator invite_dormancy_friend_req(string account_id, string account_type, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			send_msg["friend_account_id"] = account_id;
			send_msg["friend_account_type"] = account_type;
			
			yield return this.SendRequest("invite_dormancy_friend_req", send_msg, recv_info);
			
			arg_recv_info.CopyFrom(recv_info);
		}
		
		// 휴먼 유저 초대 이벤트 보상 획득 요청
		public IEnumerator get_dormancy_friend_invitation_event_send_reward_req(string account_id, string account_type, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			send_msg ["friend_account_id"] = account_id;
			send_msg ["friend_account_type"] = account_type;
			
			yield return this.SendRequest ("get_dormancy_friend_invitation_event_send_reward_req", send_msg, recv_info);
			
			if (recv_info.GetString("result") == "ok") {
				this.session.SetCash(recv_info.GetLong("cash"));
			}
			
			arg_recv_info.CopyFrom(recv_info);
		}
		
		// 휴먼 유저 초대 코드 수락
		public IEnumerator accept_dormancy_friend_invitation_event_req(JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			yield return this.SendRequest ("accept_dormancy_friend_invitation_event_req", send_msg, recv_info);
			
			arg_recv_info.CopyFrom(recv_info);
		}
		
		// 기존 친구 정보 요청
		public IEnumerator load_existing_friend_info_once_req(List<string> account_list, int friend_type, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();

			// With an empty list the coroutine ends without a request, so arg_recv_info is never
			// filled and keeps whatever it held before.
			if (account_list.Count > 0) {
				List<object> send_account_list = new List<object>();
				char separator = ':';

				foreach(string item in account_list) {
					// Each entry is split on ':'. The last piece becomes the type and the rest are
					// rejoined into the id, so ids that contain colons survive the split.
					string[] item_splited = item.Split(separator);
					string id = string.Empty;
					string type = string.Empty;
					int index_of_item_splited = 0;

					// Trace for "a:b:c": step 0 gives id "a", step 1 gives id "a:b", step 2 is the
					// last piece and gives type "c". An entry with no colon, such as "abc", yields
					// type "abc" and an empty id.
					while (item_splited.Length > index_of_item_splited) {
						if (item_splited.Length == index_of_item_splited + 1) {
							type = item_splited[index_of_item_splited];
						} else {
							// The separator is added only before a second or later piece, so the
							// id never starts with ':'.
							if (id.Length != 0) {
								id += separator;
							}
							id += item_splited[index_of_item_splited];
						}
						index_of_item_splited += 1;
					}

					JsonDic account_dic = new JsonDic();
					// The server expects underscore-prefixed keys here, unlike the
					// friend_account_id keys used by the other requests in this file.
					account_dic.Add("_account_id", id);
					account_dic.Add("_account_type", type);
					send_account_list.Add(account_dic);
				}
				
				send_msg.Add("account_list", send_account_list);
				// friend_type is sent only alongside a non-empty account list.
				send_msg.Add("friend_type", friend_type);
			} else {
				// Because this exits before SendRequest, load_existing_friend_info_once_req never calls
				// the server for an empty list.
				yield break;
			}
			
			yield return this.SendRequest ("load_existing_friend_info_once_req", send_msg, recv_info);
			
			if ("ok" == recv_info.GetString ("result")) {
				List<object> an_array_friend_info = recv_info.GetArray ("array_friend_info");
				
				// Every entry in the reply refreshes three friend_store records for that friend:
				// characters, guardians and additional info.
				foreach (JsonDic a_friend_info in an_array_friend_info) {
					JsonDic a_account_info = a_friend_info.GetDic ("account_info");
					JsonDic additional_info = a_friend_info.GetDic ("additional_info");
					
					List<object> pc_info = a_friend_info.GetArray ("_pc");
					List<object> guardians_info = a_friend_info.GetArray ("_guardians");
					
					string friend_account_id;
					string friend_account_type;
					int friend_user_uid;
					
					friend_account_id = a_account_info.GetString ("account_id");
					friend_account_type = a_account_info.GetString ("account_type");
					// The user uid comes from the reply's account_info and is used only for
					// SetGuardians.
					friend_user_uid = a_account_info.GetInt ("user_uid");
					
					// SetCharacters and SetGuardians store different data: the one stores characters and
					// the next one stores guardians, both keyed by account id and type.
					this.friend_store.SetCharacters (pc_info, friend_account_id, friend_account_type);
					this.friend_store.SetGuardians (friend_account_id, friend_account_type, friend_user_uid, guardians_info);
					this.friend_store.SetAdditionalInfo (friend_account_id, friend_account_type, additional_info);
				}
			}
			
			arg_recv_info.CopyFrom (recv_info);
		}
		
		public IEnumerator load_friend_info_player_characters_req(string friend_account_id, string friend_account_type, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			send_msg.Add ("friend_account_id", friend_account_id);
			send_msg.Add ("friend_account_type", friend_account_type);
			
			yield return this.SendRequest ("load_friend_info_player_characters_req", send_msg, recv_info);
			
			if ("ok" == recv_info.GetString ("result")) {
				JsonDic friend_info = recv_info.GetDic ("friend_info");
				// The characters and additional info are nested under friend_info, unlike the flat
				// reply of the equipment and skill requests.
				List<object> pc_info = friend_info.GetArray ("_pc");
				JsonDic additional_info = friend_info.GetDic ("additional_info");
				
				// The characters are stored under the requested id and type, not under values
				// taken from the reply.
				this.friend_store.SetCharacters (pc_info, friend_account_id, friend_account_type);
				
				this.friend_store.SetAdditionalInfo (friend_account_id, friend_account_type, additional_info);
			}
			
			arg_recv_info.CopyFrom (recv_info);
		}
		
		public IEnumerator load_friend_info_equip_req(string friend_account_id, string friend_account_type, int friend_pc_uid, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			send_msg.Add ("friend_account_id", friend_account_id);
			send_msg.Add ("friend_account_type", friend_account_type);
			send_msg.Add ("friend_pc_uid", friend_pc_uid);
			
			yield return this.SendRequest ("load_friend_info_equip_req", send_msg, recv_info);
			
			if ("ok" == recv_info.GetString ("result")) {
				List<object> pc_equipslot_array = recv_info.GetArray ("_pc_equipslot");
				List<object> items_array = recv_info.GetArray ("_items");
				
				// Equipment slots and their items are stored together for a single character,
				// chosen by friend_pc_uid under the friend's id and type.
				this.friend_store.SetCharacterEquipment (friend_account_id, friend_account_type, friend_pc_uid, pc_equipslot_array, items_array);
			}
			
			arg_recv_info.CopyFrom (recv_info);
		}
		
		public IEnumerator load_friend_info_skill_active_req(string friend_account_id, string friend_account_type, int friend_pc_uid, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			send_msg.Add ("friend_account_id", friend_account_id);
			send_msg.Add ("friend_account_type", friend_account_type);
			send_msg.Add ("friend_pc_uid", friend_pc_uid);
			
			yield return this.SendRequest ("load_friend_info_skill_active_req", send_msg, recv_info);
			
			if ("ok" == recv_info.GetString ("result")) {
				List<object> pc_skill_active = recv_info.GetArray ("_pc_skill_active");
				List<object> pc_skill_selected = recv_info.GetArray ("_pc_skill_selected");
				
				// Active skills and selected skills arrive as separate arrays and are stored
				// together for the one character.
				this.friend_store.SetCharacterSkills (friend_account_id, friend_account_type, friend_pc_uid, pc_skill_active, pc_skill_selected);
			}
			
			arg_recv_info.CopyFrom (recv_info);
		}
		
		public IEnumerator load_friend_info_guardian_leader_req(string friend_account_id, string friend_account_type, JsonDic arg_recv_info) {
			JsonDic send_msg = new JsonDic();
			JsonDic recv_info = new JsonDic();
			
			send_msg.Add ("friend_account_id", friend_account_id);
			send_msg.Add ("friend_account_type", friend_account_type);
			
			yield return this.SendRequest ("load_friend_info_guardian_leader_req", send_msg, recv_info);
			
			if ("ok" == recv_info.GetString ("result")) {
				List<object> guardians_info = recv_info.GetArray ("_guardians");
				string account_id = recv_info.GetString ("account_id");
				int user_uid = recv_info.GetInt ("user_uid");
				
				// A mismatch between the requested and returned ids is only logged and the method
				// carries on.
				if (account_id != friend_account_id) {
					Debug.LogError ("invalid friend account id ! - " + friend_account_id + ", " + account_id);
				}
				
				// The guardians are stored under the account id returned by the server combined
				// with the requested type, so after a mismatch they end up under a key other than
				// the one requested.
				this.friend_store.SetGuardians (account_id, friend_account_type, user_uid, guardians_info);
			}
			
			arg_recv_info.CopyFrom (recv_info);
		}
	}
}
