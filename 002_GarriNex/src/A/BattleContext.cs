using aga = A.OfflineGameMode;

namespace A
{
	/// <summary>
	/// The battle the user is entering (GameSession.GetBattleContext()): its mode and its record.
	/// </summary>
	public sealed partial class BattleContext
	{
		public aga game_mode;

		/// <summary>
		/// What happened in the battle, sent with a challenge mode finish.
		/// </summary>
		public BattleRecord battle_record = new BattleRecord();

		/// <summary>
		/// The map of the battle, the characters of the team (friend_character the friend's, user_character the one
		/// used) and how it was entered.
		/// </summary>
		public GarriNex.SandBox.RefMap.RefMap_Record map;
		public PlayerCharacter friend_character;
		public PlayerCharacter user_character;
		public BattleEntry battle_entry = new BattleEntry();
	}
}
