namespace A
{
	/// <summary>
	/// An affinity shown before a friend attacks: whether the friend's HP is at stake and how
	/// long the damage display waits.
	/// </summary>
	public sealed class Affinity_Result
	{
		public bool check_friend_hp;
		public float delay_display_damage;
	}
}
