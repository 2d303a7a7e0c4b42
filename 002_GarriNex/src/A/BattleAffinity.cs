namespace A
{
	/// <summary>
	/// The affinity between the character and its friend on an attack (AttackResult.affinity): whether the
	/// friend's HP is checked and the partner's type; null result when there is none.
	/// </summary>
	public sealed class BattleAffinity
	{
		public Affinity_Result result;
		public string partner_type = string.Empty;

		public Affinity_Result get_affinity_result()
		{
			return result;
		}

		public string get_partner_type()
		{
			return partner_type;
		}
	}
}
