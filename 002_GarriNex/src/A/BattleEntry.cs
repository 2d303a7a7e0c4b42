namespace A
{
	/// <summary>
	/// How the user enters a battle (BattleContext.battle_entry): the map, the team type (1 with a friend's
	/// character, 0 alone) and the friend's account id, type and character uid.
	/// </summary>
	public sealed class BattleEntry
	{
		public int map_ref_id;
		public int team_type;
		public string account_id = string.Empty;
		public string account_type = string.Empty;
		public int pc_uid;
		public BattleTeam defense_team;
		public BattleTeam opponent_team;
		// 라이벌 전의 상대 (라이벌 전이 아니면 null)
		public GarriNex.SandBox.MercenaryOpponent mercenary_opponent;

		public GarriNex.SandBox.MercenaryOpponent mercenaryOpponent_0
		{
			get { return mercenary_opponent; }
		}

		/// <summary>
		/// The PVP opponent's defence (defense_team).
		/// </summary>
		public BattleTeam defense_data
		{
			get { return defense_team; }
		}

		/// <summary>
		/// The rival's team (opponent_team).
		/// </summary>
		public BattleTeam opponent_data
		{
			get { return opponent_team; }
		}

		public void Set(int map_ref_id, int team_type, string account_id, string account_type, int uid)
		{
			this.map_ref_id = map_ref_id;
			this.team_type = team_type;
			this.account_id = account_id;
			this.account_type = account_type;
			this.pc_uid = uid;
		}
	}
}
