using aga = A.OfflineGameMode;

namespace A
{
	/// <summary>
	/// The battle the user is entering (agv.kcs()): its mode and its record.
	/// </summary>
	public sealed class ass
	{
		public aga jnk;

		/// <summary>
		/// What happened in the battle, sent with a challenge mode finish.
		/// </summary>
		public BattleRecord jpd = new BattleRecord();
	}
}
