namespace A
{
	/// <summary>
	/// Value type, so assigning it copies all six fields.
	/// </summary>
	public struct BattleLoginData
	{
		public acm login_data;
		public auz battle_info;
		public adn own_team;
		public adn enemy_team;
		public ado game_mode;
		public int map_id;
	}
}
