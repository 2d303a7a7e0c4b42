using System.Collections.Generic;
using TelteLor;

namespace GarriNex.SandBox
{
	/// <summary>
	/// The monsters (ref_monster): element, battle values at level 1 and their growth per
	/// level, the skill they attack with and its cool turns, the rage skill a boss turns to, the
	/// field resource, whether it is a boss, how often it comes back and its challenge score.
	/// </summary>
	public class RefMonster : RefDataTable
	{
		public class RefMonster_Record : RefDataRecord
		{
			public int		ref_id;
			public int		element_type;
			public int		hp;
			public int		hp_per_level;
			public int		atk;
			public int		atk_per_level;
			public int		def;
			public int		def_per_level;
			public int		critical;
			public int		skill_ref_id;
			public int		attack_cool_turn;
			public int		rage_skill_ref_id;
			public int		rage_turn;
			public string	icon_image;
			public string	res_obj;
			public int		is_boss;
			public int		resurrect_count;
			public int		quest_id;
			public sec_int	SCORE;

			// 2nd decompiler dialect (GClass180: the shard dungeon's boss type)
			public int sec_int_6 { get { return element_type; } }

			// The monster strip's dialect (Hanoi.App's Mob record, UI_Stage_FieldMonsterDeck): a boss
			// is type 11, the others plain mobs (0), in the order of their ids; its series is its
			// element, its name its id's text. Its unit skills are its skill and its rage skill, none
			// more, and no event skill; a skill it has is at its first level (the field levels it
			// with the monster).
			public int Type { get { return is_boss != 0 ? 11 : 0; } }
			public int Sort_order { get { return ref_id; } }
			public int Searies { get { return element_type; } }
			public int Name { get { return ref_id; } }
			public int Event_skill { get { return 0; } }
			public int Unit_skill0 { get { return skill_ref_id; } }
			public int Unit_skill1 { get { return rage_skill_ref_id; } }
			public int Unit_skill2 { get { return 0; } }
			public int Unit_skill3 { get { return 0; } }
			public int Unit_skill4 { get { return 0; } }
			public int Unit_skill5 { get { return 0; } }
			public int Unit_skill6 { get { return 0; } }
			public int Unit_skill7 { get { return 0; } }
			public int Unit_skill8 { get { return 0; } }
			public int Unit_skill0_level { get { return skill_ref_id != 0 ? 1 : 0; } }
			public int Unit_skill1_level { get { return rage_skill_ref_id != 0 ? 1 : 0; } }
			public int Unit_skill2_level { get { return 0; } }
			public int Unit_skill3_level { get { return 0; } }
			public int Unit_skill4_level { get { return 0; } }
		}

		public static RefMonster instance = null;
		public Dictionary<int, RefMonster_Record> _table_data = new Dictionary<int, RefMonster_Record>();

		public static RefMonster GetInstance()
		{
			if (instance == null)
			{
				instance = (RefMonster)RefData.GetInstance().GetRefTableData("ref_monster");
			}
			return instance;
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}

		public override RefDataRecord MakeNewRecord(string key)
		{
			RefMonster_Record record = new RefMonster_Record();
			_table_data.Add(int.Parse(key), record);
			return record;
		}

		public static RefMonster_Record smethod_1(int ref_id)
		{
			return GetInstance().GetMonster(ref_id);
		}

		public RefMonster_Record GetMonster(int ref_id)
		{
			RefMonster_Record r;
			if (!_table_data.TryGetValue(ref_id, out r))
			{
				return null;
			}
			return r;
		}
	}
}
