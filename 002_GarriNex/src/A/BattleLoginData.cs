namespace A
{
	/// <summary>
	/// Value type, so assigning it copies all six fields.
	/// </summary>
	public struct BattleLoginData
	{
		public BattleObject login_data;
		public Skill battle_info;
		public adn own_team;
		public adn enemy_team;
		public ado game_mode;
		public int map_id;
	}
}
