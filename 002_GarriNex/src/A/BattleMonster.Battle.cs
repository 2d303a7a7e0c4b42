using GarriNex.SandBox;
using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A monster in battle: its table row and level (its battle values), the skill it attacks
	/// with and the turns before it attacks again, its rage skill, the comebacks left and the
	/// field object that shows it.
	/// </summary>
	public partial class BattleMonster
	{
		public int ref_id;
		public int level = 1;
		public int sequence = 1;
		MonsterNextSkill next_skill;
		int remain_cool_turn;
		int resurrect_left;
		int rand_seed;

		// A PVP opponent's defence as its record gives it.
		public int attack_hit_rate;
		public int defence_count_current;
		public int defence_count_max;
		public TelteLor.sec_byte server_rand_value;

		public BattleMonster()
		{
		}

		/// <summary>
		/// A monster of the map as the server lists it: monster_ref_id, level, hp, and the
		/// sequence (wave) it comes in (1 when not given).
		/// </summary>
		public BattleMonster(JsonDic info)
		{
			ref_id = info.GetInt("monster_ref_id");
			level = info.ContainsKey("level") ? info.GetInt("level") : 1;
			sequence = info.ContainsKey("sequence") ? info.GetInt("sequence") : 1;
			__n7cb7c4547cf2653590d7a9ac();
			if (info.ContainsKey("hp"))
			{
				max_hp = info.GetInt("hp");
				cur_hp = max_hp;
			}
			RefMonster.RefMonster_Record r = GetREFMonster();
			resurrect_left = r != null ? r.resurrect_count : 0;
			ResetNextSkill();
		}

		public RefMonster.RefMonster_Record GetREFMonster()
		{
			return RefMonster.GetInstance().GetMonster(ref_id);
		}

		public override string get___n4bf5122f344554c53bde2ebb()
		{
			return "m";
		}

		public override int __ndc0e9c3658a1a3ed1ec94274()
		{
			return ref_id;
		}

		public override void RefreshBattleStats()
		{
			RefMonster.RefMonster_Record r = GetREFMonster();
			if (r == null)
			{
				return;
			}
			max_hp = r.hp + r.hp_per_level * (level - 1);
			max_shield = max_hp / 4;
		}

		public override int GetAttack()
		{
			RefMonster.RefMonster_Record r = GetREFMonster();
			return r != null ? r.atk + r.atk_per_level * (level - 1) : 0;
		}

		public override int GetDefense()
		{
			RefMonster.RefMonster_Record r = GetREFMonster();
			return r != null ? r.def + r.def_per_level * (level - 1) : 0;
		}

		public override int GetCritical()
		{
			RefMonster.RefMonster_Record r = GetREFMonster();
			return r != null ? r.critical : 0;
		}

		public override Element GetElement()
		{
			RefMonster.RefMonster_Record r = GetREFMonster();
			return r != null ? (Element)r.element_type : Element.None;
		}

		public bool IsBoss()
		{
			RefMonster.RefMonster_Record r = GetREFMonster();
			return r != null && r.is_boss != 0;
		}

		public int GetQuestId()
		{
			RefMonster.RefMonster_Record r = GetREFMonster();
			return r != null ? r.quest_id : 0;
		}

		public int GetMonsterHP()
		{
			return cur_hp;
		}

		public int GetMonsterFeverGauge()
		{
			return cur_shield;
		}

		public int GetBattleHp()
		{
			return max_hp;
		}

		public int GetBattleAtkPt()
		{
			return GetAttack();
		}

		public int GetLevel()
		{
			return level;
		}

		/// <summary>
		/// The field object that shows the monster.
		/// </summary>
		public GarriNex.Field.FieldMonster GetFieldMonster()
		{
			return view as GarriNex.Field.FieldMonster;
		}

		/// <summary>
		/// The effect and marker of the status effects its attacks put on.
		/// </summary>
		public string[] GetStatusEffectNames()
		{
			return new string[] { "eff_status_monster", "marker_status_monster" };
		}

		/// <summary>
		/// The skill it attacks with next (skill), and the turns before it attacks.
		/// </summary>
		public MonsterNextSkill GetNextSkill()
		{
			return next_skill;
		}

		/// <summary>
		/// Back to its own skill, with its cool turns to wait.
		/// </summary>
		public void ResetNextSkill()
		{
			RefMonster.RefMonster_Record r = GetREFMonster();
			if (r == null)
			{
				next_skill = null;
				return;
			}
			next_skill = new MonsterNextSkill(new Skill(this, r.skill_ref_id, level));
			remain_cool_turn = r.attack_cool_turn;
		}

		/// <summary>
		/// The skill it comes back with after a resurrection, and the turns before it attacks.
		/// </summary>
		public void SetNextSkill(int skill_ref_id, int turns)
		{
			next_skill = new MonsterNextSkill(new Skill(this, skill_ref_id, level));
			remain_cool_turn = turns;
		}

		public bool IsAttackTurn()
		{
			return next_skill != null && remain_cool_turn <= 0;
		}

		public void PassCoolTurn()
		{
			if (remain_cool_turn > 0)
			{
				--remain_cool_turn;
			}
		}

		/// <summary>
		/// The rage skill of a boss (its skill in GetRef()), or null for a monster without one.
		/// </summary>
		public MonsterNextSkill GetRageSkill()
		{
			RefMonster.RefMonster_Record r = GetREFMonster();
			if (r == null || r.rage_skill_ref_id == 0)
			{
				return null;
			}
			return new MonsterNextSkill(new Skill(this, r.rage_skill_ref_id, level));
		}

		public RefMonster.RefMonster_Record GetRageSkillRef()
		{
			return GetREFMonster();
		}

		/// <summary>
		/// A beaten monster with comebacks left rises again once.
		/// </summary>
		public bool CanResurrect()
		{
			if (resurrect_left <= 0 || IsDead() == false)
			{
				return false;
			}
			--resurrect_left;
			Revive();
			return true;
		}

		/// <summary>
		/// A new random seed for the monster's rolls of this battle.
		/// </summary>
		public void CreateNewRand()
		{
			rand_seed = UnityEngine.Random.Range(0, int.MaxValue);
		}

		public int GetRandSeed()
		{
			return rand_seed;
		}

		/// <summary>
		/// A replayed monster takes the recorded weapon guardian and skill.
		/// </summary>
		public void SetReplayData(int weapon_summon_view_guardian_id, int weapon_summon_skill_guardian_id)
		{
			if (weapon_summon_skill_guardian_id > 0)
			{
				SetNextSkill(weapon_summon_skill_guardian_id, 0);
			}
		}

		/// <summary>
		/// The monster as the battle log records it.
		/// </summary>
		public BattleLogRecords.MonsterRecord GetLogRecord()
		{
			return new BattleLogRecords.MonsterRecord(ref_id, level, cur_hp, max_hp);
		}
	}
}
