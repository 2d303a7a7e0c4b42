using System.Collections;
using TelteLor.MiniJSON;

	/// <summary>
	/// The user's data and its requests under the name the screens use, on the one game server
	/// client A.GameServerClient and its session model (A.GameSession).
	/// </summary>
	public class GameData {
		private static GameData _instance;
		public static GameData Instance {
			get {
				if( _instance == null )
					_instance = new GameData();
				return _instance;
			}
		}

		public static GameData instance {
			get { return Instance; }
		}

		// 유저 데이터 (세션)
		public A.GameSession UserControlData {
			get { return A.GameServerClient.GetInstance().GetSession(); }
		}

		public A.GameSession get_user() {
			return A.GameServerClient.GetInstance().GetSession();
		}

		// Cs_GameData (우편 보상)
		public A.GameSession GetUserData() {
			return A.GameServerClient.GetInstance().GetSession();
		}

		// 오버파워 가디언 (투표로 뽑힌 진화 그룹)
		public GarriNex.SandBox.OverPowerGuardianContext GetOPChecker() {
			return A.GameServerClient.GetInstance().SandBox_.OverPowerGuardian_Context_;
		}

		// 덱 슬롯의 이름 (WorldEntrance.GetLocalKeyManager().ws_access)
		public static GameData GetLocalKeyManager() {
			return Instance;
		}

		public GarriNex.SandBox.OverPowerGuardianContext ws_access {
			get { return GetOPChecker(); }
		}

		// main_game: 게임 (유저 데이터와 요청)
		public GameData main_game {
			get { return this; }
		}

		public A.GameSession user_data {
			get { return A.GameServerClient.GetInstance().GetSession(); }
		}

		public GameData network_request {
			get { return this; }
		}

		// 요청 (GameDataClientPacket) 을 보내고 답을 기다린다
		public IEnumerator SendToPacket( IEnumerator packet ) {
			return packet;
		}

		// 서브 퀘스트 (미션과 일일 퀘스트)
		public IEnumerator LoadSubQuest( JsonDic reply ) {
			return A.GameServerClient.GetInstance().load_user_sub_quest_req( reply );
		}

		public IEnumerator LoadSubTrainQuest( JsonDic reply ) {
			return A.GameServerClient.GetInstance().load_user_sub_quest_req( reply );
		}

		/// <summary>
		/// The sub quest missions, then their progress: counts, the complete reward and the next
		/// reset. The progress is asked for no mission type, so it sends no missions again.
		/// </summary>
		public IEnumerator LoadDailyQuest( JsonDic reply ) {
			yield return A.GameServerClient.GetInstance().load_user_sub_quest_req( reply );
			if( reply.GetString( "result" ) != "ok" )
				yield break;
			reply.Clear();
			yield return A.GameServerClient.GetInstance().load_user_sub_quest_mission_progress_req( 0, reply );
		}

		// 서브 퀘스트 완료 보상
		public IEnumerator ReceiveRewardSubQuest( JsonDic reply ) {
			return A.GameServerClient.GetInstance().GetSubQuestMissionCompleteReward( reply );
		}
	}
