	/// <summary>
	/// The user's achievements under the name the GarriNex rewards use, on the one session model
	/// (A.GameSession: the achievements' records from the server).
	/// </summary>
	public class Cs_AchievementMgr {
		private static Cs_AchievementMgr _instance;
		public static Cs_AchievementMgr GetInstance() {
			if( _instance == null )
				_instance = new Cs_AchievementMgr();
			return _instance;
		}

		/// <summary>
		/// Whether the user's record of the achievement is past that step (its reward taken); no
		/// record, none.
		/// </summary>
		public bool GetAchievement( int achievement_ref_id, int sequence ) {
			A.AchievementRecord record = A.GameServerClient.GetInstance().GetSession().method_71().method_8( achievement_ref_id );
			return record != null && record.sec_int_1 > sequence;
		}
	}
