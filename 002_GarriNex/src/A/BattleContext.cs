using aga = A.OfflineGameMode;

namespace A
{
	/// <summary>
	/// The battle the user is entering (GameSession.kcs()): its mode and its record.
	/// </summary>
	public sealed partial class BattleContext
	{
		public aga jnk;

		/// <summary>
		/// What happened in the battle, sent with a challenge mode finish.
		/// </summary>
		public BattleRecord jpd = new BattleRecord();

		/// <summary>
		/// The map of the battle, the characters of the team (jno the friend's, jnp the one
		/// used) and how it was entered.
		/// </summary>
		public GarriNex.SandBox.RefMap.RefMap_Record jnn;
		public PlayerCharacter jno;
		public PlayerCharacter jnp;
		public BattleEntry jod = new BattleEntry();
	}
}
