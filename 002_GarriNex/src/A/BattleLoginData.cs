/*
 * Groups the data for one battle: both teams, the game mode, the map id and more.
 */
namespace A
{
	public struct BattleLoginData
	{
		public BattleObject login_data;
		public Skill battle_info;
		public BattleLoginTeam own_team;
		public BattleLoginTeam enemy_team;
		public BattleLoginGameMode game_mode;
		public int map_id;
	}
}
