using System.Collections.Generic;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// The character in battle: its stats as battle values, its skills, its slot sets (skills and
	/// guardians), its partner guardian and the field object that shows it.
	/// </summary>
	public sealed partial class PlayerCharacter
	{
		// The account the character belongs to (a friend's, for a team member).
		public string account_id = string.Empty;
		public string account_type = string.Empty;
		public int user_uid;

		SkillSlotData slot_sets;
		GarriNex.Field.SkillDataContainer battle_skills;
		Guardian[] partner_guardians = new Guardian[0];

		public override string get___n4bf5122f344554c53bde2ebb()
		{
			return "p";
		}

		public override int __ndc0e9c3658a1a3ed1ec94274()
		{
			return class_type;
		}

		/// <summary>
		/// The shield is half the maximum HP.
		/// </summary>
		public override void RefreshBattleStats()
		{
			max_hp = stats.max_hp > 0 ? stats.max_hp : hp;
			max_shield = max_hp / 2;
		}

		public override int GetAttack()
		{
			return stats.attack;
		}

		public override int GetDefense()
		{
			return stats.defense;
		}

		public override int GetCritical()
		{
			return stats.critical;
		}

		public override Element GetElement()
		{
			return Element.None;
		}

		public override Element GetSeriesElement()
		{
			Guardian partner = GetPartnerGuardian();
			return partner != null ? partner.GetElement() : GetElement();
		}

		public string GetAccountType()
		{
			return account_type;
		}

		public int GetUserUid()
		{
			return user_uid;
		}

		public int GetPCType()
		{
			return class_type;
		}

		// 직업 (1부터)
		public int GetLv1CharId()
		{
			return class_type;
		}

		/// <summary>
		/// The id of the account the character belongs to; the session's own character is the
		/// session's account.
		/// </summary>
		public string uid
		{
			get { return IsMySthPCChar() ? GameServerClient.GetInstance().GetSession().account_id : account_id; }
		}

		/// <summary>
		/// The guardian linked to the character (the first of its set), or null.
		/// </summary>
		public Guardian GetPartnerGuardian()
		{
			return partner_guardians.Length > 0 ? partner_guardians[0] : null;
		}

		public int GetLinkedGuardianId()
		{
			Guardian partner = GetPartnerGuardian();
			return partner != null ? partner.ref_id : 0;
		}

		/// <summary>
		/// The slot sets: the selected skills and the session's guardian slots.
		/// </summary>
		public SkillSlotData GetSlotSets()
		{
			if (slot_sets == null)
			{
				slot_sets = new SkillSlotData(this.skill_selected);
				GameSession session = GameServerClient.GetInstance().GetSession();
				slot_sets.guardian_slots = session.guardian_slots;
			}
			return slot_sets;
		}

		public SkillSlotData GetSkillSelectInfo()
		{
			return GetSlotSets();
		}

		public long[] GetGuardianSlotIds()
		{
			return GetSlotSets().GetCurrentGuardianSlot().ToArray();
		}

		/// <summary>
		/// The skills the character fights with: its class's default skill and those learned
		/// (skill_active), at their levels.
		/// </summary>
		public GarriNex.Field.SkillDataContainer GetSkills()
		{
			if (battle_skills == null)
			{
				battle_skills = new GarriNex.Field.SkillDataContainer();
				foreach (int id in SkillConst.GetDefaultSkills())
				{
					RefSkillActive.RefSkillActive_Record r = RefSkillActive.GetInstance().FindSkill(id);
					if (r != null && r.assoc_class == class_type)
					{
						battle_skills.Add(new Skill(this, id, 1));
					}
				}
				if (skill_active != null)
				{
					foreach (TelteLor.MiniJSON.JsonDic learned in skill_active)
					{
						battle_skills.Add(new Skill(this, learned.GetInt("skill_ref_id"), learned.GetInt("level")));
					}
				}
			}
			return battle_skills;
		}

		/// <summary>
		/// The skills of the slot set in use (the default skill's slot and the chosen ones).
		/// </summary>
		public Skill[] __n2f0fd1e89b8de1d57292742e()
		{
			List<Skill> list = new List<Skill>();
			foreach (long id in GetSlotSets().GetCurrentPcSkillSlot())
			{
				Skill s = GetSkills().Get((int)id);
				if (s != null)
				{
					list.Add(s);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// The slot set the battle uses, with the guardians of the set as partners.
		/// </summary>
		public void UseSlotSet(int slot_set_id, Guardian[] guardians)
		{
			GetSlotSets().current_slot_set_id = slot_set_id;
			SetPartnerGuardians(guardians);
		}

		public void SetPartnerGuardians(Guardian[] guardians)
		{
			partner_guardians = guardians != null ? guardians : new Guardian[0];
		}

		/// <summary>
		/// The field object that shows the character.
		/// </summary>
		public void AttachFieldPC(GarriNex.Field.FieldPC pc)
		{
			view = pc;
			pc.char_data = this;
		}

		/// <summary>
		/// The battle values again, from the slot set given (or the one in use), ready for a battle:
		/// HP and shield full.
		/// </summary>
		public void __n1f18d650d205d71d934c3646()
		{
			__n1f18d650d205d71d934c3646(GetSlotSets().GetCurrentSlotSetId());
		}

		public void __n1f18d650d205d71d934c3646(int slot_set_id)
		{
			GetSlotSets().current_slot_set_id = slot_set_id;
			__n7cb7c4547cf2653590d7a9ac();
		}

		// The character under the names the first field versions used (CharData, PCData).
		public PlayerCharacter GetCharData()
		{
			return this;
		}

		public PlayerCharacter GetCharInfo()
		{
			return this;
		}

		/// <summary>
		/// The session's own character (not a friend's or an opponent's).
		/// </summary>
		public bool IsMySthPCChar()
		{
			return GameServerClient.GetInstance().GetSession().GetCurrentCharacter() == this;
		}

		public Guardian[] ToArray()
		{
			return partner_guardians;
		}

		public void SetData(int slot_set_id, Guardian[] guardians)
		{
			UseSlotSet(slot_set_id, guardians);
		}

		public void SetFieldPC(GarriNex.Field.FieldPC pc)
		{
			AttachFieldPC(pc);
		}

		/// <summary>
		/// Texts of the status effects the character's attacks put on: the effect and its marker;
		/// those of the attack expression playing when it replaces them.
		/// </summary>
		public string[] GetStatusEffectNames()
		{
			GarriNex.Field.FieldPC fpc = view as GarriNex.Field.FieldPC;
			string[] replace = fpc != null ? fpc.GetCurAttackExpressReplaceEff() : null;
			if (replace != null)
				return replace;
			return new string[] { "eff_status_pc", "marker_status_pc" };
		}

		/// <summary>
		/// The character's skills, as the deck board names them.
		/// </summary>
		public GarriNex.Field.SkillDataContainer GetSkillModule()
		{
			return GetSkills();
		}
	}
}
