using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// The status effects a battle object carries (BattleObject.GetBattleStatus()); revision goes up on each change,
	/// so the field's markers know to refresh.
	/// </summary>
	public sealed class BattleStatus : ModelData
	{
		public List<StatusEffect> effects = new List<StatusEffect>();

		public List<StatusEffect> GetEffects()
		{
			return effects;
		}

		/// <summary>
		/// A turn passed: each effect has a turn less; those with none left end.
		/// </summary>
		public void PassTurn()
		{
			if (effects.Count == 0)
			{
				return;
			}
			foreach (StatusEffect e in effects)
			{
				--e.remain_turn;
			}
			effects.RemoveAll(e => e.remain_turn <= 0);
			++revision;
		}

		/// <summary>
		/// A frozen object (an effect of attribute 113) loses its turn.
		/// </summary>
		public bool IsFrozen()
		{
			return GetEffect(GarriNex.SandBox.SkillAttributeValue.attr113_ENEMY_FROZEN) != null;
		}

		/// <summary>
		/// The effect of that type it carries, or null.
		/// </summary>
		public StatusEffect GetEffect(int type)
		{
			return effects.Find(e => e.GetEffectType() == type);
		}
	}
}
