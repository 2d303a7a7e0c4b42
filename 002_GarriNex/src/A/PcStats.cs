namespace A
{
	/// <summary>
	/// A character's four stats, as its _pc record gives them (PlayerCharacter.tgn()).
	/// </summary>
	public sealed class PcStats
	{
		public int rmt;
		public int rmh;
		public int rmi;
		public int rmn;
	}
}
