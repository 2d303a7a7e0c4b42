namespace A
{
	/// <summary>
	/// A recorded monster resurrection: the skill it came back with (igc) and its turns (ige()).
	/// </summary>
	public sealed class MonsterResurrection
	{
		public int igc;
		public int turns;

		public MonsterResurrection(int skill_ref_id, int turns)
		{
			this.igc = skill_ref_id;
			this.turns = turns;
		}

		public int ige()
		{
			return turns;
		}
	}
}
