/*
 * Names the condition_type numbers of skill attribute rows. The values run from 1 to 46 with gaps,
 * and condition_type is a plain int, so a row can hold a number with no name here.
 */
namespace GarriNex.SandBox
{
	/// <summary>
	/// The conditions a skill can carry (RefSkillActiveSub.condition_type): the number in each name
	/// is its value.
	/// </summary>
	public static class ConditionType
	{
		/// <summary>
		/// Being const, these values are copied into the code that uses them when it is compiled,
		/// so a changed value needs its users rebuilt.
		/// </summary>
		public const int Cond1__HEAL_UP_KEEP_BUFF = 1;
		public const int Cond2__HEAL_UP = 2;
		public const int Cond3__DEF_UP = 3;
		public const int Cond4__DAMAGE_UP = 4;
		public const int Cond5__DOT_POISON = 5;
		public const int Cond6__POWER_ATK = 6;
		public const int Cond7__INSIGHT = 7;
		public const int Cond8__CRITICAL_TOP = 8;
		public const int Cond10__MAX_SHIELD_BUFF_DEBUFF = 10;
		public const int Cond15__DEF_UP_REMIND = 15;
		public const int Cond16__DEF_UP_IMMORTAL = 16;
		public const int Cond17__DOT_POISON_KEEP_BUFF = 17;
		public const int Cond18__DOT_POISON_KEEP_SPHERE = 18;
		public const int Cond20__SHIELD_UP = 20;
		public const int Cond24__HNT_UP_2 = 24;
		public const int Cond25__HNT_UP = 25;
		public const int Cond28__DEF_UP_ENERGY = 28;
		public const int Cond38__POWER_ATK_DMG_UP = 38;
		public const int Cond41__HEAL_OVER_TIME_KEEP_BUFF = 41;
		public const int Cond42__HP_HEAL_OVER_TIME = 42;
		public const int Cond43__SHIELD_HEAL_OVER_TIME_KEEP_BUFF = 43;
		public const int Cond44__SHIELD_HEAL_OVER_TIME = 44;
		public const int Cond45__DEF_UP_LOW_SHIELD = 45;
		public const int Cond46__DAMAGE_UP_HP_FULL = 46;
	}
}
