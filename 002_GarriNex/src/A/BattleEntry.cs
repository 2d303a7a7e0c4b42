namespace A
{
	/// <summary>
	/// How the user enters a battle (BattleContext.jod): the map, the team type (1 with a friend's
	/// character, 0 alone) and the friend's account id, type and character uid.
	/// </summary>
	public sealed class BattleEntry
	{
		public int jnc;
		public int jnd;
		public string jne = string.Empty;
		public string jnf = string.Empty;
		public int jng;
		public BattleTeam jnh;
		public BattleTeam jni;
		// 라이벌 전의 상대 (라이벌 전이 아니면 null)
		public GarriNex.SandBox.MercenaryOpponent mercenary_opponent;

		public GarriNex.SandBox.MercenaryOpponent mercenaryOpponent_0
		{
			get { return mercenary_opponent; }
		}

		/// <summary>
		/// The PVP opponent's defence (jnh).
		/// </summary>
		public BattleTeam defense_data
		{
			get { return jnh; }
		}

		/// <summary>
		/// The rival's team (jni).
		/// </summary>
		public BattleTeam opponent_data
		{
			get { return jni; }
		}

		public void jnj(int map_ref_id, int team_type, string account_id, string account_type, int uid)
		{
			this.jnc = map_ref_id;
			this.jnd = team_type;
			this.jne = account_id;
			this.jnf = account_type;
			this.jng = uid;
		}
	}
}
