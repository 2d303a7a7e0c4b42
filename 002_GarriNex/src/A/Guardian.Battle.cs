using System.Collections.Generic;
using GarriNex.SandBox;

namespace A
{
	/// <summary>
	/// A guardian in battle: battle values by level,
	/// the team it fights in, the character it fights beside and the field object that shows it.
	/// </summary>
	public sealed partial class Guardian
	{
		List<Guardian> team;
		PlayerCharacter owner_pc;

		public override string get___n4bf5122f344554c53bde2ebb()
		{
			return "g";
		}

		public override int __ndc0e9c3658a1a3ed1ec94274()
		{
			return ref_id;
		}

		/// <summary>
		/// A friend's guardian (not of the user's deck).
		/// </summary>
		public bool isFriend;

		/// <summary>
		/// The guardian as the field's packet names it: its field id is its ref id.
		/// </summary>
		public Guardian GetRefGuardian()
		{
			return this;
		}

		public int FIELD_GUARDIAN_ID
		{
			get { return ref_id; }
		}

		public long GetGuardianUid()
		{
			return guardian_uid;
		}

		public void SetRefLevelEnchant(int ref_id, int level, int enchant)
		{
			this.ref_id = ref_id;
			this.level = level;
			this.enchant = enchant;
		}

		/// <summary>
		/// HP and shield grow with the level and the enchantment.
		/// </summary>
		public override void RefreshBattleStats()
		{
			max_hp = 50 + 20 * level + 30 * enchant;
			max_shield = max_hp / 2;
		}

		public override int GetAttack()
		{
			return 8 + 4 * level + 6 * enchant;
		}

		public override int GetDefense()
		{
			return 3 + 2 * level;
		}

		public override int GetCritical()
		{
			return 5;
		}

		/// <summary>
		/// The team the guardian fights in.
		/// </summary>
		public void SetTeam(List<Guardian> team)
		{
			this.team = team;
		}

		/// <summary>
		/// The character it fights beside.
		/// </summary>
		public void SetOwnerCharacter(PlayerCharacter pc)
		{
			this.owner_pc = pc;
		}

		/// <summary>
		/// The field object that shows it.
		/// </summary>
		public void SetFieldView(GarriNex.Field.FieldGuardian g)
		{
			view = g;
			g.SetGuardianInfo(this);
		}

		/// <summary>
		/// The effect and marker of the status effects its attacks put on.
		/// </summary>
		public string[] GetStatusEffectNames()
		{
			return new string[] { "eff_status_guardian", "marker_status_guardian" };
		}
	}
}
