/*
 * Names the attr_type numbers of skill attribute rows. The values run from 101 to 403 with gaps,
 * so they suit a switch or a lookup, not direct array indexing. Since attr_type is a plain int, a
 * row can also hold a number with no name here.
 */
namespace GarriNex.SandBox
{
	/// <summary>
	/// The attributes a skill's rows carry (RefSkillActiveSub.attr_type): the number in each name is
	/// its value.
	/// </summary>
	public static class SkillAttributeValue
	{
		/// <summary>
		/// Each name begins with its own value, so a name and its number must change together.
		/// Being const, a value is copied into the code that uses it at compile time, so its users
		/// need rebuilding.
		/// </summary>
		public const int attr101_DAMAGE = 101;
		public const int attr111_ALL_BUFF_REMOVE = 111;
		public const int attr113_ENEMY_FROZEN = 113;
		public const int attr119_DISPEL_BUFF_ALL_ENEMY = 119;
		public const int attr123_ENEMY_DEF_DOWN = 123;
		public const int attr124_ENEMY_SPD_DOWN = 124;
		public const int attr131_NECROMANCYTON_VALUE_ATK = 131;
		public const int attr132_ENEMY_DAMAGE = 132;
		public const int attr133_NECROMANCYTON_VALUE_SPD = 133;
		public const int attr134_NECROMANCYTON_VALUE_CHL = 134;
		public const int attr135_NECROMANCYTON_VALUE_SHD = 135;
		public const int attr136_NECROMANCYTON_VALUE_ATK2 = 136;
		public const int attr151_ATK_UP_1 = 151;
		public const int attr152_DEF_DECREASE_1 = 152;
		public const int attr153_DEF_UP_1 = 153;
		public const int attr154_SPD_DECREASE_1 = 154;
		public const int attr156_CHL_UP_1 = 156;
		public const int attr158_HIT_DOWN_2 = 158;
		public const int attr160_HIT_UP_1 = 160;
		public const int attr162_ATK_DECREASE_1 = 162;
		public const int attr164_ATK_UP_2 = 164;
		public const int attr165_DEF_DECREASE_2 = 165;
		public const int attr167_DEF_UP_2 = 167;
		public const int attr168_SPD_DECREASE_2 = 168;
		public const int attr178_ALL_BUFF = 178;
		public const int attr179_ALL_BUFF_KEEP_TURN = 179;
		public const int attr184_HP_RECOVERY_RATIO_BY_CONDITION = 184;
		public const int attr185_SHIELD_RECOVERY_RATIO_BY_CONDITION = 185;
		public const int attr189_RESURRECTION_ALL_PC = 189;
		public const int attr190_RESURRECTION_ALL_PC_MAX_HP_INCREASE = 190;
		public const int attr202_HP_RECOVERY_RATIO = 202;
		public const int attr203_CRITICAL_TROOPS_HP_RECOVERY_RATIO = 203;
		public const int attr215_AND_HP_UP_SQUAD = 215;
		public const int attr216_PASSIVE_NUM_INC = 216;
		public const int attr234_STATUS_ALL_EFFECT_CURE_ENEMY = 234;
		public const int attr240_AND_SHIELD_UP_SQUAD = 240;
		public const int attr303_ALL_ENEMY_POWER_ATK = 303;
		public const int attr304_ALL_ENEMY_POWER_MAGIC = 304;
		public const int attr351_ATK_UP_AL = 351;
		public const int attr352_DEBUFF_DEF_ALL = 352;
		public const int attr353_DEF_UP_AL = 353;
		public const int attr354_DEBUFF_SPD_ALL = 354;
		public const int attr402_DEBUFF_ATK_FRONT_1 = 402;
		public const int attr403_DEBUFF_ATK_BACK_1 = 403;
	}
}
