namespace A
{
	/// <summary>
	/// A status effect on a battle object: its type (buff/debuff kind) and the ref id of the skill
	/// or object that put it there. Keyed "type:ref" by the field's status markers.
	/// </summary>
	public class StatusEffect
	{
		public int type;
		public int ref_id;
		public int remain_turn;
		public int value;
		public int stack = 1;

		public StatusEffect(int type, int ref_id, int remain_turn)
		{
			this.type = type;
			this.ref_id = ref_id;
			this.remain_turn = remain_turn;
		}

		public int GetEffectType()
		{
			return type;
		}

		public int GetRefId()
		{
			return ref_id;
		}

		/// <summary>
		/// The turns left.
		/// </summary>
		public int GetRemainTurn()
		{
			return remain_turn;
		}

		/// <summary>
		/// How strong it is.
		/// </summary>
		public int GetValue()
		{
			return value;
		}

		/// <summary>
		/// How many times it is stacked.
		/// </summary>
		public int GetStack()
		{
			return stack;
		}
	}
}
