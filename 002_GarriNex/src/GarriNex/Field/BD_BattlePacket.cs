using TelteLor;

namespace GarriNex.Field
{
	/// <summary>
	/// What the field sends the server about a battle as it starts: per monster slot whether it
	/// is a boss or a raid monster, the defence values and the random values of the fight, and
	/// the raid monsters' HP (htt) and fever gauge (htu).
	/// </summary>
	public class BD_BattlePacket
	{
		public const int SLOT_COUNT = 3;
		public const int GUARDIAN_SLOT_COUNT = 5;

		public int monster_count;
		public int[] is_boss_list = new int[SLOT_COUNT];
		public int[] is_raid_list = new int[SLOT_COUNT];
		public int[] attack_field_guardian_id = new int[GUARDIAN_SLOT_COUNT];

		public int[] attack_hit_rand_value_list_defence = new int[SLOT_COUNT];
		public int[] defence_count_current_list_defence = new int[SLOT_COUNT];
		public int[] defence_count_max_list_defence = new int[SLOT_COUNT];
		public int[] defence_adj_list_defence = new int[SLOT_COUNT];
		public int[] defence_index_list_defence = new int[SLOT_COUNT];
		public int[] defence_initiative_list_defence = new int[SLOT_COUNT];
		public int[] monster_attack_type_list_defence = new int[SLOT_COUNT];
		public int[] monster_critical_list_defence = new int[SLOT_COUNT];
		public int[] monster_attack_miss_index_list_defence = new int[SLOT_COUNT];

		public byte[] server_rand_value_monster_defence = new byte[SLOT_COUNT];
		public byte[] seed_server_rand_value_monster_defence = new byte[SLOT_COUNT];
		public byte[] server_rand_value_base_list_defence = new byte[SLOT_COUNT];
		public byte[] server_rand_value_guardian_list_defence = new byte[SLOT_COUNT];
		public byte[] server_rand_value_critical_list_defence = new byte[SLOT_COUNT];

		public sec_int[] htt = new sec_int[SLOT_COUNT];
		public sec_int[] htu = new sec_int[SLOT_COUNT];
	}
}
