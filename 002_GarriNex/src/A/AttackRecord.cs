namespace A
{
	/// <summary>
	/// One attack as it is asked for or recorded: who attacks (actor), with which skill
	/// (skill, ifx), on what (target) and what came of it (result, ify); skipped_turn an entry that is no
	/// attack (a skipped event turn).
	/// </summary>
	public sealed class AttackRecord
	{
		public BattleObject actor;
		public Skill skill;
		public BattleObject target;
		public AttackResult result;
		public bool skipped_turn;

		// The recorded random values and defence of the attack, which a replay sends again.
		public byte seed_server_rand_value;
		public byte SYSTEM_RAND_VALUE;
		public byte SYSTEM_RAND_VALUE_PRESENTATION;
		public byte SYSTEM_RAND_VALUE_FOR_CRITICAL;
		public byte SYSTEM_RAND_VALUE_FOR_MONSTER;
		public int monster_attack_type;
		public int monster_critical;
		public int miss_index;
		public int defense_adj;
		public int defence_index;
		public int defense_initiative_flag;
		public int attack_hit_rate;
		public int defence_count_current;
		public int defence_count_max;

		public AttackRecord(BattleObject actor, Skill skill, BattleObject target, AttackResult result)
		{
			this.actor = actor;
			this.skill = skill;
			this.target = target;
			this.result = result;
		}

		public Skill ifx
		{
			get { return skill; }
		}

		public AttackResult ify
		{
			get { return result; }
		}

		/// <summary>
		/// The recorded attack as the field reads it back.
		/// </summary>
		public AttackRecord GetBattleMonsterInfo(GarriNex.Field.ABY_BattleFieldManager objects)
		{
			return this;
		}
	}
}
