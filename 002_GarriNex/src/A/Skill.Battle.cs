using System.Collections.Generic;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// A skill in battle: who uses it (the character or a guardian), its level, and the turns
	/// left before it can be used again; its table row and its attributes.
	/// </summary>
	public sealed partial class Skill
	{
		public int level = 1;
		public BattleObject owner_object;
		int remain_cool_turn;
		bool reserved;

		public Skill(BattleObject owner_object, int ref_id, int level)
		{
			this.owner_object = owner_object;
			this.owner = owner_object as Guardian;
			this.ref_id = ref_id;
			this.level = level;
		}

		public RefSkillActive.RefSkillActive_Record GetRef()
		{
			return RefSkillActive.GetInstance().FindSkill(ref_id);
		}

		/// <summary>
		/// The skill's icon in the atlas (the deck slots).
		/// </summary>
		public string GetIconKey()
		{
			return GetRef().icon;
		}

		/// <summary>
		/// Who uses the skill.
		/// </summary>
		public BattleObject GetOwner()
		{
			return owner_object;
		}

		public BattleObject GetOwnerObject()
		{
			return owner_object;
		}

		public int thw()
		{
			return ref_id;
		}

		public int GetRefId()
		{
			return ref_id;
		}

		public int GetSkillId()
		{
			return ref_id;
		}

		public int Id
		{
			get { return ref_id; }
		}

		/// <summary>
		/// The attack animation the skill plays: its resource name.
		/// </summary>
		public string GetAniName()
		{
			RefSkillActive.RefSkillActive_Record r = GetRef();
			return r != null ? r.res_obj : string.Empty;
		}

		public string Anim
		{
			get { return GetAniName(); }
		}

		/// <summary>
		/// A passive skill (skill_type1 2) is never picked in battle.
		/// </summary>
		public bool IsPassive()
		{
			RefSkillActive.RefSkillActive_Record r = GetRef();
			return r != null && r.skill_type1 == 2;
		}

		public bool IsActiveSkill()
		{
			return GetRef() != null && IsPassive() == false;
		}

		public bool IsDefaultSkill()
		{
			return System.Array.IndexOf(SkillConst.GetDefaultSkills(), ref_id) >= 0;
		}

		public int GetRemainCoolTurn()
		{
			return remain_cool_turn;
		}

		public bool IsReady()
		{
			return remain_cool_turn <= 0;
		}

		/// <summary>
		/// true: ready at once; false: just used, so the whole cool time runs.
		/// </summary>
		public void ResetCoolTime(bool ready)
		{
			RefSkillActive.RefSkillActive_Record r = GetRef();
			remain_cool_turn = ready || r == null ? 0 : r.cooltime_turn;
		}

		public void PassCoolTurn()
		{
			if (remain_cool_turn > 0)
			{
				--remain_cool_turn;
			}
		}

		/// <summary>
		/// Reserved for the opponent's or friend's next turn.
		/// </summary>
		public void SetReserved(bool reserved)
		{
			this.reserved = reserved;
		}

		public RefSkillActiveSub.RefSkillActiveSub_Record[] GetActiveSubRecords()
		{
			return RefSkillActiveSub.GetInstance().GetSubRecords(ref_id);
		}

		/// <summary>
		/// A skill with a condition (ConditionType) among its attributes.
		/// </summary>
		public bool HasCondition()
		{
			foreach (RefSkillActiveSub.RefSkillActiveSub_Record r in GetActiveSubRecords())
			{
				if (r.condition_type > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// How much of the damage the skill's defence takes off, in percent.
		/// </summary>
		public int GetDefencePercent()
		{
			foreach (RefSkillActiveSub.RefSkillActiveSub_Record r in GetActiveSubRecords())
			{
				if (r.attr_type == SkillAttributeValue.attr153_DEF_UP_1 || r.attr_type == SkillAttributeValue.attr167_DEF_UP_2)
				{
					return (int)r.attr_param1;
				}
			}
			return 0;
		}

		/// <summary>
		/// The attack power in percent of the user's attack: the table's power, more by level.
		/// </summary>
		public int GetPower()
		{
			RefSkillActiveSub.RefSkillActiveSub_Record damage = null;
			foreach (RefSkillActiveSub.RefSkillActiveSub_Record r in GetActiveSubRecords())
			{
				if (r.attr_type == SkillAttributeValue.attr101_DAMAGE)
				{
					damage = r;
					break;
				}
			}
			int power = damage != null ? (int)damage.attr_param1 : 100;
			int per_level = damage != null ? (int)damage.attr_param2 : 0;
			return power + per_level * (level - 1);
		}
	}
}
