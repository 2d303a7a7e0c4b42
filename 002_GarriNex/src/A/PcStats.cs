namespace A
{
	/// <summary>
	/// A character's four stats, as its _pc record gives them (PlayerCharacter.GetStats()).
	/// </summary>
	public sealed class PcStats
	{
		public int attack;
		public int defense;
		public int max_hp;
		public int critical;
	}
}
