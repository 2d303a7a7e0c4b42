/*
 * Holds the sponsor NPC's scripted lines, built once from RefMercenaryNpcSpeech records when the
 * singleton is first accessed, and plays them over time. Records of types 1 and 2 build
 * round-based speech for the chat window and for the rival panel. Types 3 to 5 give each NPC one
 * ready, win and defeat line and register its icon. Each record's speech_code is a ';'-separated
 * list of "round:message" entries, with ',' between alternative messages. Update sends the next
 * chat round to UI_Chat, or the next main round to UI_Rival, whenever its absolute timer passes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using A;
using TelteLor.UI;
using GarriNex.SandBox;

	public class RivalNpcSpeech : MonoBehaviour {
		/// <summary>
		/// Values of record.type; battle types 3 to 5 also select a line in GetNpcSpeechForBattle.
		/// </summary>
		public const int	mercenary_speech_type_sponsor_chat	= 1;
		public const int	mercenary_speech_type_sponsor_main	= 2;
		public const int	mercenary_speech_ready				= 3;
		public const int	mercenary_speech_result_win			= 4;
		public const int	mercenary_speech_result_defeat		= 5;


		bool _run_chat = false;
		bool _run_main_ui = false;
		/// <summary>
		/// These hold absolute Time.time values for the next message, not durations.
		/// </summary>
		float	next_cycle_chat_delay = 0;
		float	next_cycle_main_delay = 0;

		public class MercenaryNpcDesc {
			public int			npcid;
			public string		icon_path;
		}
		public Dictionary<int,MercenaryNpcDesc>	npc_dic = new Dictionary<int, MercenaryNpcDesc> ();
		
		public class MercenaryNpcSpeechData {
			public int			npc_id;
			public string		message_ready;
			public string		message_win;
			public string		message_defeat;
		}
		public Dictionary<int,MercenaryNpcSpeechData>	npc_speech_for_battle = new Dictionary<int, MercenaryNpcSpeechData> ();

		public class SponsorSpeechRoundData {
			public int round;
			public string[]	messages;

			/// <summary>
			/// With several messages, any of them is chosen at random.
			/// </summary>
			public string GetIndexedMessage() {
				if( messages.Length == 1)
					return messages [0];
				return messages [UnityEngine.Random.Range (0, messages.Length)];
			}
		}
		

		public class SponsorSpeechData {
			public int		max_delay;
			public int		max_round;
			public List<SponsorSpeechRoundData>	round_datas = new List<SponsorSpeechRoundData>();

			/// <summary>
			/// Number of parsed round entries, which can differ from max_round, the number of
			/// rounds to play.
			/// </summary>
			public int MaxRound {
				get{
					return round_datas.Count;
				}
			}

			public SponsorSpeechRoundData GetCurRoundData( int round ) {
				// Rounds past the parsed entries reuse the last one: max_round 4 with two entries
				// plays entries 0, 1, 1, 1 and then returns null. Entries are picked by list
				// position, not by their parsed round number.
				if( max_round > round ) {
					int idx = round;
					if( idx >= round_datas.Count )
						idx = round_datas.Count - 1;
					return round_datas[idx];
				}
				return null;
			}

			public void BuildData(RefMercenaryNpcSpeech.RefMercenaryNpcSpeech_Record record) {
				// Each record of this type overwrites the delay and the round limit and appends
				// its rounds to the list.
				max_delay = record.cycle;
				max_round = record.count;
				string[] tmp_desc_datas = record.speech_code.Split(new char[] 
				                                                   {';'}, StringSplitOptions.RemoveEmptyEntries );
				
				foreach(var eq_desc in tmp_desc_datas) {
					if( string.IsNullOrEmpty( eq_desc ) )
						continue;
					
					List<string> plus_str_temp = new List<string>();
					plus_str_temp.AddRange(
						eq_desc.Split ( new char[] 
						               {':'}, StringSplitOptions.RemoveEmptyEntries ) );
					
					if( plus_str_temp.Count != 2 ) {
						UnityEngine.Debug.LogError("Npc Speech round start string is not number");
						// A malformed entry stops parsing of this record; entries already read are
						// kept.
						break;
					}
					
					int round_index = 0;
					
					if( !int.TryParse( plus_str_temp[0], out round_index ) ) {
						UnityEngine.Debug.LogError("Npc Speech round start string is not number");
						break;
					}

					var round_data = new SponsorSpeechRoundData();
					round_data.round = round_index;
					// For "2:A,B" the round is 2 and the messages are A and B.
					round_data.messages = plus_str_temp[1].Split(new char[] 
						                                             {','}, StringSplitOptions.RemoveEmptyEntries );
					round_datas.Add(round_data);
				}
			}
		}

		public class InstanceSponsorSpeechData {
			public SponsorSpeechData
					ownerSpeechData;
			public int		cur_round;

			public void Init(SponsorSpeechData speechData) {
				ownerSpeechData = speechData;
				Reset();
			}

			public void Reset() {
				cur_round =  0;
			}

			public string GetMessage() {
				SponsorSpeechRoundData round_data = ownerSpeechData.GetCurRoundData(cur_round);
				if( round_data == null ) 
					return null;

				string ret_value = round_data.GetIndexedMessage();

				cur_round ++;
				return ret_value;
			}

			public bool IsOver {
				get {
					// Compares against max_round, not the entry count, so a record with count 4
					// and two entries is over after four messages.
					return cur_round >= ownerSpeechData.max_round;
				}
			}
		}

		SponsorSpeechData speechDataForChat = new SponsorSpeechData();
		SponsorSpeechData speechDataForMain = new SponsorSpeechData();


		InstanceSponsorSpeechData	chat_speech = new InstanceSponsorSpeechData();
		InstanceSponsorSpeechData	main_ui_speech = new InstanceSponsorSpeechData();

		static RivalNpcSpeech	_instance = null;

		public static RivalNpcSpeech instance {
			get {
				if (_instance == null) {			
					var go = new GameObject ("RivalNpcSpeech");
					_instance = go.AddComponent <RivalNpcSpeech> ();
					// The object survives scene loads, so the speech data is built once and round
					// progress carries across scenes.
					MonoBehaviour.DontDestroyOnLoad( go );
					_instance.BuildDatas();
				}
				return _instance;
			}
		}

		public static User_Mercenary user_mercenary {
			get {
				return GameData.instance.get_user().mercenary;
			}
		}

		public void BuildDatas() {
			var dic = RefMercenaryNpcSpeech.GetInstance().Gets();
			foreach( var record in dic ) {
				switch( record.type ) {
				case mercenary_speech_type_sponsor_chat:
					speechDataForChat.BuildData( record );
					break;
				case mercenary_speech_type_sponsor_main:
					speechDataForMain.BuildData( record );
					break;
				case mercenary_speech_ready:
				case mercenary_speech_result_win:
				case mercenary_speech_result_defeat:
					BuildSpeechForBattle( record );
					MercenaryNpcDesc tmp_desc = null;
					// Only an NPC's first battle record sets its icon path; later records for the
					// same NPC are ignored here.
					if( !npc_dic.TryGetValue(record.npcid, out tmp_desc) ) {
						tmp_desc = new RivalNpcSpeech.MercenaryNpcDesc();
						tmp_desc.npcid = record.npcid;
						tmp_desc.icon_path = record.npc_icon;
						npc_dic.Add(tmp_desc.npcid, tmp_desc);
					}
					break;
				default:
					break;
				}
			}

			// Both runs start stopped, with their round counters at 0.
			StopAllSpeech ();
			chat_speech.Init(speechDataForChat);
			main_ui_speech.Init (speechDataForMain);
		}

		public string GetMercernaryName() {
			return GetMercernaryName (sponsor_npc_id );
		}

		public string GetMercernaryName(int npcID) {
			return MultiLangTable.GetString("RIVAL_MATCHED_PC_NAME_BASE", RefGameText.GetName(npcID));
		}

		public string GetSponsorIcon() {
			return GetSponsorIcon (sponsor_npc_id );
		}

		public string GetSponsorIcon(int npcID) {
			MercenaryNpcDesc tmp_desc = null;
			if( npc_dic.TryGetValue(npcID, out tmp_desc) ) {			
				return tmp_desc.icon_path;
			}
			return string.Empty;
		}

		void BuildSpeechForBattle( RefMercenaryNpcSpeech.RefMercenaryNpcSpeech_Record record ) {
			MercenaryNpcSpeechData tmp_speech_data = null;
			if( !npc_speech_for_battle.TryGetValue(record.npcid, out tmp_speech_data) ) {
				tmp_speech_data = new MercenaryNpcSpeechData();
				tmp_speech_data.npc_id = record.npcid;
				npc_speech_for_battle.Add(tmp_speech_data.npc_id, tmp_speech_data);
			}

			string msg_text = string.Empty;

			string[] temp_data = record.speech_code.Split(new char[] 
			                                                   {';'}, StringSplitOptions.RemoveEmptyEntries );
			
			// Only the first well-formed entry is used; its number must parse but is otherwise
			// ignored, so "1:MSG_KEY" stores MSG_KEY. A malformed first entry logs an error and
			// leaves the NPC's line for this type unchanged.
			foreach(var readyMsg in temp_data) {
				if( string.IsNullOrEmpty( readyMsg ) )
					continue;
				
				var str = readyMsg.Split(new char[] 
				                         {':'}, StringSplitOptions.RemoveEmptyEntries );
				
				if( str.Length != 2 ) {
					UnityEngine.Debug.LogError("Npc Speech round start string is not number");
					return;
				}
				
				int round_index = 0;
				
				if( !int.TryParse( str[0], out round_index ) ) {
					UnityEngine.Debug.LogError("Npc Speech round start string is not number");
					return;
				}

				msg_text = str[1];
				break;
			}

			switch( record.type ) {
			case mercenary_speech_ready:
				tmp_speech_data.message_ready = msg_text;
				break;
			case mercenary_speech_result_win:
				tmp_speech_data.message_win = msg_text;
				break;
			case mercenary_speech_result_defeat:
				tmp_speech_data.message_defeat = msg_text;
				break;
			default:
				break;
			}
		}


		public string GetNpcSpeechForBattle( int speechType ) {
			return GetNpcSpeechForBattle(speechType, sponsor_npc_id );
		}

		public string GetNpcSpeechForBattle( int speechType, int npcid ) {
			MercenaryNpcSpeechData tmp_speech_data = null;
			string msg_text = string.Empty;

			// An unknown NPC or speech type leaves msg_text empty before the lookup.
			if( npc_speech_for_battle.TryGetValue(npcid, out tmp_speech_data) ) {
				switch( speechType ) {
				case mercenary_speech_ready:
						msg_text = tmp_speech_data.message_ready;
						break;
					case mercenary_speech_result_win:
						msg_text = tmp_speech_data.message_win;
						break;
					case mercenary_speech_result_defeat:
						msg_text = tmp_speech_data.message_defeat;
						break;
					default:
						break;
				}
			}

			return MultiLangTable.GetString (msg_text);
		}

		public int sponsor_npc_id {
			get {				
				return user_mercenary.npcid;
			}
		}

		public bool IsStartChat {
			get { return _run_chat; }
			set { _run_chat = value; }
		}

		public bool IsStartMainUI {
			get { return _run_main_ui; }
			set { _run_main_ui = value; }
		}

		public void Reset() {
			// Only the chat rounds restart; the main-UI run resets itself in StartMainSpeech.
			chat_speech.Reset ();
		}

		public void StopAllSpeech() {
			IsStartChat = false;
			IsStartMainUI = false;
		}

		public void StartChat(bool delay_reset = true) {
			// Chat does not start while the main-UI speech runs, when the RecruitMercenaryMessage
			// client option is off, or while the mercenary's level is 0.
			if (IsStartMainUI || !ClientOptionData.instance.IsSelectOption (ClientOptionData.ClientOption.RecruitMercenaryMessage))
				return;
			if( user_mercenary.GetLevel() == 0 )
				return;

			// Once all chat rounds are used, chat stays off until Reset or BuildDatas restarts the
			// counter.
			if (!IsStartChat && !chat_speech.IsOver) {
				IsStartChat = true;
				// With delay_reset false, a pending time is kept, so a stopped chat resumes on its
				// old schedule; if no time was ever set, the first message still waits max_delay.
				if( next_cycle_chat_delay == 0 || delay_reset)
					next_cycle_chat_delay = Time.time + speechDataForChat.max_delay;
			}
		}

		public void StartMainSpeech() {
			// Entering the main UI always stops chat, even when the checks below then return
			// early.
			IsStartChat = false;
			if ( user_mercenary.GetLevel() == 0 || !ClientOptionData.instance.IsSelectOption (ClientOptionData.ClientOption.RecruitMercenaryMessage))
				return;

			if (GarriNex.MainUI.UI_Tutorial.instance.gameObject.activeSelf)
				return;
			if (!IsStartMainUI) {
				main_ui_speech.Reset();
				IsStartMainUI = true;
				// Each new main run restarts at round 0 and speaks first after 2 seconds.
				next_cycle_main_delay = Time.time + 2; 
			}
		}
		
		void Update() {
			// start talking chat
			if( IsStartChat && !chat_speech.IsOver ) {
				// While the chat window is closed or a tutorial shows, the timer is left as is, so
				// an overdue message goes out as soon as chat reopens.
				if( !GarriNex.MainUI.UI_Chat.instance.gameObject.activeSelf || GarriNex.MainUI.UI_Tutorial.instance.gameObject.activeSelf ) 
					return;

				if( next_cycle_chat_delay <= Time.time ) {
					var msg_id = chat_speech.GetMessage();
					// An empty message key ends the chat run.
					if( string.IsNullOrEmpty(msg_id) ) {
						IsStartChat = false;
						return;
					}

					GarriNex.MainUI.UI_Chat.instance.MercenarySponsorMessage(sponsor_npc_id, TelteLor.UI.MultiLangTable.GetString (msg_id));
					next_cycle_chat_delay = Time.time + speechDataForChat.max_delay;
					IsStartChat = !chat_speech.IsOver;
				}
				// Returning here means the main-UI speech is not advanced while chat speech is
				// running.
				return;
			}

			// start talking main ui
			if( IsStartMainUI && !main_ui_speech.IsOver && next_cycle_main_delay <= Time.time) {
				// The panel closing ends the main run; IsShowed avoids creating the panel just to
				// check.
				if( !GarriNex.MainUI.UI_Rival.IsShowed() ) {
					IsStartMainUI = false;
					return;
				}

				var msg_id = main_ui_speech.GetMessage();
				if( string.IsNullOrEmpty(msg_id) ) {
					IsStartMainUI = false;
					return;
				}
				
				GarriNex.MainUI.UI_Rival.instance.SetSponsorMessage ( TelteLor.UI.MultiLangTable.GetString (msg_id) );
				next_cycle_main_delay = Time.time + speechDataForMain.max_delay; 
				// The run switches itself off after its last round.
				IsStartMainUI = !main_ui_speech.IsOver;
			}
		}
	}
