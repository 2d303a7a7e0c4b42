namespace DS
{
	/// <summary>
	/// The kind of battle a deck is chosen for, as the PvP screens name it.
	/// </summary>
	public enum NetworkProtocol
	{
		PVP = 1,
	}
}
