namespace A
{
	/// <summary>
	/// A recorded monster resurrection: the skill it came back with (skill_ref_id) and its turns (GetTurns()).
	/// </summary>
	public sealed class MonsterResurrection
	{
		public int skill_ref_id;
		public int turns;

		public MonsterResurrection(int skill_ref_id, int turns)
		{
			this.skill_ref_id = skill_ref_id;
			this.turns = turns;
		}

		public int GetTurns()
		{
			return turns;
		}
	}
}
