	/// <summary>
	/// The screens' older name of the game server client: its parts are the one client A.GameServerClient.
	/// </summary>
	public static class DSAPI {
		// 퀘스트 (일일 퀘스트 보상)
		public static A.GameServerClient user_quest() {
			return A.GameServerClient.GetInstance();
		}
	}
