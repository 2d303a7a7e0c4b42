namespace A
{
	/// <summary>
	/// A monster taking part in a battle.
	/// </summary>
	public class ack : acm
	{
	}
}
